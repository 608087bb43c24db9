/*
 * Marker type: a MyTeam player is recognised by its team being this exact type.
 */
namespace FootballFight
{
    public class MyTeam : ITeam
    {
        public MyTeam ()
        {
        }
    }
}

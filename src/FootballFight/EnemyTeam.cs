/*
 * Marker type: an enemy player is recognised by its team being this exact type.
 */
namespace FootballFight
{
    public class EnemyTeam : ITeam
    {
        public EnemyTeam()
        {
        }
    }
}

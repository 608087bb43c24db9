/*
 * Player state for standing still; Move only starts from it.
 */
namespace FootballFight
{
    public class IdleState : IPlayerState
    {
        public IdleState()
        {
        }
    }
}

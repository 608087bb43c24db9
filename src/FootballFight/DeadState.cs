/*
 * Player state after death, remembering which player made the kill.
 */
namespace FootballFight
{
    public class DeadState : IPlayerState
    {
        public Player Killer { get; private set; }

        public DeadState(Player Killer)
        {
            this.Killer = Killer;
        }
    }
}

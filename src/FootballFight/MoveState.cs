/*
 * Player state for walking, remembering the opponent the player walks toward.
 */
namespace FootballFight
{
    public class MoveState : IPlayerState
    {
        public Player Destination { get; private set; }

        public MoveState(Player Destination)
        {
            this.Destination = Destination;
        }
    }
}

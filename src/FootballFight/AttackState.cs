/*
 * Player state for attacking, remembering which player is attacked.
 */
namespace FootballFight
{
    public class AttackState : IPlayerState
    {
        public Player Target { get; private set; }

        public AttackState(Player Target)
        {
            this.Target = Target;
        }
    }
}

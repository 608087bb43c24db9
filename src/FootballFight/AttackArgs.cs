/*
 * Carries one hit's details from the player who attacks, the player who is hit and the damage to
 * apply, as event data for the attack-finished event.
 */
using System;

namespace FootballFight
{
    public class AttackArgs : EventArgs
    {
        public float Damage
        {
            get;
            private set;
        }

        public Player Target
        {
            get;
            private set;
        }

        public Player Attacker
        {
            get;
            private set;
        }

        public AttackArgs(float Damage, Player Target,Player Attacker)
        {
            this.Damage = Damage;
            this.Target = Target;
            this.Attacker = Attacker;
        }
    }
}

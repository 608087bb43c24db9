/*
 * Event data for a collision: the player that was touched and the player it touched. The
 * controller reads only PlayerCollided and takes the other player from the event sender.
 */
using System;

namespace FootballFight
{
    public class PlayerCollisionArgs : EventArgs
    {
        public Player PlayerCollided
        {
            get;
            private set;
        }

        public Player Player
        {
            get;
            private set;
        }

        public PlayerCollisionArgs(Player PlayerCollided, Player Player)
        {
            this.PlayerCollided = PlayerCollided;
            this.Player = Player;
        }
    }
}

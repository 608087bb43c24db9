/*
 * Event arguments carrying a single integer index, which stays fixed after construction.
 */
using System;
using UnityEngine;

namespace FootballFight
{
    public class IndexArgs : EventArgs
    {
        public IndexArgs (int Index)
        {
            this.Index = Index;
        }
        public int Index { get; private set; }
    }
}

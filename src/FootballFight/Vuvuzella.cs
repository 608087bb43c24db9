/*
 * Abstract base holding constants shared by the strength, stamina and morale vuvuzellas.
 */
using UnityEngine;


namespace FootballFight
{
    public abstract class Vuvuzella
    {
        public const float Boost = 1.25f;
        public const int Duration = 10;
        public const int Cooldown = 5;

    }
}

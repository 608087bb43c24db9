/*
 * Serializable roster entry: outfit indices plus three stats from which Damage, Health and
 * AttackSpeed are derived. The default Morale of 1 gives an AttackSpeed of 2.5 / 1.05, about 2.38.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerInfo
{
    public int HeadIterator;
    public int BodyIterator;
    public int LegsIterator;

    public int Strength = 1;
    public int Stamina = 2;
    public int Morale = 1;

    public string name = "Player name";
    public int HatIterator = 2;

    public int Damage
    {
        get
        {
            return Strength * 2;
        }
    }

    public int Health
    {
        get
        {
            return Stamina * 5;
        }
    }

    public float AttackSpeed
    {
        get
        {
            return 2.5f / ((100 + Morale * 5) * 0.01f);
        }
    }
}

// Stand-in for the game's DamageInfo and its enums.
using UnityEngine;

namespace RoR2
{
    /// <summary>
    /// Only Generic here; the game's DamageType has many flag values.
    /// </summary>
    public enum DamageType
    {
        Generic
    }

    public enum DamageColorIndex
    {
        Default,
        CritArmor
    }

    public struct ProcChainMask
    {
    }

    public class DamageInfo
    {
        public float damage;
        public GameObject attacker;
        public GameObject inflictor;
        public Vector3 force;
        public bool crit;
        public ProcChainMask procChainMask;
        public float procCoefficient = 1f;
        public Vector3 position;
        public DamageColorIndex damageColorIndex;
        public DamageType damageType;
    }
}

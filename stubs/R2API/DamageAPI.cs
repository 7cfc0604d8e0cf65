// Stand-in for R2API's DamageAPI (extra damage types carried on a DamageInfo).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RoR2;
using UnityEngine;

namespace R2API
{
    public static class DamageAPI
    {
        // Values are handed out by ReserveDamageType; the enum itself names none.
        public enum ModdedDamageType
        {
        }

        private static int reservedCount;

        // The types live beside the DamageInfo rather than in it, and go when it does.
        private static readonly ConditionalWeakTable<DamageInfo, HashSet<ModdedDamageType>> typesByDamageInfo =
            new ConditionalWeakTable<DamageInfo, HashSet<ModdedDamageType>>();

        public static ModdedDamageType ReserveDamageType()
        {
            return (ModdedDamageType)reservedCount++;
        }

        public static void AddModdedDamageType(DamageInfo damageInfo, ModdedDamageType moddedDamageType)
        {
            typesByDamageInfo.GetOrCreateValue(damageInfo).Add(moddedDamageType);
        }

        public static bool HasModdedDamageType(DamageInfo damageInfo, ModdedDamageType moddedDamageType)
        {
            return typesByDamageInfo.TryGetValue(damageInfo, out HashSet<ModdedDamageType> types) && types.Contains(moddedDamageType);
        }

        // Put on a projectile prefab: the projectile copies these types onto the DamageInfo of its hit.
        public class ModdedDamageTypeHolderComponent : MonoBehaviour
        {
            // Serialized so that every instance of the prefab carries the same types.
            [SerializeField]
            private List<ModdedDamageType> types = new List<ModdedDamageType>();

            public void Add(ModdedDamageType moddedDamageType)
            {
                if (!types.Contains(moddedDamageType))
                {
                    types.Add(moddedDamageType);
                }
            }

            internal void CopyTo(DamageInfo damageInfo)
            {
                foreach (ModdedDamageType moddedDamageType in types)
                {
                    AddModdedDamageType(damageInfo, moddedDamageType);
                }
            }
        }
    }
}

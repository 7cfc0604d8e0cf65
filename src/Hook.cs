/*
 * Registers two game hooks. A stat hook turns the invisibility and passive buffs into move speed
 * and armor. A damage hook, when a kunai-tagged hit lands, asks the attacker's AkaliBehaviour to
 * place its ring at the victim's feet before the damage is applied.
 */
using R2API;
using RoR2;

namespace Akali
{
    class Hook
    {
        /// <summary>
        /// Each call subscribes the handlers again, so calling this twice doubles their effect.
        /// </summary>
        internal static void Hooks()
        {
            RecalculateStatsAPI.GetStatCoefficients += RecalculateStatsAPI_GetStatCoefficients;
            On.RoR2.HealthComponent.TakeDamage += HealthComponent_TakeDamage;
        }

        private static void HealthComponent_TakeDamage(On.RoR2.HealthComponent.orig_TakeDamage orig, HealthComponent self, DamageInfo damageInfo)
        {
            if (DamageAPI.HasModdedDamageType(damageInfo, Prefabs.kunai) && damageInfo.attacker && self.body)
            {
                AkaliBehaviour akaliBehaviour = damageInfo.attacker.GetComponent<AkaliBehaviour>();
                if (akaliBehaviour)
                {
                    akaliBehaviour.SetIndicator(self.body.footPosition);
                }
            }
            // Runs in every case, so the hit itself is never changed by this hook.
            orig(self, damageInfo);
        }

        private static void RecalculateStatsAPI_GetStatCoefficients(CharacterBody sender, RecalculateStatsAPI.StatHookEventArgs args)
        {
            int buffStack = sender.GetBuffCount(Prefabs.passive);
            if (sender.HasBuff(Prefabs.invis))
            {
                args.moveSpeedMultAdd += 0.4f; //+40%
            }
            // Example: 2 passive stacks give +50% move speed and +10 armor, added to the +40% from
            // invisibility.
            if (sender.HasBuff(Prefabs.passive))
            {
                args.moveSpeedMultAdd += 0.25f * buffStack; //+25% each 
                args.armorAdd += (5 * buffStack);//+5 armor each
            }
        }
    }
}

/*
 * Dashes toward the tracker's target as the first cast of the special. When it closes within 10
 * units it strikes the target once and switches the special slot to its second cast. SpecialDash
 * handles movement, invincibility and effects. This state chooses the dash direction and the
 * damage coefficient, which is 9, or 13.5 when the empower buff is present, and then spends the
 * buff. The override is set on every copy, but damage and the impact effect apply only on the
 * server. SpecialSecondCast removes the override on exit.
 */
using UnityEngine;
using EntityStates;
using RoR2;
using R2API;
using UnityEngine.Networking;

namespace Akali
{
    class Special : SpecialDash
    {
        private HurtBox target;
        bool hasHit = false;
        private float damageCoefficient;
        public override void OnEnter()
        {
            base.OnEnter();
            if (characterBody.HasBuff(Prefabs.passiveEmpower))
            {
                damageCoefficient = 13.5f;
            }
            else
            {
                damageCoefficient = 9f;
            }
            akaliBehaviour.RemoveBuff();
            if (tracker && tracker.target)
            {
                target = tracker.GetTrackingTarget();
                // The direction is fixed at entry from the two current positions, so the dash does
                // not follow a target that moves. With no target, dashVector stays zero and the
                // body does not travel.
                dashVector = (target.transform.position - transform.position).normalized;
            }
            AkSoundEngine.PostEvent(specialCastID, gameObject);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // hasHit limits the strike to one per dash. At 360 units per second for 0.25 s the
            // dash covers about 90 units, and if the target is never within 10 units, no hit
            // occurs.
            if (target && target.healthComponent && target.healthComponent.body && Vector3.Distance(characterBody.corePosition, target.healthComponent.body.corePosition) <= 10 && !hasHit)
            {
                hasHit = true;
                // The override is set only if none is present, so the second cast is not stacked
                // twice.
                if (skillLocator && skillLocator.special && !skillLocator.special.HasSkillOverrideOfPriority(GenericSkill.SkillOverridePriority.Contextual))
                {
                    skillLocator.special.SetSkillOverride(gameObject, MainPlugin.specialCast, GenericSkill.SkillOverridePriority.Contextual);
                }
                if (NetworkServer.active)
                {
                    Vector3 position = target.healthComponent.body.corePosition;
                    // With damageStat 12 the hit deals 12 × 9 = 108, or 162 when empowered.
                    // procCoefficient 0 means no on-hit procs, and crit is always false.
                    DamageInfo damageInfo = new DamageInfo
                    {
                        damage = damageStat * damageCoefficient,
                        attacker = gameObject,
                        inflictor = gameObject,
                        force = Vector3.zero,
                        crit = false,
                        procChainMask = default,
                        procCoefficient = 0f,
                        position = position,
                        damageColorIndex = DamageColorIndex.CritArmor,
                        damageType = RoR2.DamageType.Generic
                    };
                    // Tags the hit with the Prefabs.kunai modded damage type, the same tag
                    // SpecialSecondCast uses.
                    DamageAPI.AddModdedDamageType(damageInfo, Prefabs.kunai);
                    target.healthComponent.TakeDamage(damageInfo);
                    EffectManager.SimpleEffect(ultImpactEffect, position, Quaternion.identity, true);
                }
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}

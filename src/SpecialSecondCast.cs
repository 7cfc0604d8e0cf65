/*
 * Second cast of the special. It dashes along the aim direction at 480 units per second and, on
 * each tick, executes or damages enemies near the body. On exit it clears the special slot's
 * override so the first cast returns. Empower raises damage from 9 to 13.5 times damageStat and
 * the execute threshold from 8% to 15% of full health, and the buff is spent on entry. Enemy
 * search runs on every copy, but buffs, kills, damage and effects happen only on the server.
 */
using UnityEngine;
using RoR2;
using R2API;
using UnityEngine.Networking;

namespace Akali
{
    class SpecialSecondCast : SpecialDash
    {
        private float executePercent;
        private float damageCoefficient;
        public override void OnEnter()
        {
            base.OnEnter();
            if (characterBody.HasBuff(Prefabs.passiveEmpower))
            {
                damageCoefficient = 13.5f;
                executePercent = 0.15f;
            }
            else
            {
                damageCoefficient = 9f;
                executePercent = 0.08f;
            }
            akaliBehaviour.RemoveBuff();
            speedCoefficient = 480f;
            // The full aim direction is used, including its vertical part, so this dash can climb
            // or dive. The first cast's dash always heads for its target.
            dashVector = GetAimRay().direction;
            AkSoundEngine.PostEvent(special2CastID, gameObject);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (fixedAge >= duration)
            {
                if (isAuthority)
                {
                    outer.SetNextStateToMain();
                }
            }
            
            // With a body radius of 1 the sphere reaches 19 units. One enemy can show up through
            // several hurtboxes in a single pass, but the recentlyHit check lets only the first of
            // them count.
            Collider[] array = Physics.OverlapSphere(base.transform.position, base.characterBody.radius + 18, LayerIndex.entityPrecise.mask);
            for (int i = 0; i < array.Length; i++)
            {
                HurtBox hurtBox = array[i].GetComponent<HurtBox>();
                // A hurtbox counts only if it belongs to another living body whose team is an
                // enemy of this body's team.
                if (hurtBox && hurtBox.healthComponent != this.healthComponent && hurtBox.healthComponent.alive && hurtBox.healthComponent.body && hurtBox.healthComponent.body.teamComponent && TeamMask.GetEnemyTeams(this.teamComponent.teamIndex).HasTeam(hurtBox.healthComponent.body.teamComponent.teamIndex))
                {
                    if (NetworkServer.active)
                    {
                        // The 0.2 s recentlyHit buff marks an enemy as hit, so overlapping it on
                        // later ticks does not damage it again until the buff expires.
                        if (!hurtBox.healthComponent.body.HasBuff(Prefabs.recentlyHit))
                        {
                            hurtBox.healthComponent.body.AddTimedBuff(Prefabs.recentlyHit, 0.2f);
                            Vector3 position = hurtBox.healthComponent.body.corePosition;
                            // An enemy at 50 of 1000 health (5%) is executed in either mode. At
                            // 100 of 1000 (10%) it is executed only when empowered, and otherwise
                            // it takes damage.
                            if (hurtBox.healthComponent.health / hurtBox.healthComponent.fullHealth <= executePercent)
                            {
                                // Kills the enemy outright with this object as the killer, rather
                                // than through a damage hit.
                                hurtBox.healthComponent.Suicide(gameObject, null, RoR2.DamageType.Generic);
                                EffectManager.SimpleEffect(executeImpactEffect, position, Quaternion.identity, true);
                            }
                            else // damage
                            {
                                // With damageStat 12 each hit deals 108, or 162 when empowered,
                                // with no crit and no procs.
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
                                DamageAPI.AddModdedDamageType(damageInfo, Prefabs.kunai);
                                hurtBox.healthComponent.TakeDamage(damageInfo);
                                EffectManager.SimpleEffect(ultImpactEffect, position, Quaternion.identity, true);
                            }                            
                        }
                    }
                }
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            if (skillLocator && skillLocator.special)
            {
                // Removes the override Special set, so the slot returns to the first cast.
                skillLocator.special.UnsetSkillOverride(gameObject, MainPlugin.specialCast, GenericSkill.SkillOverridePriority.Contextual);
            }
        }
    }
}

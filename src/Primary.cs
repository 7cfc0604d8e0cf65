/*
 * Fires a fan of kunai as the primary skill. On entry it spends the empower buff, raising the
 * damage coefficient from 1 to 1.5 if the buff was present, and scales the shot count, delay and
 * duration by attack speed. FixedUpdate fires once when the delay has passed and returns to the
 * main state at the end of the duration. FireProjectiles plays the cast sound on every copy but
 * spawns projectiles only on the authority. Secondary overrides the virtual PlaySound and
 * NewProjectile to reuse the fan with its own sound and projectile.
 */
using UnityEngine;
using RoR2;
using RoR2.Projectile;
using EntityStates;

namespace Akali
{
    class Primary : AkaliBaseState
    {
        public float baseDuration = 0.55f;
        public float baseDelay = 0.15f;
        public float damageCoefficient = 1f;
        public string layer = "FullBody, Override";
        public string state = "Primary";
        public string param = "M1";
        public float duration;
        public float delay;
        public bool hasFired;
        public float hopVelocity = 2.5f;
        public float spread = 4f;
        public int projectileCount;

        public override void OnEnter()
        {
            base.OnEnter();
            if (characterBody.HasBuff(Prefabs.passiveEmpower))
            {
                damageCoefficient = 1.5f;
            }
            // The buff is checked before it is removed. Secondary reads it before calling this
            // method for the same reason.
            akaliBehaviour.RemoveBuff();

            // At attack speed 1 this gives 3 kunai, at 1.2 it gives ceil(3.6) = 4, and at 2 it
            // gives 6.
            projectileCount = Mathf.CeilToInt(3f * attackSpeedStat);

            StartAimMode(2f, false);
            // At attack speed 2, duration is 0.55 / 2 = 0.275 s and delay is 0.15 / 2 = 0.075 s.
            duration = baseDuration / attackSpeedStat;
            delay = baseDelay / attackSpeedStat;

            PlayAnimation(layer, state, param, duration);

            SmallHop(characterMotor, hopVelocity);
        }

        protected virtual void PlaySound()
        {
            AkSoundEngine.PostEvent(primaryCastID, this.gameObject);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            characterBody.isSprinting = false;

            if (fixedAge >= delay && !hasFired)
            {
                hasFired = true;
                FireProjectiles();
            }

            // Only the authority leaves the state, and other copies follow through the network
            // state machine.
            if (fixedAge >= duration && isAuthority)
            {
                outer.SetNextStateToMain();
                return;
            }
        }

        void FireProjectiles()
        {
            PlaySound();

            if (isAuthority)
            {
                Ray aimRay = GetAimRay();
                // spreadRight is horizontal and perpendicular to the aim, and spreadUp is
                // perpendicular to both. Rotating about spreadUp therefore fans the shots sideways
                // across the aim.
                var spreadRight = Vector3.Cross(Vector3.up, aimRay.direction);
                var spreadUp = Vector3.Cross(aimRay.direction, spreadRight);

                // With 3 kunai and 4° of spread the step is 2°, so the shots go out at -2°, 0° and
                // +2° from the aim.
                float angleOffset = spread / (projectileCount - 1);
                Vector3 currDir = Quaternion.AngleAxis(-spread * 0.5f, spreadUp) * aimRay.direction;
                Quaternion currDirRotation = Quaternion.AngleAxis(angleOffset, spreadUp);
                
                Ray forwardRay = new Ray(aimRay.origin, currDir);
                for (int i = 0; i < projectileCount; i++)
                {
                    NewProjectile(forwardRay.direction, aimRay);
                    forwardRay.direction = currDirRotation * forwardRay.direction;
                }
            }
        }

        protected virtual void NewProjectile(Vector3 direction, Ray aimRay)
        {
            // The 120 is the knockback force. The final -1 keeps the prefab's own speed, whereas
            // Secondary passes 220.
            ProjectileManager.instance.FireProjectile(
                kunaiPrefab,
                aimRay.origin,
                Util.QuaternionSafeLookRotation(direction),
                gameObject,
                characterBody.damage * damageCoefficient,
                120,
                RollCrit(),
                DamageColorIndex.Default,
                null,
                -1
            );
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}

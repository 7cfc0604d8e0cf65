/*
 * Throws five shurikens from Primary's fan as the secondary skill while pushing the body away from
 * the aim. It sets the fan's fields before calling Primary's OnEnter, then undoes Primary's
 * attack-speed scaling and shot count, so timing stays fixed at 0.4 s with a 0.1 s delay.
 * FixedUpdate zeroes velocity and adds root motion for the first 0.3 s. The sound handle kept by
 * PlaySound is stopped on exit.
 */
using UnityEngine;
using RoR2;
using RoR2.Projectile;
using EntityStates;

namespace Akali
{
    class Secondary : Primary
    {
        public Vector3 direction;
        public float speedCoefficient = 120f;
        uint ID;
        public override void OnEnter()
        {
            // These must be set before base.OnEnter, because Primary's OnEnter reads them for the
            // animation and hop.
            state = "Secondary";
            param = "M2";

            baseDuration = 0.4f;
            baseDelay = 0.1f;

            hopVelocity = 18f;
            spread = 12f;

            // The empower is read before base.OnEnter, because Primary's OnEnter spends it.
            bool empowered = characterBody.HasBuff(Prefabs.passiveEmpower);
            base.OnEnter();
            if (empowered)
            {
                damageCoefficient = 2.25f;
            }
            else
            {
                damageCoefficient = 1.5f;
            }
            akaliBehaviour.RemoveBuff();

            // Replaces Primary's attack-speed-divided values, so the secondary's timing does not
            // change with attack speed.
            duration = baseDuration;
            delay = baseDelay;

            // Replaces Primary's scaled count. With 12° of spread the step is 3°, so the shots go
            // out at -6°, -3°, 0°, 3° and 6°.
            projectileCount = 5;

            direction = -inputBank.aimDirection;
            // The same event plays again from PlaySound when the shurikens fire. Only that second
            // handle is stored in ID.
            AkSoundEngine.PostEvent(jumpCastID, this.gameObject);
        }

        protected override void PlaySound()
        {
            ID = AkSoundEngine.PostEvent(jumpCastID, this.gameObject);
        }

        protected override void NewProjectile(Vector3 direction, Ray aimRay)
        {
            ProjectileManager.instance.FireProjectile(
                shurikenPrefab,
                aimRay.origin,
                Util.QuaternionSafeLookRotation(direction),
                gameObject,
                characterBody.damage * damageCoefficient,
                120,
                RollCrit(),
                DamageColorIndex.Default,
                null,
                220
            );
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // The push lasts 0.4 - 0.1 = 0.3 s at 120 units per second, which is about 36 units
            // backward.
            if (fixedAge <= duration - delay && characterMotor && inputBank)
            {
                characterMotor.velocity = Vector3.zero;
                characterMotor.rootMotion += direction * (speedCoefficient * Time.fixedDeltaTime);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            AkSoundEngine.StopPlayingID(ID);
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Skill is a lower priority than Primary's PrioritySkill, so other Skill-level states
            // can cut this one short.
            return InterruptPriority.Skill;
        }
    }
}

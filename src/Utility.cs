/*
 * Aims the utility blink. For the first 0.4 s the body rises, while a scaled Huntress arrow-rain
 * indicator follows the point where the aim ray hits world geometry. The UtilityBlink state is
 * created on entry and receives the latest hit point and the indicator on every tick. When the key
 * is released or 1.2 s pass, the authority switches to it. If the ray never hits within 150 units,
 * the blink position stays at Vector3.zero.
 */
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Akali
{
    class Utility : AkaliBaseState
    {
        private float duration = 1.2f;
        private float jumpDuration = 0.4f;
        private GameObject areaIndicatorInstance;
        private Vector3 forwardDirection;
        private float stopwatch;
        private UtilityBlink state;
        public override void OnEnter()
        {
            base.OnEnter();
            state = new UtilityBlink();
            PlayAnimation("FullBody, Override", "Utility");

            // WaitForCompletion blocks until the prefab is loaded, so the indicator exists on the
            // same tick.
            areaIndicatorInstance = UnityEngine.Object.Instantiate(
                Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Huntress/HuntressArrowRainIndicator.prefab").WaitForCompletion());
            if (areaIndicatorInstance)
            {
                areaIndicatorInstance.transform.localScale = Vector3.one * 12f;
            }

            forwardDirection = -Vector3.ProjectOnPlane(GetAimRay().direction, Vector3.up);

            AkSoundEngine.PostEvent(jumpCastID, this.gameObject);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            stopwatch += Time.fixedDeltaTime;
            if (fixedAge <= jumpDuration && characterMotor && characterDirection)
            {
                characterMotor.velocity = Vector3.zero;
                // stopwatch adds up fixedDeltaTime alongside fixedAge. The lift factor starts at 3
                // × moveSpeedStat and falls to about 2.67 × by 0.4 s, since Lerp(3, 2, 0.4 / 1.2)
                // ≈ 2.67.
                characterMotor.rootMotion += Vector3.up * (moveSpeedStat * Mathf.Lerp(3f, 2f, stopwatch/ duration) * Time.fixedDeltaTime);
            }

            if (areaIndicatorInstance)
            {
                RaycastHit raycastHit;
                if (Physics.Raycast(GetAimRay(), out raycastHit, 150f, LayerIndex.world.mask))
                {
                    areaIndicatorInstance.transform.position = raycastHit.point;
                    areaIndicatorInstance.transform.up = raycastHit.normal;
                    if (state != null)
                    {
                        state.position = raycastHit.point;
                        // The pending state keeps the last good hit, so a frame where the ray
                        // misses does not clear an earlier aim point.
                        state.areaIndicatorInstance = areaIndicatorInstance;
                    }
                }
            }

            // The authority ends the aim when the utility key is released, or at 1.2 s; other
            // copies wait for it.
            if (isAuthority && (fixedAge >= duration || !inputBank.skill3.down))
            {
                outer.SetNextState(state);
                return;
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            if (areaIndicatorInstance)
            {
                EntityState.Destroy(areaIndicatorInstance);
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}

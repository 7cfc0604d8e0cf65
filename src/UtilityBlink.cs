/*
 * Finishes the utility in one entry. It removes the aim indicator, then either teleports the body
 * to the chosen point on the authority and puts smoke and the cast sound there, or, when position
 * is Vector3.zero, only smokes at the body's feet. It then returns at once to the main state.
 */
using RoR2;
using UnityEngine;
using EntityStates;

namespace Akali
{
    class UtilityBlink : AkaliBaseState
    {
        public Vector3 position;
        public GameObject areaIndicatorInstance;
        public override void OnEnter()
        {
            base.OnEnter();
            if (areaIndicatorInstance)
            {
                EntityState.Destroy(areaIndicatorInstance);
            }
            if (position != Vector3.zero)
            {
                if (isAuthority)
                {
                    // Only the authority moves the body. The smoke and sound play on every copy.
                    TeleportHelper.TeleportBody(characterBody, position);
                }
                SpawnSmoke(position);
            }
            else
            {
                SpawnSmoke(characterBody.footPosition);
            }
            PlayAnimation("FullBody, Override", "BufferEmpty");
            outer.SetNextStateToMain();
        }

        void SpawnSmoke(Vector3 target)
        {
            EffectManager.SimpleEffect(utilitySmokeEffect, target, Quaternion.identity, false);
            AkSoundEngine.PostEvent(utilityCastID, this.gameObject);
        }
    }
}

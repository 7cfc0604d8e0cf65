/*
 * Moves the body in a straight 0.25 s dash and serves as the base for both special casts. On entry
 * it plays the ult animation, moves the object to the fakeActor layer, grants HiddenInvincibility
 * on the server, hops on the authority, and shows the muzzle flash and an attached smoke trail.
 * OnExit undoes the layer, buff and smoke. dashVector starts at zero, so derived states set it
 * after calling base.OnEnter.
 */
using UnityEngine;
using RoR2;
using UnityEngine.Networking;

namespace Akali
{
    class SpecialDash : AkaliBaseState
    {
        public float duration = 0.25f;
        public float speedCoefficient = 360f;
        public Vector3 dashVector;
        public override void OnEnter()
        {
            base.OnEnter();
            PlayAnimation("Ult, Override", "special", "Special", duration);
            // OnExit restores defaultLayer, not whatever layer the object had before.
            gameObject.layer = LayerIndex.fakeActor.intVal;
            if (NetworkServer.active)
            {
                characterBody.AddBuff(RoR2Content.Buffs.HiddenInvincibility);
            }
            if (isAuthority)
            {
                SmallHop(characterMotor, 12f);
            }
            EffectManager.SimpleEffect(ultDashMuzzleFlash, characterBody.corePosition, Util.QuaternionSafeLookRotation(characterDirection.forward, Vector3.up), false);
            SpawnUltDashEffect();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (characterDirection)
            {
                // The vertical part is dropped for facing. A dashVector that is zero or straight
                // up leaves the facing unchanged.
                Vector2 moveVector = Util.Vector3XZToVector2XY(dashVector);
                if (moveVector != Vector2.zero)
                {
                    moveVector.Normalize();
                    Vector3 direction = new Vector3(moveVector.x, 0, moveVector.y).normalized;
                    characterDirection.moveVector = direction;
                }
            }
            if (fixedAge >= duration)
            {
                if (isAuthority)
                {
                    outer.SetNextStateToMain();
                }
            }
            if (characterMotor && characterDirection)
            {
                // Root motion still applies on the tick the state ends. At the default 360 units
                // per second the 0.25 s dash covers 90 units, and at SpecialSecondCast's 480 it
                // covers 120.
                characterMotor.rootMotion += dashVector * (speedCoefficient * Time.fixedDeltaTime);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            DestroyUltDashEffect();
            if (NetworkServer.active)
            {
                characterBody.RemoveBuff(RoR2Content.Buffs.HiddenInvincibility);
                // The empower buff is also removed here on the server, after the derived states
                // have already spent it through akaliBehaviour.
                characterBody.RemoveBuff(Prefabs.passiveEmpower);
            }

            gameObject.layer = LayerIndex.defaultLayer.intVal;
        }
    }
}

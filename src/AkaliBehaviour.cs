/*
 * Runs one character's passive ring. A kunai hit on the server places a ring at the target's feet,
 * and the buff triggers once the character gets radius units away from it. SetIndicator runs
 * SpawnIndicator on the server and, through an RPC, on clients, but only the machine with
 * authority over the body creates the ring, with prefabs and sounds chosen by skin. On that
 * machine, FixedUpdate measures the distance, sends CmdAddEmpowerBuff to the server, plays the
 * proc effect, drops the ring and attaches buff effects to both hands. RemoveBuff undoes this
 * through CmdRemoveEmpowerBuff and clears the hand effects.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace Akali
{
    class AkaliBehaviour : NetworkBehaviour
    {
        public bool hasEmpower = false;

        /// <summary>
        /// Reads 0 while no body is cached, and no case in the switches lists 0, so the base assets
        /// are used.
        /// </summary>
        public uint skinIndex
        {
            get
            {
                return body ? body.skinIndex : 0;
            }
        }

        /// <summary>
        /// Distance, in world units, the character must get from the ring before the buff triggers.
        /// </summary>
        public float radius = 45f;
        [SerializeField]
        private GameObject areaIndicator;

        [SerializeField]
        public CharacterBody body;

        /// <summary>
        /// Measured from the ring to this object, and 0 while no ring exists, so the check in
        /// FixedUpdate cannot fire without a ring while radius is above 0.
        /// </summary>
        [SerializeField]
        public float distance
        {
            get
            {
                return areaIndicator ? Vector3.Distance(areaIndicator.transform.position, transform.position) : 0f;
            }
        }

        private GameObject indicatorPrefab;
        /// <summary>
        /// Set by SpawnIndicator from the skin and read later by SpawnPassiveBuffEffect, so hand
        /// effects use the prefab picked when the ring was made.
        /// </summary>
        private GameObject passiveBuffEffectPrefab;
        private GameObject passiveBuffEffectInstanceR;
        private GameObject passiveBuffEffectInstanceL;
        /// <summary>
        /// Hand anchors found in Start; if either is missing, no hand effects are made.
        /// </summary>
        private Transform muzzleR;
        private Transform muzzleL;

        /// <summary>
        /// Does nothing off the server. The direct call covers a body the host itself controls, and
        /// the RPC reaches the owning client, the only machine where SpawnIndicator goes past its
        /// authority check.
        /// </summary>
        public void SetIndicator(Vector3 position)
        {
            if (NetworkServer.active)
            {
                SpawnIndicator(position);
                CallRpcSpawnIndicatorClient(position);
            }
        }

        [ClientRpc]
        public void RpcSpawnIndicatorClient(Vector3 position)
        {
            SpawnIndicator(position);
        }

        private void SpawnIndicator(Vector3 position)
        {
            // The existing-ring check keeps one ring at a time: a hit while a ring is out leaves
            // it where it is, and on a host the second call, arriving through the RPC, does
            // nothing.
            if (areaIndicator || !body || !body.hasEffectiveAuthority) return;

            // Skins 9 and 10 share skin 15's assets, skin 4 plays no cast sound, and any unlisted
            // skin takes the base set.
            switch (skinIndex)
            {
                default:
                    indicatorPrefab = Prefabs.basePassiveIndicator;
                    passiveBuffEffectPrefab = Prefabs.basePassiveBuffEffect;
                    AkSoundEngine.PostEvent(Sounds.Play_Akali_Base_Passive_Cast, base.gameObject);
                    break;

                case 4:
                    indicatorPrefab = Prefabs.skin04PassiveIndicator;
                    passiveBuffEffectPrefab = Prefabs.skin04PassiveBuffEffect;
                    break;

                case 12:
                    indicatorPrefab = Prefabs.skin12PassiveIndicator;
                    passiveBuffEffectPrefab = Prefabs.skin12PassiveBuffEffect;
                    AkSoundEngine.PostEvent(Sounds.Play_Akali_Skin12_Passive_Cast, base.gameObject);
                    break;

                case 9:
                case 10:
                case 15:
                    indicatorPrefab = Prefabs.skin15PassiveIndicator;
                    passiveBuffEffectPrefab = Prefabs.skin15PassiveBuffEffect;
                    AkSoundEngine.PostEvent(Sounds.Play_Akali_Skin15_Passive_Cast, base.gameObject);
                    break;

                case 16:
                    indicatorPrefab = Prefabs.skin16PassiveIndicator;
                    passiveBuffEffectPrefab = Prefabs.skin16PassiveBuffEffect;
                    AkSoundEngine.PostEvent(Sounds.Play_Akali_Skin16_Passive_Cast, base.gameObject);
                    break;
            }

            areaIndicator = Instantiate(indicatorPrefab);
            areaIndicator.transform.position = position;
            // Points the ring at the character; the prefab is expected to carry
            // RadialIndicatorRotationBehaviour.
            areaIndicator.GetComponent<RadialIndicatorRotationBehaviour>().target = base.transform;
        }

        private void Start()
        {
            // Until this runs, skinIndex reads 0 and FixedUpdate returns at once.
            body = GetComponent<CharacterBody>();
            if (body && body.modelLocator && body.modelLocator.modelTransform)
            {
                ChildLocator childLocator = body.modelLocator.modelTransform.GetComponent<ChildLocator>();
                if (childLocator)
                {
                    muzzleR = childLocator.FindChild("muzzleHandR");
                    muzzleL = childLocator.FindChild("muzzleHandL");
                }
            }
        }

        /// <summary>
        /// Runs on the server. Each trigger adds one empower buff and tops up the passive: 0 stacks
        /// become 1 and 1 becomes 2, while at 2 both timed stacks are cleared and replaced by two
        /// new 3 second ones, so stacks cap at 2 and their timers restart.
        /// </summary>
        [Command]
        public void CmdAddEmpowerBuff()
        {
            if (NetworkServer.active) //sanity
            {
                if (body) //double sanity
                {
                    body.AddBuff(Prefabs.passiveEmpower);
                }
                if (body.GetBuffCount(Prefabs.passive) < 2)
                {
                    body.AddTimedBuff(Prefabs.passive, 3f);
                }
                else
                {
                    body.ClearTimedBuffs(Prefabs.passive);
                    body.AddTimedBuff(Prefabs.passive, 3f);
                    body.AddTimedBuff(Prefabs.passive, 3f);
                }
            }
        }
        [Command]
        public void CmdRemoveEmpowerBuff()
        {
            if (body && NetworkServer.active) //sanity check
            {
                body.RemoveBuff(Prefabs.passiveEmpower);
            }
        }

        /// <summary>
        /// Only the body's authority goes on, since the ring exists only on that machine.
        /// </summary>
        private void FixedUpdate()
        {
            if (!body || !body.hasEffectiveAuthority) return;

            // Example: with radius 45, standing 44.9 units from the ring does nothing; at 45 or
            // more the buff is requested once and the ring removed.
            if (distance >= radius && body)
            {
                CallCmdAddEmpowerBuff();

                if (areaIndicator)
                {
                    // Proc effects use the same skin grouping as SpawnIndicator, again with no
                    // sound for skin 4.
                    switch (skinIndex)
                    {
                        default:
                            EffectManager.SimpleMuzzleFlash(Prefabs.basePassiveProcEffect, base.gameObject, "baseMuzzle", false);
                            AkSoundEngine.PostEvent(Sounds.Play_Akali_Base_Passive_Proc, base.gameObject);
                            break;

                        case 4:
                            EffectManager.SimpleMuzzleFlash(Prefabs.skin04PassiveProcEffect, base.gameObject, "baseMuzzle", false);
                            break;

                        case 12:
                            EffectManager.SimpleMuzzleFlash(Prefabs.skin12PassiveProcEffect, base.gameObject, "baseMuzzle", false);
                            AkSoundEngine.PostEvent(Sounds.Play_Akali_Skin12_Passive_Proc, base.gameObject);
                            break;

                        case 9:
                        case 10:
                        case 15:
                            EffectManager.SimpleMuzzleFlash(Prefabs.skin15PassiveProcEffect, base.gameObject, "baseMuzzle", false);
                            AkSoundEngine.PostEvent(Sounds.Play_Akali_Skin15_Passive_Proc, base.gameObject);
                            break;

                        case 16:
                            EffectManager.SimpleMuzzleFlash(Prefabs.skin16PassiveProcEffect, base.gameObject, "baseMuzzle", false);
                            AkSoundEngine.PostEvent(Sounds.Play_Akali_Skin16_Passive_Proc, base.gameObject);
                            break;
                    }
                    // Destroy waits for the end of the frame, so the ring is dropped at once:
                    // distance is 0 again and the buff is sent once per ring, however many steps
                    // run in the frame.
                    Destroy(areaIndicator);
                    areaIndicator = null;
                }

                // Runs after the ring is dropped, replacing any earlier hand effects.
                SpawnPassiveBuffEffect();
            }
        }

        private void SpawnPassiveBuffEffect()
        {
            // Old instances are destroyed first so that repeated triggers leave one effect per
            // hand.
            if (passiveBuffEffectInstanceR)
            {
                Destroy(passiveBuffEffectInstanceR);
            }
            if (passiveBuffEffectInstanceL)
            {
                Destroy(passiveBuffEffectInstanceL);
            }

            if (muzzleR && muzzleL)
            {
                passiveBuffEffectInstanceR = Instantiate(passiveBuffEffectPrefab, muzzleR);
                passiveBuffEffectInstanceR.transform.localPosition = Vector3.zero;
                passiveBuffEffectInstanceL = Instantiate(passiveBuffEffectPrefab, muzzleL);
                passiveBuffEffectInstanceL.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// The server removes one empower buff and this machine drops its hand effects; passive
        /// stacks are left to run out on their timers.
        /// </summary>
        public void RemoveBuff()
        {
            CallCmdRemoveEmpowerBuff();

            if (passiveBuffEffectInstanceR)
            {
                Destroy(passiveBuffEffectInstanceR);
            }
            if (passiveBuffEffectInstanceL)
            {
                Destroy(passiveBuffEffectInstanceL);
            }
        }

        // The members below are what the networking weaver writes for the [Command] and
        // [ClientRpc] methods above.
        public void CallCmdAddEmpowerBuff()
        {
            // A command runs at once on the server, a host included, and a client sends it there.
            if (isServer)
            {
                CmdAddEmpowerBuff();
                return;
            }
            SendCommandInternal(nameof(CmdAddEmpowerBuff));
        }

        public void CallCmdRemoveEmpowerBuff()
        {
            if (isServer)
            {
                CmdRemoveEmpowerBuff();
                return;
            }
            SendCommandInternal(nameof(CmdRemoveEmpowerBuff));
        }

        public void CallRpcSpawnIndicatorClient(Vector3 position)
        {
            // The server sends the call to every client, its own local client included.
            SendRPCInternal(nameof(RpcSpawnIndicatorClient), position);
        }
    }
}

/*
 * Creates a smoke zone. Starting at once and then every 0.5 seconds, it searches a sphere of
 * radius 8 around its starting spot for distinct characters. On the server, it gives anyone with
 * AkaliBehaviour 1 second of cloak and cloak speed, and gives everyone else 1 second of Slow60.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace Akali
{
    class SmokeBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Must be set before Start, which copies it into the search.
        /// </summary>
        public float radius = 8f;

        private SphereSearch sphereSearch = new SphereSearch();
        private float stopwatch;
        private float searchInterval = 0.5f;

        private void Start()
        {
            // The origin is fixed here, so the zone does not follow the object if it moves.
            sphereSearch.origin = transform.position;
            sphereSearch.radius = radius;
            sphereSearch.mask = LayerIndex.entityPrecise.mask;
            Search();
        }

        private void FixedUpdate()
        {
            stopwatch += Time.fixedDeltaTime;
            if (stopwatch >= searchInterval)
            {
                stopwatch = 0;
                Search();
            }
        }

        private void Search()
        {
            // An entity with several hurt boxes counts once per search.
            foreach (HurtBox hurtBox in sphereSearch.RefreshCandidates().OrderCandidatesByDistance().FilterCandidatesByDistinctHurtBoxEntities().GetHurtBoxes())
            {
                // Clients run the search too, but only the server adds buffs.
                if (hurtBox.healthComponent && hurtBox.healthComponent.body && NetworkServer.active)
                {
                    if (hurtBox.healthComponent.body.GetComponent<AkaliBehaviour>()) //if has akali behaviour
                    {
                        // Repeated every 0.5 s, these 1 second buffs keep being reapplied while
                        // the character stays inside.
                        hurtBox.healthComponent.body.AddTimedBuff(RoR2Content.Buffs.Cloak, 1f);
                        hurtBox.healthComponent.body.AddTimedBuff(RoR2Content.Buffs.CloakSpeed, 1f);
                    }
                    else
                    {
                        hurtBox.healthComponent.body.AddTimedBuff(RoR2Content.Buffs.Slow60, 1f);
                    }
                }
            }
        }
    }
}

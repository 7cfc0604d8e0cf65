// Stand-in for the game's SphereSearch: the hurtboxes that a sphere reaches.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public class SphereSearch
    {
        public Vector3 origin;
        public float radius;
        public LayerMask mask;

        private readonly List<HurtBox> candidates = new List<HurtBox>();

        public SphereSearch RefreshCandidates()
        {
            candidates.Clear();
            foreach (Collider collider in Physics.OverlapSphere(origin, radius, mask))
            {
                HurtBox hurtBox = collider.GetComponent<HurtBox>();
                if (hurtBox)
                {
                    candidates.Add(hurtBox);
                }
            }
            return this;
        }

        public SphereSearch OrderCandidatesByDistance()
        {
            candidates.Sort((a, b) => Vector3.Distance(origin, a.transform.position).CompareTo(Vector3.Distance(origin, b.transform.position)));
            return this;
        }

        // Keeps the first hurtbox of each health component.
        public SphereSearch FilterCandidatesByDistinctHurtBoxEntities()
        {
            HashSet<HealthComponent> seen = new HashSet<HealthComponent>();
            candidates.RemoveAll(hurtBox => !seen.Add(hurtBox.healthComponent));
            return this;
        }

        public HurtBox[] GetHurtBoxes()
        {
            return candidates.ToArray();
        }
    }
}

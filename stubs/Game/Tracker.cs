// Stand-in for the game's HuntressTracker (the nearest enemy in the aim) and its Indicator.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public class HuntressTracker : MonoBehaviour
    {
        public float maxTrackingDistance = 60f;
        public float maxTrackingAngle = 30f;

        protected HurtBox trackingTarget;

        [NonSerialized]
        public Indicator indicator;

        public HurtBox GetTrackingTarget()
        {
            return trackingTarget;
        }

        protected void OnEnable()
        {
            if (indicator != null)
            {
                indicator.active = true;
            }
        }

        protected void OnDisable()
        {
            if (indicator != null)
            {
                indicator.active = false;
            }
        }

        // The nearest live enemy bullseye within the distance and the angle of the aim.
        protected void FixedUpdate()
        {
            InputBankTest inputBank = GetComponent<InputBankTest>();
            Ray aim = inputBank ? inputBank.GetAimRay() : new Ray(transform.position, transform.forward);
            TeamComponent team = GetComponent<TeamComponent>();
            TeamMask enemies = TeamMask.GetEnemyTeams(team ? team.teamIndex : TeamIndex.None);
            double cosMaxAngle = Math.Cos(maxTrackingAngle * Mathf.Deg2Rad);
            // The search runs on every FixedUpdate here; the game's HuntressTracker searches only
            // a set number of times per second, by its trackerUpdateFrequency.
            trackingTarget = null;
            float nearest = maxTrackingDistance;
            foreach (HurtBox hurtBox in FindObjectsOfType<HurtBox>())
            {
                if (!hurtBox.isBullseye || !hurtBox.healthComponent || !hurtBox.healthComponent.alive || !enemies.HasTeam(hurtBox.teamIndex))
                {
                    continue;
                }
                Vector3 toTarget = hurtBox.transform.position - aim.origin;
                float distance = toTarget.magnitude;
                if (distance <= nearest && distance > 0f && Vector3.Dot(aim.direction, toTarget) / distance >= cosMaxAngle)
                {
                    nearest = distance;
                    trackingTarget = hurtBox;
                }
            }
            if (indicator != null)
            {
                indicator.targetTransform = trackingTarget ? trackingTarget.transform : null;
            }
        }

        // Indicators are drawn after the step's FixedUpdates: every active one, whoever holds it,
        // as the game's indicator manager draws them.
        private void Update()
        {
            Indicator.UpdateVisualizers();
        }
    }

    public class Indicator
    {
        public readonly GameObject visualizerPrefab;

        private static readonly List<Indicator> activeIndicators = new List<Indicator>();

        private bool activeValue;

        public Indicator(GameObject owner, GameObject visualizerPrefab)
        {
            // The owner argument is ignored here; the game's Indicator keeps it.
            this.visualizerPrefab = visualizerPrefab;
        }

        public Transform targetTransform { get; set; }
        public GameObject visualizerInstance { get; private set; }

        public bool active
        {
            get { return activeValue; }
            set
            {
                activeValue = value;
                activeIndicators.Remove(this);
                if (value)
                {
                    activeIndicators.Add(this);
                }
                else
                {
                    UpdateVisualizer();
                }
            }
        }

        internal static void UpdateVisualizers()
        {
            foreach (Indicator indicator in activeIndicators.ToArray())
            {
                indicator.UpdateVisualizer();
            }
        }

        // Shown at the target while active and aimed at one, gone otherwise.
        private void UpdateVisualizer()
        {
            if (activeValue && targetTransform && visualizerPrefab)
            {
                if (!visualizerInstance)
                {
                    visualizerInstance = UnityEngine.Object.Instantiate(visualizerPrefab, targetTransform.position, Quaternion.identity);
                }
                visualizerInstance.transform.position = targetTransform.position;
            }
            else if (visualizerInstance)
            {
                UnityEngine.Object.Destroy(visualizerInstance);
                visualizerInstance = null;
            }
        }
    }
}

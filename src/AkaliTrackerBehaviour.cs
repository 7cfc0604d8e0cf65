/*
 * Extends the game's HuntressTracker so that it tracks targets within 35 units and shows its
 * target indicator only while the special skill is ready. Awake builds the base indicator. The
 * first FixedUpdate that finds no cached body looks up the body and swaps in a skin-specific
 * indicator for skins 4, 12, 15 and 16, so any other skin keeps the base one. Each later step ties
 * the indicator's visibility to the special's readiness.
 */
using RoR2;

namespace Akali
{
    class AkaliTrackerBehaviour : HuntressTracker
    {
        public SkillLocator skillLocator;
        public CharacterBody body;

        /// <summary>
        /// True while the base tracker holds a target, using Unity's object-to-bool test.
        /// </summary>
        public bool target
        {
            get
            {
                return trackingTarget;
            }
        }

        private void Awake()
        {
            indicator = new Indicator(base.gameObject, Prefabs.akaliIndicator);
        }

        private void OnEnable()
        {
            base.OnEnable();
            maxTrackingDistance = 35f;
            skillLocator = base.GetComponent<SkillLocator>();
        }
        private void FixedUpdate()
        {
            base.FixedUpdate();

            // body stays set once found, so the skin swap runs a single time; unlike the ring,
            // skins 9 and 10 keep the base indicator here.
            if (!body)
            {
                body = base.GetComponent<CharacterBody>();
                // OnEnable turned the default indicator on; it is turned off before a skin's own
                // replaces it, so it is not left showing.
                indicator.active = false;
                switch (base.GetComponent<CharacterBody>().skinIndex)
                {
                    case 4:
                        indicator = new Indicator(base.gameObject, Prefabs.akaliSkin04Indicator);
                        break;

                    case 12:
                        indicator = new Indicator(base.gameObject, Prefabs.akaliSkin12Indicator);
                        break;

                    case 15:
                        indicator = new Indicator(base.gameObject, Prefabs.akaliSkin15Indicator);
                        break;

                    case 16:
                        indicator = new Indicator(base.gameObject, Prefabs.akaliSkin16Indicator);
                        break;
                }
            }

            // Without a skill locator or special skill, visibility is left as it was.
            if (skillLocator && skillLocator.special)
            {
                indicator.active = (skillLocator.special.IsReady());
            }
        }
    }
}

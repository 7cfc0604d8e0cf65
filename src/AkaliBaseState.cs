/*
 * Gives the skill states their shared setup. On entry it finds the tracker and behaviour
 * components and fills the projectile, sound and effect fields from the body's skin index, so a
 * derived state can read those fields once its base.OnEnter has run. Primary, SpecialDash, Utility
 * and UtilityBlink derive from it directly, and Secondary, Special and SpecialSecondCast derive
 * through them. It also spawns one dash smoke object under the model's "effectMuzzle" child and
 * keeps it in ultDashEffectInstance, where the matching destroy call finds it.
 */
using UnityEngine;
using EntityStates;

namespace Akali
{
    class AkaliBaseState : BaseSkillState
    {
        /// <summary>
        /// Kunai and shuriken prefabs fired by Primary and Secondary, chosen per skin in OnEnter.
        /// </summary>
        public GameObject kunaiPrefab;
        public GameObject shurikenPrefab;
        public AkaliBehaviour akaliBehaviour;
        public AkaliTrackerBehaviour tracker;
        /// <summary>
        /// Sound event IDs copied from Sounds. Primary plays primaryCastID, Secondary and Utility
        /// play jumpCastID, UtilityBlink plays utilityCastID, and the two special casts play
        /// specialCastID and special2CastID.
        /// </summary>
        public uint primaryCastID;
        public uint secondaryCastID;
        public uint jumpCastID;
        public uint utilityCastID;
        public uint specialCastID;
        public uint special2CastID;
        public GameObject projectileImpactEffect;
        public GameObject ultImpactEffect;
        public GameObject executeImpactEffect;
        public GameObject ultDashEffect;
        public GameObject ultDashMuzzleFlash;
        /// <summary>
        /// Set by SpawnUltDashEffect and read by DestroyUltDashEffect, so one state instance must
        /// make both calls, as SpecialDash does in OnEnter and OnExit.
        /// </summary>
        public GameObject ultDashEffectInstance;
        public GameObject utilitySmokeEffect;
        public override void OnEnter()
        {
            base.OnEnter();
            // Either lookup can return null if the body lacks the component. Special checks
            // tracker before using it, but Primary and the dash states call akaliBehaviour
            // directly.
            tracker = GetComponent<AkaliTrackerBehaviour>();
            akaliBehaviour = GetComponent<AkaliBehaviour>();
            // Skins 9, 10 and 15 all use the skin-15 assets, so skinIndex 10 gets
            // kunaiSkin15Projectile and the Skin15 sounds. Any index not listed, such as 0 or 3,
            // falls through to the base assets.
            switch (characterBody.skinIndex)
            {
                case 4:
                    kunaiPrefab = Prefabs.kunaiSkin04Projectile;
                    shurikenPrefab = Prefabs.shurikenSkin04Projectile;
                    ultDashEffect = Prefabs.skin04UltSmokeEffect;
                    ultDashMuzzleFlash = Prefabs.skin04UltMuzzleFlash;
                    utilitySmokeEffect = Prefabs.skin04SmokeEffect;
                    break;

                case 9:
                case 10:
                case 15:
                    kunaiPrefab = Prefabs.kunaiSkin15Projectile;
                    shurikenPrefab = Prefabs.shurikenSkin15Projectile;

                    primaryCastID = Sounds.Play_Akali_Skin15_Q_Cast;
                    secondaryCastID = Sounds.Play_Akali_Skin15_E_Mis;
                    jumpCastID = Sounds.Play_Akali_Skin15_E_Cast;
                    utilityCastID = Sounds.Play_Akali_Skin15_W_Cast;
                    specialCastID = Sounds.Play_Akali_Skin15_R1_Cast;
                    special2CastID = Sounds.Play_Akali_Skin15_R2_Cast;

                    projectileImpactEffect = Prefabs.skin15ImpactEffect;
                    ultImpactEffect = Prefabs.skin15UltImpactEffect;
                    executeImpactEffect = Prefabs.skin15ExecuteImpactEffect;

                    ultDashEffect = Prefabs.skin15UltSmokeEffect;
                    ultDashMuzzleFlash = Prefabs.skin15UltMuzzleFlash;
                    utilitySmokeEffect = Prefabs.skin15SmokeEffect;
                    break;

                case 12:
                    kunaiPrefab = Prefabs.kunaiSkin12Projectile;
                    shurikenPrefab = Prefabs.shurikenSkin12Projectile;

                    primaryCastID = Sounds.Play_Akali_Skin12_Q_Cast; 
                    secondaryCastID = Sounds.Play_Akali_Skin12_E_Mis; 
                    jumpCastID = Sounds.Play_Akali_Skin12_E_Cast;
                    utilityCastID = Sounds.Play_Akali_Skin12_W_Cast;
                    specialCastID = Sounds.Play_Akali_Skin12_R1_Cast;
                    special2CastID = Sounds.Play_Akali_Skin12_R2_Cast;

                    projectileImpactEffect = Prefabs.skin12ImpactEffect;
                    ultImpactEffect = Prefabs.skin12UltImpactEffect;
                    executeImpactEffect = Prefabs.skin12ExecuteImpactEffect;

                    ultDashEffect = Prefabs.skin12UltSmokeEffect;
                    ultDashMuzzleFlash = Prefabs.skin12UltMuzzleFlash;
                    utilitySmokeEffect = Prefabs.skin12SmokeEffect;
                    break;

                case 16:
                    kunaiPrefab = Prefabs.kunaiSkin16Projectile;
                    shurikenPrefab = Prefabs.shurikenSkin16Projectile;

                    primaryCastID = Sounds.Play_Akali_Skin16_Q_Cast;
                    secondaryCastID = Sounds.Play_Akali_Skin16_E_Mis;
                    jumpCastID = Sounds.Play_Akali_Skin16_E_Cast;
                    utilityCastID = Sounds.Play_Akali_Skin16_W_Cast;
                    specialCastID = Sounds.Play_Akali_Skin16_R1_Cast;
                    special2CastID = Sounds.Play_Akali_Skin16_R2_Cast;

                    projectileImpactEffect = Prefabs.skin16ImpactEffect;
                    ultImpactEffect = Prefabs.skin16UltImpactEffect;
                    executeImpactEffect = Prefabs.skin16ExecuteImpactEffect;

                    ultDashEffect = Prefabs.skin16UltSmokeEffect;
                    ultDashMuzzleFlash = Prefabs.skin16UltMuzzleFlash;
                    utilitySmokeEffect = Prefabs.skin16SmokeEffect;
                    break;
                default:
                    kunaiPrefab = Prefabs.kunaiBaseProjectile;
                    shurikenPrefab = Prefabs.shurikenBaseProjectile;

                    primaryCastID = Sounds.Play_Akali_Base_Q_Cast;
                    secondaryCastID = Sounds.Play_Akali_Base_E_Mis;
                    jumpCastID = Sounds.Play_Akali_Base_E_Cast;
                    utilityCastID = Sounds.Play_Akali_Base_W_Cast;
                    specialCastID = Sounds.Play_Akali_Base_R1_Cast;
                    special2CastID = Sounds.Play_Akali_Base_R2_Cast;

                    projectileImpactEffect = Prefabs.baseImpactEffect;
                    ultImpactEffect = Prefabs.baseUltImpactEffect;
                    executeImpactEffect = Prefabs.baseExecuteImpactEffect;

                    ultDashEffect = Prefabs.baseUltSmokeEffect;
                    ultDashMuzzleFlash = Prefabs.baseUltMuzzleFlash;
                    utilitySmokeEffect = Prefabs.baseSmokeEffect;
                    break;
            }
        }

        public void SpawnUltDashEffect()
        {
            // The instance is parented to the muzzle child, so it follows the model for the whole
            // dash. Zeroing its local position puts it exactly on that point.
            ultDashEffectInstance = UnityEngine.Object.Instantiate(ultDashEffect, FindModelChild("effectMuzzle"));
            ultDashEffectInstance.transform.localPosition = Vector3.zero;
        }

        public void DestroyUltDashEffect()
        {
            // Unity's object truth test skips the destroy when nothing was spawned or the instance
            // is already gone.
            if (ultDashEffectInstance)
            {
                EntityState.Destroy(ultDashEffectInstance);
            }
        }
    }
}

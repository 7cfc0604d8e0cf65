/*
 * Builds, once at load time, the prefabs, visual effects, buff definitions and damage type the
 * character's skills use, and keeps each in a static field for other code to read. CreatePrefabs
 * fills the fields in a fixed order: buffs and the damage type first, then asset-bundle objects
 * and helper-made ghosts, then cloned game effects, then projectiles wired to those effects, then
 * ult and execute effects, and last the passive area indicators. Each visual comes as a base
 * variant plus skin04, skin12, skin15 and skin16 variants, but skin04 has no impact, ult impact or
 * execute effect of its own. Every field is null, or default for the damage type, until
 * CreatePrefabs has run.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using R2API;
using RoR2;
using RoR2.Projectile;

namespace Akali
{
    /// <summary>
    /// This is a static holder and is never instanced. CreatePrefabs writes each field, and the
    /// rest of the code only reads them.
    /// </summary>
    internal class Prefabs
    {
        /// <summary>
        /// Each projectile is paired with a ghost. The ghost is built first and passed to
        /// Utils.NewProjectile, so a ghost field must be set before its projectile is created.
        /// </summary>
        internal static GameObject kunaiBaseProjectileGhost;
        internal static GameObject kunaiBaseProjectile;

        internal static GameObject kunaiSkin04ProjectileGhost;
        internal static GameObject kunaiSkin04Projectile;

        internal static GameObject kunaiSkin12ProjectileGhost;
        internal static GameObject kunaiSkin12Projectile;

        internal static GameObject kunaiSkin15ProjectileGhost;
        internal static GameObject kunaiSkin15Projectile;

        internal static GameObject kunaiSkin16ProjectileGhost;
        internal static GameObject kunaiSkin16Projectile;



        /// <summary>
        /// The shuriken set mirrors the kunai set but is built by the shuriken-specific helpers.
        /// Each skin gets the same impact effect as its kunai.
        /// </summary>
        internal static GameObject shurikenBaseProjectileGhost;
        internal static GameObject shurikenBaseProjectile;

        internal static GameObject shurikenSkin04ProjectileGhost;
        internal static GameObject shurikenSkin04Projectile;

        internal static GameObject shurikenSkin12ProjectileGhost;
        internal static GameObject shurikenSkin12Projectile;

        internal static GameObject shurikenSkin15ProjectileGhost;
        internal static GameObject shurikenSkin15Projectile;

        internal static GameObject shurikenSkin16ProjectileGhost;
        internal static GameObject shurikenSkin16Projectile;


        /// <summary>
        /// These are tracker indicators, one per variant, each made by Utils.NewIndicator from a
        /// sprite name.
        /// </summary>
        internal static GameObject akaliIndicator;
        internal static GameObject akaliSkin04Indicator;
        internal static GameObject akaliSkin12Indicator;
        internal static GameObject akaliSkin15Indicator;
        internal static GameObject akaliSkin16Indicator;

        /// <summary>
        /// Only base, skin12, skin15 and skin16 have impact, ult impact and execute effects. The
        /// skin04 projectiles point at baseImpactEffect instead.
        /// </summary>
        internal static GameObject baseImpactEffect;
        internal static GameObject skin12ImpactEffect;
        internal static GameObject skin15ImpactEffect;
        internal static GameObject skin16ImpactEffect;

        internal static GameObject baseUltImpactEffect;
        internal static GameObject skin12UltImpactEffect;
        internal static GameObject skin15UltImpactEffect;
        internal static GameObject skin16UltImpactEffect;

        internal static GameObject baseExecuteImpactEffect;
        internal static GameObject skin12ExecuteImpactEffect;
        internal static GameObject skin15ExecuteImpactEffect;
        internal static GameObject skin16ExecuteImpactEffect;

        /// <summary>
        /// These are clones of the game's arrow-rain area indicator, restyled per variant at the
        /// end of CreatePrefabs.
        /// </summary>
        internal static GameObject basePassiveIndicator;
        internal static GameObject skin04PassiveIndicator;
        internal static GameObject skin12PassiveIndicator;
        internal static GameObject skin15PassiveIndicator;
        internal static GameObject skin16PassiveIndicator;

        /// <summary>
        /// Smoke effects come from Utils.NewSmokeIndicator, while ult smoke prefabs are loaded from
        /// the bundle unchanged.
        /// </summary>
        internal static GameObject baseSmokeEffect;
        internal static GameObject skin04SmokeEffect;
        internal static GameObject skin12SmokeEffect;
        internal static GameObject skin15SmokeEffect;
        internal static GameObject skin16SmokeEffect;

        internal static GameObject baseUltSmokeEffect;
        internal static GameObject skin04UltSmokeEffect;
        internal static GameObject skin12UltSmokeEffect;
        internal static GameObject skin15UltSmokeEffect;
        internal static GameObject skin16UltSmokeEffect;

        /// <summary>
        /// Muzzle flashes and passive proc effects hold whatever Utils.RegisterEffect returns for
        /// the bundle prefab. Passive buff effects are plain bundle loads.
        /// </summary>
        internal static GameObject baseUltMuzzleFlash;
        internal static GameObject skin04UltMuzzleFlash;
        internal static GameObject skin12UltMuzzleFlash;
        internal static GameObject skin15UltMuzzleFlash;
        internal static GameObject skin16UltMuzzleFlash;

        internal static GameObject basePassiveProcEffect;
        internal static GameObject skin04PassiveProcEffect;
        internal static GameObject skin12PassiveProcEffect;
        internal static GameObject skin15PassiveProcEffect;
        internal static GameObject skin16PassiveProcEffect;

        internal static GameObject basePassiveBuffEffect;
        internal static GameObject skin04PassiveBuffEffect;
        internal static GameObject skin12PassiveBuffEffect;
        internal static GameObject skin15PassiveBuffEffect;
        internal static GameObject skin16PassiveBuffEffect;

        /// <summary>
        /// This is reserved from DamageAPI in CreatePrefabs. Before that call it holds the struct's
        /// default value.
        /// </summary>
        internal static DamageAPI.ModdedDamageType kunai;

        /// <summary>
        /// The buff definitions are created and added to content in CreatePrefabs. Reading them
        /// earlier gives null.
        /// </summary>
        internal static BuffDef invis;
        internal static BuffDef passive;
        internal static BuffDef passiveEmpower;
        internal static BuffDef recentlyHit;

        /// <summary>
        /// Calling this a second time would create and add a second set of buff defs, reserve
        /// another damage type and clone every effect again under the same names, replacing what
        /// the fields hold. The steps inside must keep their order, because later steps read fields
        /// set by earlier ones.
        /// </summary>
        internal static void CreatePrefabs()
        {
            // Only isHidden is set, so the buff shows no HUD icon. Colour, icon, stacking and
            // debuff flags keep their BuffDef defaults.
            recentlyHit = ScriptableObject.CreateInstance<BuffDef>();
            recentlyHit.isHidden = true;
            // AddBuffDef hands the def to R2API so it joins the game's buff catalog. A def that is
            // created but never added has no valid buff index.
            ContentAddition.AddBuffDef(recentlyHit);

            // This is a single, non-stacking buff with a white tint and the bundle's "utility"
            // sprite. If the bundle has no sprite of that name, LoadAsset returns null and the
            // icon is empty.
            invis = ScriptableObject.CreateInstance<BuffDef>();
            invis.buffColor = Color.white;
            invis.iconSprite = Assets.MainAssetBundle.LoadAsset<Sprite>("utility");
            invis.canStack = false;
            invis.isDebuff = false;
            ContentAddition.AddBuffDef(invis);

            // canStack is true, so the count can rise above one.
            passive = ScriptableObject.CreateInstance<BuffDef>();
            passive.buffColor = Color.white;
            passive.iconSprite = Assets.MainAssetBundle.LoadAsset<Sprite>("passive");
            passive.canStack = true;
            passive.isDebuff = false;
            ContentAddition.AddBuffDef(passive);

            // The buff is hidden with a null icon, so it affects only code that checks for it and
            // is never shown.
            passiveEmpower = ScriptableObject.CreateInstance<BuffDef>();
            passiveEmpower.buffColor = Color.white;
            passiveEmpower.iconSprite = null;
            passiveEmpower.canStack = false;
            passiveEmpower.isDebuff = false;
            passiveEmpower.isHidden = true;
            ContentAddition.AddBuffDef(passiveEmpower);

            // Each ReserveDamageType call yields a new modded damage type id distinct from earlier
            // ones.
            kunai = DamageAPI.ReserveDamageType();

            // The base sprite name has no prefix, while the skins use "skinNN" plus the same
            // suffix.
            akaliIndicator = Utils.NewIndicator("trackerIcon");
            akaliSkin04Indicator = Utils.NewIndicator("skin04TrackerIcon");
            akaliSkin12Indicator = Utils.NewIndicator("skin12TrackerIcon");
            akaliSkin15Indicator = Utils.NewIndicator("skin15TrackerIcon");
            akaliSkin16Indicator = Utils.NewIndicator("skin16TrackerIcon");

            // Ghosts are built here so the projectile calls further down receive non-null ghosts.
            kunaiBaseProjectileGhost = Utils.NewProjectileGhost("baseWeapon");
            kunaiSkin04ProjectileGhost = Utils.NewProjectileGhost("skin04Weapon");
            kunaiSkin12ProjectileGhost = Utils.NewProjectileGhost("skin12Weapon");
            kunaiSkin15ProjectileGhost = Utils.NewProjectileGhost("skin15Weapon");
            kunaiSkin16ProjectileGhost = Utils.NewProjectileGhost("skin16Weapon");

            baseSmokeEffect = Utils.NewSmokeIndicator("baseSmokeEffect");
            skin04SmokeEffect = Utils.NewSmokeIndicator("skin04SmokeEffect");
            skin12SmokeEffect = Utils.NewSmokeIndicator("skin12SmokeEffect");
            skin15SmokeEffect = Utils.NewSmokeIndicator("skin15SmokeEffect");
            skin16SmokeEffect = Utils.NewSmokeIndicator("skin16SmokeEffect");

            // These are used as loaded, with no helper or registration call. A missing asset name
            // leaves the field null.
            baseUltSmokeEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("baseUltSmoke");
            skin04UltSmokeEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("skin04UltSmoke");
            skin12UltSmokeEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("skin12UltSmoke");
            skin15UltSmokeEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("skin15UltSmoke");
            skin16UltSmokeEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("skin16UltSmoke");

            // Unlike the impact effects below, the helper's return value is stored, and the string
            // argument is empty.
            baseUltMuzzleFlash = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("baseUltMuzzleFlash"), 1, "", true, true);
            skin04UltMuzzleFlash = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("skin04UltMuzzleFlash"), 1, "", true, true);
            skin12UltMuzzleFlash = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("skin12UltMuzzleFlash"), 1, "", true, true);
            skin15UltMuzzleFlash = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("skin15UltMuzzleFlash"), 1, "", true, true);
            skin16UltMuzzleFlash = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("skin16UltMuzzleFlash"), 1, "", true, true);

            basePassiveProcEffect = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("basePassiveProcEffect"), 1, "", true, true);
            skin04PassiveProcEffect = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("skin04PassiveProcEffect"), 1, "", true, true);
            skin12PassiveProcEffect = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("skin12PassiveProcEffect"), 1, "", true, true);
            skin15PassiveProcEffect = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("skin15PassiveProcEffect"), 1, "", true, true);
            skin16PassiveProcEffect = Utils.RegisterEffect(Assets.MainAssetBundle.LoadAsset<GameObject>("skin16PassiveProcEffect"), 1, "", true, true);

            // Like the ult smoke, these bundle prefabs go through no helper.
            basePassiveBuffEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("basePassiveBuffEffect");
            skin04PassiveBuffEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("skin04PassiveBuffEffect");
            skin12PassiveBuffEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("skin12PassiveBuffEffect");
            skin15PassiveBuffEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("skin15PassiveBuffEffect");
            skin16PassiveBuffEffect = Assets.MainAssetBundle.LoadAsset<GameObject>("skin16PassiveBuffEffect");

            // WaitForCompletion blocks until the game's OmniImpactVFX prefab is loaded.
            // InstantiateClone then copies it, so the original game effect is left untouched. The
            // third argument, true, asks R2API to register the clone for networking.
            baseImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFX.prefab").WaitForCompletion(), "AkaliBaseProjectileImpact", true);
            // The return value is ignored here, so the field keeps the clone itself as passed in.
            Utils.RegisterEffect(baseImpactEffect, 1f, "Play_Akali_Base_Q_Hit", true, true);

            skin12ImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFX.prefab").WaitForCompletion(), "AkaliSkin12ProjectileImpact", true);
            Utils.RegisterEffect(skin12ImpactEffect, 1f, "Play_Akali_Skin12_Q_Hit", true, true);

            skin15ImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFX.prefab").WaitForCompletion(), "AkaliSkin15ProjectileImpact", true);
            Utils.RegisterEffect(skin15ImpactEffect, 1f, "Play_Akali_Skin15_Q_Hit", true, true);

            skin16ImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFX.prefab").WaitForCompletion(), "AkaliSkin16ProjectileImpact", true);
            Utils.RegisterEffect(skin16ImpactEffect, 1f, "Play_Akali_Skin16_Q_Hit", true, true);

            // This must run after the impact effects above: impactEffect copies the field's
            // current value, which would still be null if this ran earlier. If the prefab lacked
            // ProjectileSingleTargetImpact, GetComponent would return null and the assignment
            // would throw.
            kunaiBaseProjectile = Utils.NewProjectile(kunaiBaseProjectileGhost, "KunaiBaseProjectile");
            kunaiBaseProjectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = baseImpactEffect;

            kunaiSkin04Projectile = Utils.NewProjectile(kunaiSkin04ProjectileGhost, "KunaiSkin04Projectile");
            // skin04 has no impact effect of its own, so it shares the base one.
            kunaiSkin04Projectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = baseImpactEffect;

            kunaiSkin12Projectile = Utils.NewProjectile(kunaiSkin12ProjectileGhost, "KunaiSkin12Projectile");
            kunaiSkin12Projectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = skin12ImpactEffect;

            kunaiSkin15Projectile = Utils.NewProjectile(kunaiSkin15ProjectileGhost, "KunaiSkin15Projectile");
            kunaiSkin15Projectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = skin15ImpactEffect;

            kunaiSkin16Projectile = Utils.NewProjectile(kunaiSkin16ProjectileGhost, "KunaiSkin16Projectile");
            kunaiSkin16Projectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = skin16ImpactEffect;





            // The shuriken ghosts come from a separate helper and likewise must exist before their
            // projectiles.
            shurikenBaseProjectileGhost = Utils.NewShurikenProjectileGhost("baseShuriken");
            shurikenSkin04ProjectileGhost = Utils.NewShurikenProjectileGhost("skin04Shuriken");
            shurikenSkin12ProjectileGhost = Utils.NewShurikenProjectileGhost("skin12Shuriken");
            shurikenSkin15ProjectileGhost = Utils.NewShurikenProjectileGhost("skin15Shuriken");
            shurikenSkin16ProjectileGhost = Utils.NewShurikenProjectileGhost("skin16Shuriken");

            // These use the same impact effect per skin as the kunai, with skin04 again falling
            // back to the base effect.
            shurikenBaseProjectile = Utils.NewShurikenProjectile(shurikenBaseProjectileGhost, "ShurikenBaseProjectile");
            shurikenBaseProjectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = baseImpactEffect;

            shurikenSkin04Projectile = Utils.NewShurikenProjectile(shurikenSkin04ProjectileGhost, "ShurikenSkin04Projectile");
            // This is the skin04 fallback to the base impact effect.
            shurikenSkin04Projectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = baseImpactEffect;

            shurikenSkin12Projectile = Utils.NewShurikenProjectile(shurikenSkin12ProjectileGhost, "ShurikenSkin12Projectile");
            shurikenSkin12Projectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = skin12ImpactEffect;

            shurikenSkin15Projectile = Utils.NewShurikenProjectile(shurikenSkin15ProjectileGhost, "ShurikenSkin15Projectile");
            shurikenSkin15Projectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = skin15ImpactEffect;

            shurikenSkin16Projectile = Utils.NewShurikenProjectile(shurikenSkin16ProjectileGhost, "ShurikenSkin16Projectile");
            shurikenSkin16Projectile.GetComponent<ProjectileSingleTargetImpact>().impactEffect = skin16ImpactEffect;


            // The ult impacts clone the larger OmniImpactVFX variant. They are built after the
            // projectiles because no projectile here references them.
            baseUltImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFXLarge.prefab").WaitForCompletion(), "AkaliBaseUltImpactEffect", true);
            Utils.RegisterEffect(baseUltImpactEffect, 1f, "Play_Akali_Base_R_Hit", true, true);

            // This repeats the base pattern with the skin12 clone name and string.
            skin12UltImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFXLarge.prefab").WaitForCompletion(), "AkaliSkin12UltImpactEffect", true);
            Utils.RegisterEffect(skin12UltImpactEffect, 1f, "Play_Akali_Skin12_R_Hit", true, true);

            skin15UltImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFXLarge.prefab").WaitForCompletion(), "AkaliSkin15UltImpactEffect", true);
            Utils.RegisterEffect(skin15UltImpactEffect, 1f, "Play_Akali_Skin15_R_Hit", true, true);

            skin16UltImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFXLarge.prefab").WaitForCompletion(), "AkaliSkin16UltImpactEffect", true);
            Utils.RegisterEffect(skin16UltImpactEffect, 1f, "Play_Akali_Skin16_R_Hit", true, true);

            // The execute effects clone CritsparkHeavy, following the same clone-then-register
            // pattern as the impact effects.
            baseExecuteImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/CritsparkHeavy.prefab").WaitForCompletion(), "AkaliBaseExecuteImpactEffect", true);
            Utils.RegisterEffect(baseExecuteImpactEffect, 1f, "Play_Akali_Base_Execute", true, true);

            skin12ExecuteImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/CritsparkHeavy.prefab").WaitForCompletion(), "AkaliSkin12ExecuteImpactEffect", true);
            Utils.RegisterEffect(skin12ExecuteImpactEffect, 1f, "Play_Akali_Skin12_Execute", true, true);

            skin15ExecuteImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/CritsparkHeavy.prefab").WaitForCompletion(), "AkaliSkin15ExecuteImpactEffect", true);
            Utils.RegisterEffect(skin15ExecuteImpactEffect, 1f, "Play_Akali_Skin15_Execute", true, true);

            skin16ExecuteImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/CritsparkHeavy.prefab").WaitForCompletion(), "AkaliSkin16ExecuteImpactEffect", true);
            Utils.RegisterEffect(skin16ExecuteImpactEffect, 1f, "Play_Akali_Skin16_Execute", true, true);

            
            // The clone passes false as the network flag, so R2API does not register it for
            // networking. Later edits change only this copy, not the game's arrow-rain indicator.
            basePassiveIndicator = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Huntress/HuntressArrowRainIndicator.prefab").WaitForCompletion(), "AkaliBasePassiveAreaIndicator", false);
            // Array.Find returns the first MeshRenderer named "Sphere" among the children.
            // Deactivating its GameObject hides that mesh but leaves the rest of the indicator. If
            // no child had that name, Find would return null and this line would throw.
            Array.Find(basePassiveIndicator.GetComponentsInChildren<MeshRenderer>(), (element) => element.name == "Sphere").gameObject.SetActive(false);
            // AddComponent on the prefab means every instance spawned from it carries this
            // component.
            basePassiveIndicator.AddComponent<RadialIndicatorRotationBehaviour>();
            // This sets a uniform scale of 45 on each axis. The size in the world still depends on
            // the source prefab's own mesh dimensions.
            basePassiveIndicator.transform.localScale = Vector3.one * 45f;
            // Utils.NewIndicatorSprite applies the named sprite to the scaled indicator. Indicator
            // sprite names use underscores, unlike the camel-case asset names elsewhere.
            Utils.NewIndicatorSprite(basePassiveIndicator, "base_passive_indicator");

            // The same five steps repeat for each skin, and only the clone name and sprite name
            // change.
            skin04PassiveIndicator = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Huntress/HuntressArrowRainIndicator.prefab").WaitForCompletion(), "AkaliSkin04PassiveAreaIndicator", false);
            Array.Find(skin04PassiveIndicator.GetComponentsInChildren<MeshRenderer>(), (element) => element.name == "Sphere").gameObject.SetActive(false);
            skin04PassiveIndicator.AddComponent<RadialIndicatorRotationBehaviour>();
            skin04PassiveIndicator.transform.localScale = Vector3.one * 45f;
            Utils.NewIndicatorSprite(skin04PassiveIndicator, "skin04_passive_indicator");

            skin12PassiveIndicator = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Huntress/HuntressArrowRainIndicator.prefab").WaitForCompletion(), "AkaliSkin12PassiveAreaIndicator", false);
            Array.Find(skin12PassiveIndicator.GetComponentsInChildren<MeshRenderer>(), (element) => element.name == "Sphere").gameObject.SetActive(false);
            skin12PassiveIndicator.AddComponent<RadialIndicatorRotationBehaviour>();
            skin12PassiveIndicator.transform.localScale = Vector3.one * 45f;
            Utils.NewIndicatorSprite(skin12PassiveIndicator, "skin12_passive_indicator");

            skin15PassiveIndicator = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Huntress/HuntressArrowRainIndicator.prefab").WaitForCompletion(), "AkaliSkin15PassiveAreaIndicator", false);
            Array.Find(skin15PassiveIndicator.GetComponentsInChildren<MeshRenderer>(), (element) => element.name == "Sphere").gameObject.SetActive(false);
            skin15PassiveIndicator.AddComponent<RadialIndicatorRotationBehaviour>();
            skin15PassiveIndicator.transform.localScale = Vector3.one * 45f;
            Utils.NewIndicatorSprite(skin15PassiveIndicator, "skin15_passive_indicator");

            // The last variant follows the same steps. Once this finishes, every static field
            // declared in the class has been assigned.
            skin16PassiveIndicator = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Huntress/HuntressArrowRainIndicator.prefab").WaitForCompletion(), "AkaliSkin16PassiveAreaIndicator", false);
            Array.Find(skin16PassiveIndicator.GetComponentsInChildren<MeshRenderer>(), (element) => element.name == "Sphere").gameObject.SetActive(false);
            skin16PassiveIndicator.AddComponent<RadialIndicatorRotationBehaviour>();
            skin16PassiveIndicator.transform.localScale = Vector3.one * 45f;
            Utils.NewIndicatorSprite(skin16PassiveIndicator, "skin16_passive_indicator");
        }
    }
}

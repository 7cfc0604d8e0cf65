/*
 * Builds and registers a new playable survivor as a BepInEx plugin. Awake loads the asset bundle,
 * clones the stock Commando body into a new networked prefab, swaps its model for one from the
 * bundle, and rewires each component that pointed at the removed children. It then registers the
 * custom entity states, the survivor definition, a cloned AI master, a passive and four skill
 * slots, and installs hooks last. The prefab is held in the static characterPrefab, so
 * RegisterCharacter and the skill setup methods depend on CreatePrefab having run first. The skill
 * definitions are exposed as public static fields.
 */
using BepInEx;
using EntityStates;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Skills;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using UnityEngine.Rendering;

#pragma warning disable CS0618 // Type or member is obsolete
namespace Akali
{
    /// <summary>
    /// Hard dependencies make BepInEx load these R2API modules before this plugin and skip loading
    /// this plugin when any of them is missing.
    /// </summary>
    [BepInDependency("com.bepis.r2api.networking", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api.prefab", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api.sound", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api.content_management", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api.language", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api.loadout", BepInDependency.DependencyFlags.HardDependency)]

    [BepInPlugin(MODUID, MODNAME, VERSION)]

    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    [BepInDependency("com.bepis.r2api.recalculatestats", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api.damagetype", BepInDependency.DependencyFlags.HardDependency)]
    public class MainPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Plugin identity passed to BepInPlugin. MODUID must be unique among loaded plugins. Under
        /// the NetworkCompatibility rule on this class, every player in a session must run the same
        /// VERSION.
        /// </summary>
        public const string MODUID = "com.Garterio.Akali";
        public const string MODNAME = "Akali";
        public const string VERSION = "1.0.0";
        public const string SURVIVORNAME = "Akali";
        public const string SURVIVORNAMEKEY = "AKALI";

        /// <summary>
        /// Filled by CreatePrefab and read by RegisterCharacter and every skill setup method. It
        /// stays null until CreatePrefab runs.
        /// </summary>
        public static GameObject characterPrefab;

        /// <summary>
        /// Unity color channels range from 0 to 1. The same value tints the body here and the
        /// survivor entry in RegisterCharacter.
        /// </summary>
        public static readonly Color characterColor = new Color(0.57255f, 0.61961f, 0.26667f);

        /// <summary>
        /// Set in PrimarySetup, SecondarySetup and SpecialSetup, so these fields are null until
        /// SkillSetup has run. specialCast is built next to special but is not placed in any skill
        /// family in this class.
        /// </summary>
        public static SkillDef primary;
        public static SkillDef secondary;
        public static SkillDef special;
        public static SkillDef specialCast;

        /// <summary>
        /// Order matters here. The bundle must be loaded before CreatePrefab loads the model and
        /// sprites. CreatePrefab must finish before RegisterCharacter reads characterPrefab. The
        /// states are registered before the skill defs that name them are built.
        /// </summary>
        void Awake()
        {
            Assets.PopulateAssets();

            Prefabs.CreatePrefabs();
            CreatePrefab();
            RegisterStates();
            RegisterCharacter();

            // Hooks are installed only after the body, states, survivor and skills all exist.
            Hook.Hooks();
        }

        // character prefab and character setup

        internal static void CreatePrefab()
        {
            // The third argument registers the clone as a networked prefab. Starting from the
            // Commando body reuses its CharacterBody, motors, health, state machines and
            // interaction components, which the rest of this method reconfigures.
            characterPrefab = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody"), "AkaliBody", true);
            // Lets the owning client drive this object's networked state under Unity's legacy
            // networking.
            characterPrefab.GetComponent<NetworkIdentity>().localPlayerAuthority = true;
            characterPrefab.AddComponent<AkaliBehaviour>();
            characterPrefab.AddComponent<AkaliTrackerBehaviour>();

            // Removes the Commando model, camera pivot and aim origin. Destroy is deferred to the
            // end of the frame, so the old objects still exist while this method runs. The
            // replacements below are reached through stored references rather than by Find, which
            // could still return the old ones.
            Destroy(characterPrefab.transform.Find("ModelBase").gameObject);
            Destroy(characterPrefab.transform.Find("CameraPivot").gameObject);
            Destroy(characterPrefab.transform.Find("AimOrigin").gameObject);

            // add new skeleton to prefab
            GameObject gameObj = Assets.MainAssetBundle.LoadAsset<GameObject>("akali");

            // setup base model the game can hide
            GameObject model = new GameObject("ModelBase");
            // ModelBase sits 0.94 units below the body's origin. The aim origin below is 1.4 units
            // above ModelBase, so it ends up 1.4 - 0.94 = 0.46 units above the body origin.
            model.transform.parent = characterPrefab.transform;
            model.transform.localPosition = new Vector3(0, -0.94f, 0);
            model.transform.localRotation = Quaternion.identity;
            model.transform.localScale = new Vector3(1f, 1f, 1f);

            GameObject aimOrigin = new GameObject("AimOrigin");
            aimOrigin.transform.parent = model.transform;
            aimOrigin.transform.localPosition = new Vector3(0, 1.4f, 0);
            aimOrigin.transform.localRotation = Quaternion.identity;
            aimOrigin.transform.localScale = Vector3.one;
        

            // The bundle's akali object becomes the visible model, placed at ModelBase's origin
            // with no extra rotation or scaling.
            Transform modelTransform = gameObj.transform;
            modelTransform.parent = model.transform;
            modelTransform.localPosition = Vector3.zero;
            modelTransform.localScale = new Vector3(1f, 1f, 1f);
            modelTransform.localRotation = Quaternion.identity;

            // setup CharacterDirection
            CharacterDirection characterDirection = characterPrefab.GetComponent<CharacterDirection>();
            // The cloned CharacterDirection still referenced parts of the destroyed Commando
            // model, so each reference is reassigned to the new model or cleared here. Its
            // animator is taken from the new model's children.
            characterDirection.moveVector = Vector3.zero;
            characterDirection.targetTransform = model.transform;
            characterDirection.overrideAnimatorForwardTransform = null;
            characterDirection.rootMotionAccumulator = null;
            characterDirection.modelAnimator = gameObj.GetComponentInChildren<Animator>();
            characterDirection.driveFromRootRotation = false;
            characterDirection.turnSpeed = 720f;

            // setup CharacterBody
            CharacterBody bodyComponent = characterPrefab.GetComponent<CharacterBody>();
            // The name and subtitle are language tokens whose text is registered in
            // RegisterCharacter.
            bodyComponent.name = "AkaliBody";
            bodyComponent.baseNameToken = "AKALI_NAME";
            bodyComponent.subtitleNameToken = "AKALI_SUBTITLE";      
            // This assignment replaces any flags copied from the Commando body rather than adding
            // to them.
            bodyComponent.bodyFlags = CharacterBody.BodyFlags.ImmuneToExecutes;
            bodyComponent.rootMotionInMainState = false;
            bodyComponent.mainRootSpeed = 0;
            // Level fields are added once per level past the first. At level 3, max health is 110
            // + 2 × 35 = 180 and base damage is 12 + 2 × 2.4 = 16.8. Move speed, attack speed,
            // crit, armor and jump power stay flat because their level values are 0.
            bodyComponent.baseMaxHealth = 110;
            bodyComponent.levelMaxHealth = 35;
            bodyComponent.baseRegen = 1.0f;
            bodyComponent.levelRegen = 0.33f;
            bodyComponent.baseMaxShield = 0;
            bodyComponent.levelMaxShield = 0;
            bodyComponent.baseMoveSpeed = 7;
            bodyComponent.levelMoveSpeed = 0;
            bodyComponent.baseAcceleration = 110f;
            bodyComponent.baseJumpPower = 15;
            bodyComponent.levelJumpPower = 0;
            bodyComponent.baseDamage = 12;
            bodyComponent.levelDamage = 2.4f;
            bodyComponent.baseAttackSpeed = 1f;
            bodyComponent.levelAttackSpeed = 0f;
            // Crit is a percentage, so the body starts with a 1% crit chance.
            bodyComponent.baseCrit = 1f;
            bodyComponent.levelCrit = 0f;
            bodyComponent.baseArmor = 20f;
            bodyComponent.levelArmor = 0f;
            // Two jumps means one from the ground plus one in the air.
            bodyComponent.baseJumpCount = 2;
            // Sprinting multiplies the base move speed of 7 by 1.45, which gives about 10.15.
            bodyComponent.sprintingSpeedMultiplier = 1.45f;
            bodyComponent.wasLucky = false;
            bodyComponent.hideCrosshair = false;
            // Aim rays start from the aim origin created above, because the Commando one was
            // destroyed.
            bodyComponent.aimOriginTransform = aimOrigin.transform;
            bodyComponent.hullClassification = HullClassification.Human;
            // The portrait uses the texture behind the bundle's portrait sprite.
            bodyComponent.portraitIcon = Assets.MainAssetBundle.LoadAsset<Sprite>("portrait").texture;
            bodyComponent.isChampion = false;
            bodyComponent.currentVehicle = null;
            bodyComponent.skinIndex = 0u;
            bodyComponent.bodyColor = characterColor;          

            // setup CharacterMotor
            CharacterMotor characterMotor = characterPrefab.GetComponent<CharacterMotor>();
            characterMotor.walkSpeedPenaltyCoefficient = 1f;
            // Points the motor at the CharacterDirection configured above.
            characterMotor.characterDirection = characterDirection;
            characterMotor.muteWalkMotion = false;
            characterMotor.mass = 160f;
            characterMotor.airControl = 0.25f;
            characterMotor.disableAirControlUntilCollision = false;
            characterMotor.generateParametersOnAwake = true;

            // setup InputBankTest
            InputBankTest inputBankTest = characterPrefab.GetComponent<InputBankTest>();
            inputBankTest.moveVector = Vector3.zero;

            // setup CameraTargetParams
            CameraTargetParams cameraTargetParams = characterPrefab.GetComponent<CameraTargetParams>();
            // WaitForCompletion blocks until the Addressables load finishes, so the standard
            // camera parameters are in place before the prefab is registered.
            cameraTargetParams.cameraParams = Addressables.LoadAssetAsync<CharacterCameraParams>("RoR2/Base/Common/ccpStandard.asset").WaitForCompletion();
            cameraTargetParams.cameraPivotTransform = null;
            cameraTargetParams.recoil = Vector2.zero;
            cameraTargetParams.dontRaycastToPivot = false;

            // setup ModelLocator
            ModelLocator modelLocator = characterPrefab.GetComponent<ModelLocator>();
            // The ModelLocator must point at the new model and model base. The old Commando
            // transforms it referenced were destroyed above.
            modelLocator.modelTransform = modelTransform;
            modelLocator.modelBaseTransform = model.transform;
            modelLocator.dontReleaseModelOnDeath = false;
            modelLocator.autoUpdateModelTransform = true;
            modelLocator.dontDetatchFromParent = false;
            modelLocator.noCorpse = false;
            modelLocator.normalizeToFloor = false;
            modelLocator.preserveModel = false;

            // The bundle model's ChildLocator supplies the named children used below: the skin
            // objects, the weapon objects and the collider.
            ChildLocator childLocator = gameObj.GetComponent<ChildLocator>();

            // setup CharacterModel
            CharacterModel characterModel = gameObj.AddComponent<CharacterModel>();

            // Each skinned mesh found under the model becomes one renderer entry. Each entry gets
            // its own material, made from that renderer's main texture.
            SkinnedMeshRenderer[] skinnedMeshRenderers = gameObj.GetComponentsInChildren<SkinnedMeshRenderer>();
            List<CharacterModel.RendererInfo> rendererInfos = new List<CharacterModel.RendererInfo>();

            foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
            {
                // The renderer named skin14 also has the HGWavyCloth shader, loaded from
                // Addressables, applied to its material. All other renderers keep the material
                // returned by Utils.InstantiateMaterial. The continue stops skin14 from being
                // added a second time by the general case.
                if (skinnedMeshRenderer.name == "skin14")
                {
                    var material = Utils.InstantiateMaterial(skinnedMeshRenderer.material.mainTexture);
                    material.shader = Addressables.LoadAssetAsync<Shader>("RoR2/Base/Shaders/HGWavyCloth.shader").WaitForCompletion();
                    rendererInfos.Add(new CharacterModel.RendererInfo
                    {
                        renderer = skinnedMeshRenderer,
                        defaultMaterial = material,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false
                    });
                    continue;
                }
                rendererInfos.Add(new CharacterModel.RendererInfo
                {
                    renderer = skinnedMeshRenderer,
                    defaultMaterial = Utils.InstantiateMaterial(skinnedMeshRenderer.material.mainTexture),
                    defaultShadowCastingMode = ShadowCastingMode.On,
                    ignoreOverlays = false,
                });
            }

            // One array is shared by the CharacterModel and by every skin definition below.
            CharacterModel.RendererInfo[] baseRendererInfos = rendererInfos.ToArray();
            characterModel.body = bodyComponent;
            characterModel.baseRendererInfos = baseRendererInfos;
            characterModel.autoPopulateLightInfos = true;
            characterModel.invisibilityCount = 0;
            characterModel.temporaryOverlays = new List<TemporaryOverlay>();
            // The field is written by reflection through R2API's SetFieldValue, using the first
            // renderer found. The indexing throws if the model has no skinned mesh renderers.
            characterModel.SetFieldValue<SkinnedMeshRenderer>("mainSkinnedMeshRenderer", skinnedMeshRenderers[0]);

            // setup skins & renderers

            GameObject gameObject = modelTransform.gameObject;
            // The skin controller sits on the model object and receives the skin list built below.
            ModelSkinController skinController = gameObject.AddComponent<ModelSkinController>();

            #region LANGUAGE API
            // These keys are the skin name tokens passed to the skin definitions below, so each
            // pair of strings must match exactly.
            LanguageAPI.Add("AKALIBODY_DEFAULT_SKIN_NAME", "Default");
            LanguageAPI.Add("AKALIBODY_SKIN01_NAME", "Stinger");
            LanguageAPI.Add("AKALIBODY_SKIN02_NAME", "Infernal");
            LanguageAPI.Add("AKALIBODY_SKIN03_NAME", "All-Star");
            LanguageAPI.Add("AKALIBODY_SKIN04_NAME", "Nurse");
            LanguageAPI.Add("AKALIBODY_SKIN05_NAME", "Blood Moon");
            LanguageAPI.Add("AKALIBODY_SKIN06_NAME", "Silverfang");
            LanguageAPI.Add("AKALIBODY_SKIN07_NAME", "Headhunter");
            LanguageAPI.Add("AKALIBODY_SKIN08_NAME", "Sashimi");
            LanguageAPI.Add("AKALIBODY_SKIN09_NAME", "K/DA");
            LanguageAPI.Add("AKALIBODY_SKIN10_NAME", "Prestige K/DA");
            LanguageAPI.Add("AKALIBODY_SKIN11_NAME", "PROJECT");
            LanguageAPI.Add("AKALIBODY_SKIN12_NAME", "True Damage");
            LanguageAPI.Add("AKALIBODY_SKIN13_NAME", "K/DA ALL OUT");
            LanguageAPI.Add("AKALIBODY_SKIN14_NAME", "Crime City Nightmare");
            LanguageAPI.Add("AKALIBODY_SKIN15_NAME", "Prestige K/DA (2022)");
            LanguageAPI.Add("AKALIBODY_SKIN16_NAME", "Star Guardian");
            #endregion

            #region SKINDEFS
            // The list holds seventeen body objects followed by seventeen weapon objects, each
            // looked up by name in the model's ChildLocator. Every skin receives this whole list
            // along with its own name prefix.
            List<GameObject> gameObjects = new List<GameObject>()
            {
                childLocator.FindChild("base").gameObject,
                childLocator.FindChild("skin01").gameObject,
                childLocator.FindChild("skin02").gameObject,
                childLocator.FindChild("skin03").gameObject,
                childLocator.FindChild("skin04").gameObject,
                childLocator.FindChild("skin05").gameObject,
                childLocator.FindChild("skin06").gameObject,
                childLocator.FindChild("skin07").gameObject,
                childLocator.FindChild("skin08").gameObject,
                childLocator.FindChild("skin09").gameObject,
                childLocator.FindChild("skin10").gameObject,
                childLocator.FindChild("skin11").gameObject,
                childLocator.FindChild("skin12").gameObject,
                childLocator.FindChild("skin13").gameObject,
                childLocator.FindChild("skin14").gameObject,
                childLocator.FindChild("skin15").gameObject,
                childLocator.FindChild("skin16").gameObject,
                childLocator.FindChild("baseWeapon").gameObject,
                childLocator.FindChild("skin01Weapon").gameObject,
                childLocator.FindChild("skin02Weapon").gameObject,
                childLocator.FindChild("skin03Weapon").gameObject,
                childLocator.FindChild("skin04Weapon").gameObject,
                childLocator.FindChild("skin05Weapon").gameObject,
                childLocator.FindChild("skin06Weapon").gameObject,
                childLocator.FindChild("skin07Weapon").gameObject,
                childLocator.FindChild("skin08Weapon").gameObject,
                childLocator.FindChild("skin09Weapon").gameObject,
                childLocator.FindChild("skin10Weapon").gameObject,
                childLocator.FindChild("skin11Weapon").gameObject,
                childLocator.FindChild("skin12Weapon").gameObject,
                childLocator.FindChild("skin13Weapon").gameObject,
                childLocator.FindChild("skin14Weapon").gameObject,
                childLocator.FindChild("skin15Weapon").gameObject,
                childLocator.FindChild("skin16Weapon").gameObject,
            };

            // There are seventeen skins, in the same order as the name tokens. Index 0 is the
            // default skin with the base prefix, followed by skin01 through skin16. Each call
            // passes the full object list, the model object, the name token, the prefix and the
            // shared renderer infos to Utils.CreateNewSkinDefInfo. LoadoutAPI turns that result
            // into a SkinDef.
            skinController.skins = new SkinDef[]
            {
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects,gameObject,"AKALIBODY_DEFAULT_SKIN_NAME", "base", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN01_NAME", "skin01", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN02_NAME", "skin02", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN03_NAME", "skin03", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN04_NAME", "skin04", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN05_NAME", "skin05", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN06_NAME", "skin06", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN07_NAME", "skin07", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN08_NAME", "skin08", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN09_NAME", "skin09", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN10_NAME", "skin10", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN11_NAME", "skin11", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN12_NAME", "skin12", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN13_NAME", "skin13", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN14_NAME", "skin14", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN15_NAME", "skin15", baseRendererInfos)),
                LoadoutAPI.CreateNewSkinDef(Utils.CreateNewSkinDefInfo(gameObjects ,gameObject,"AKALIBODY_SKIN16_NAME", "skin16", baseRendererInfos)),
            };
            #endregion

            // setup HealthComponent
            HealthComponent healthComponent = characterPrefab.GetComponent<HealthComponent>();
            // Starting health matches baseMaxHealth of 110. Shield and barrier start empty,
            // consistent with a baseMaxShield of 0.
            healthComponent.health = 110;
            healthComponent.shield = 0;
            healthComponent.barrier = 0;
            healthComponent.magnetiCharge = 0;
            healthComponent.body = null;
            healthComponent.dontShowHealthbar = false;
            healthComponent.globalDeathEventChanceCoefficient = 1.0f;

            // setup Interactor
            characterPrefab.GetComponent<Interactor>().maxInteractionDistance = 3f;

            // setup InteractionDriver
            characterPrefab.GetComponent<InteractionDriver>().highlightInteractor = true;

            // setup SfxLocator
            SfxLocator sfxLocator = characterPrefab.GetComponent<SfxLocator>();
            // The death, landing and fall-damage sounds reuse stock event names. The bark, open
            // and alive-loop slots are set to empty strings.
            sfxLocator.deathSound = "Play_ui_player_death";
            sfxLocator.barkSound = "";
            sfxLocator.openSound = "";
            sfxLocator.landingSound = "Play_char_land";
            sfxLocator.fallDamageSound = "Play_char_land_fall_damage";
            sfxLocator.aliveLoopStart = "";
            sfxLocator.aliveLoopStop = "";

            // setup Rigidbody
            Rigidbody rigidbody = characterPrefab.GetComponent<Rigidbody>();
            // The Rigidbody is kinematic and has gravity turned off, so it does not move on its
            // own. Movement comes from the KinematicCharacterMotor below, which is handed this
            // Rigidbody.
            rigidbody.mass = 100f;
            rigidbody.drag = 0f;
            rigidbody.angularDrag = 0f;
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            rigidbody.interpolation = RigidbodyInterpolation.None;
            rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            rigidbody.constraints = RigidbodyConstraints.None;

            // setup CapsuleCollider
            CapsuleCollider capsuleCollider = childLocator.FindChild("collider").GetComponent<CapsuleCollider>();
            capsuleCollider.isTrigger = false;
            capsuleCollider.material = null;

            // setup KinematicCharacterMotor
            KinematicCharacterController.KinematicCharacterMotor kinematicCharacterMotor = characterPrefab.GetComponent<KinematicCharacterController.KinematicCharacterMotor>();
            // Wires the kinematic motor to the CharacterMotor as its controller, along with the
            // collider and Rigidbody above. Slopes up to 55 degrees count as stable ground.
            kinematicCharacterMotor.CharacterController = characterMotor;
            kinematicCharacterMotor.Capsule = capsuleCollider;
            kinematicCharacterMotor.Rigidbody = rigidbody;
            kinematicCharacterMotor.DetectDiscreteCollisions = false;
            kinematicCharacterMotor.GroundDetectionExtraDistance = 0f;
            kinematicCharacterMotor.MaxStepHeight = 0.2f;
            kinematicCharacterMotor.MinRequiredStepDepth = 0.1f;
            kinematicCharacterMotor.MaxStableSlopeAngle = 55f;
            kinematicCharacterMotor.MaxStableDistanceFromLedge = 0.5f;
            kinematicCharacterMotor.PreventSnappingOnLedges = false;
            kinematicCharacterMotor.MaxStableDenivelationAngle = 55f;
            kinematicCharacterMotor.RigidbodyInteractionType = KinematicCharacterController.RigidbodyInteractionType.None;
            kinematicCharacterMotor.PreserveAttachedRigidbodyMomentum = true;
            kinematicCharacterMotor.HasPlanarConstraint = false;
            kinematicCharacterMotor.PlanarConstraintAxis = Vector3.up;
            kinematicCharacterMotor.StepHandling = KinematicCharacterController.StepHandlingMethod.None;
            kinematicCharacterMotor.LedgeHandling = true;
            kinematicCharacterMotor.InteractiveRigidbodyHandling = true;
            kinematicCharacterMotor.SafeMovement = false;

            // setup HurtBoxGroup
            HurtBoxGroup hurtBoxGroup = gameObj.AddComponent<HurtBoxGroup>();

            // setup HurtBox
            HurtBox hurtbox = capsuleCollider.gameObject.AddComponent<HurtBox>();
            // The hurtbox goes on the entityPrecise layer. It is the group's only hurtbox, so it
            // is entry 0, the main hurtbox and the single bullseye.
            hurtbox.gameObject.layer = LayerIndex.entityPrecise.intVal;
            hurtbox.healthComponent = healthComponent;
            hurtbox.isBullseye = true;
            hurtbox.damageModifier = HurtBox.DamageModifier.Normal;
            hurtbox.hurtBoxGroup = hurtBoxGroup;
            hurtbox.indexInGroup = 0;

            // setup HurtBoxGroup
            hurtBoxGroup.hurtBoxes = new HurtBox[]
            {
                hurtbox
            };
            hurtBoxGroup.mainHurtBox = hurtbox;
            // bullseyeCount matches the number of hurtboxes flagged isBullseye, which here is just
            // the one above.
            hurtBoxGroup.bullseyeCount = 1;

            // setup AimAnimator
            AimAnimator aimAnimator = gameObj.AddComponent<AimAnimator>();
            // The aim animator reads aim from the input bank and facing from the
            // CharacterDirection. Pitch is limited to -50 to 55 degrees and yaw to -44 to 44
            // degrees.
            aimAnimator.inputBank = inputBankTest;
            aimAnimator.directionComponent = characterDirection;
            aimAnimator.pitchRangeMax = 55f;
            aimAnimator.pitchRangeMin = -50f;
            aimAnimator.yawRangeMin = -44f;
            aimAnimator.yawRangeMax = 44f;
            aimAnimator.pitchGiveupRange = 30f;
            aimAnimator.yawGiveupRange = 10f;
            aimAnimator.giveupDuration = 8f;

            // setup FootstepHandler
            FootstepHandler footstepHandler = gameObj.AddComponent<FootstepHandler>();
            // Footsteps play the stock player footstep event and spawn the generic footstep dust
            // prefab.
            footstepHandler.baseFootstepString = "Play_player_footstep";
            footstepHandler.sprintFootstepOverrideString = "";
            footstepHandler.enableFootstepDust = true;
            footstepHandler.footstepDustPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/GenericFootstepDust");

            // setup EntityStateMachine "body"
            EntityStateMachine entityStateMachine = bodyComponent.GetComponent<EntityStateMachine>();
            // The first EntityStateMachine on the body is given CharacterMain as its main state.
            // CharacterMain is registered in RegisterStates.
            entityStateMachine.mainStateType = new SerializableEntityStateType(typeof(CharacterMain));

            // setup CharacterDeathBehavior
            CharacterDeathBehavior characterDeathBehavior = characterPrefab.GetComponent<CharacterDeathBehavior>();
            // This lookup runs before the two new machines are added, so GetComponent returns a
            // machine copied from the Commando body, not PoppyBomb or PoppyBombDetonate. On death,
            // that machine enters the Commando death state.
            characterDeathBehavior.deathStateMachine = characterPrefab.GetComponent<EntityStateMachine>();
            characterDeathBehavior.deathState = new SerializableEntityStateType(typeof(EntityStates.Commando.DeathState));

            // The extra state machines let states run alongside the body and weapon machines.
            // UtilitySetup targets the PoppyBomb machine by this customName, so the names must
            // match. Both machines start and rest in Idle.
            EntityStateMachine entityStateMachine1 = characterPrefab.AddComponent<EntityStateMachine>();
            entityStateMachine1.customName = "PoppyBomb";
            entityStateMachine1.initialStateType = new SerializableEntityStateType(typeof(EntityStates.Idle));
            entityStateMachine1.mainStateType = new SerializableEntityStateType(typeof(EntityStates.Idle));

            EntityStateMachine entityStateMachine2 = characterPrefab.AddComponent<EntityStateMachine>();
            entityStateMachine2.customName = "PoppyBombDetonate";
            entityStateMachine2.initialStateType = new SerializableEntityStateType(typeof(EntityStates.Idle));
            entityStateMachine2.mainStateType = new SerializableEntityStateType(typeof(EntityStates.Idle));

            // The NetworkStateMachine only syncs the machines in its array. The two new ones are
            // appended by copying the array to a list, adding them, and converting back.
            NetworkStateMachine networkStateMachine = bodyComponent.GetComponent<NetworkStateMachine>();
            List<EntityStateMachine> esmlist = networkStateMachine.stateMachines.ToList<EntityStateMachine>();
            esmlist.Add(entityStateMachine1);
            esmlist.Add(entityStateMachine2);
            networkStateMachine.stateMachines = esmlist.ToArray();

            // Adds the finished body prefab to the mod's content, after every component above has
            // been configured.
            ContentAddition.AddBody(characterPrefab);
        }

        /// <summary>
        /// Registers the display text, the survivor definition, the skills and an AI master. It
        /// reads characterPrefab, so it must run after CreatePrefab, and it runs SkillSetup once
        /// the survivor def has been added.
        /// </summary>
        private void RegisterCharacter()
        {
            // The description text is a style tag followed by a marker line, repeated four times.
            string desc = "<style=cSub>\r\n\r\n< ! > " + System.Environment.NewLine
                + "<style=cSub>\r\n\r\n" +
                "< ! > " + System.Environment.NewLine
                + "<style=cSub>\r\n\r\n" +
                "< ! > " + System.Environment.NewLine
                + "<style=cSub>\r\n\r\n" +
                "< ! > ";

            string outro = "..and so she left.";
            string outroFail = "..and so she vanished.";

            // These token keys must match the ones set on the body in CreatePrefab and on the
            // survivor def below.
            LanguageAPI.Add("AKALI_NAME", "Akali");
            LanguageAPI.Add("AKALI_DESCRIPTION", desc);
            LanguageAPI.Add("AKALI_SUBTITLE", "The Rogue Assassin");
            LanguageAPI.Add("AKALI_OUTRO", outro);
            LanguageAPI.Add("AKALI_FAIL", outroFail);

            // No unlockable is attached. The cached name reuses the name token.
            SurvivorDef survivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
            survivorDef.cachedName = "AKALI_NAME";
            survivorDef.unlockableDef = null;
            survivorDef.descriptionToken = "AKALI_DESCRIPTION";
            survivorDef.primaryColor = characterColor;
            survivorDef.bodyPrefab = characterPrefab;
            // The lobby display model is built by Utils.NewDisplayModel from the new ModelBase,
            // found through the ModelLocator set up in CreatePrefab.
            survivorDef.displayPrefab = Utils.NewDisplayModel(characterPrefab.GetComponent<ModelLocator>().modelBaseTransform.gameObject, "AkaliDisplay");
            survivorDef.outroFlavorToken = "AKALI_OUTRO";
            survivorDef.desiredSortPosition = 0.2f;
            survivorDef.mainEndingEscapeFailureFlavorToken = "AKALI_FAIL";

            ContentAddition.AddSurvivorDef(survivorDef);

            // SkillSetup edits the same prefab object already handed to the survivor def, so the
            // skills it adds become part of that registered body.
            SkillSetup();

            // The AI master is a networked clone of the Commando monster master. Its bodyPrefab is
            // set after AddMaster; because the registered master is this same object, the
            // assignment still applies to it.
            GameObject masterPrefab = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterMasters/CommandoMonsterMaster"), "AkaliMaster", true);
            ContentAddition.AddMaster(masterPrefab);
            CharacterMaster master = masterPrefab.GetComponent<CharacterMaster>();
            master.bodyPrefab = characterPrefab;
        }

        // register states 
        private void RegisterStates()
        {
            // Each custom state type, whether used by a skill def or as a main state, is added to
            // content. The out value, which reports whether the type was added, is discarded.
            ContentAddition.AddEntityState(typeof(Primary), out _);
            ContentAddition.AddEntityState(typeof(Secondary), out _);
            ContentAddition.AddEntityState(typeof(Utility), out _);
            ContentAddition.AddEntityState(typeof(UtilityBlink), out _);

            ContentAddition.AddEntityState(typeof(Special), out _);
            ContentAddition.AddEntityState(typeof(SpecialDash), out _);
            ContentAddition.AddEntityState(typeof(SpecialSecondCast), out _);

            ContentAddition.AddEntityState(typeof(CharacterMain), out _);
        }

        private void SkillSetup()
        {
            // The clone still carries the Commando's GenericSkill components. DestroyImmediate
            // removes them now instead of at the end of the frame, so the slots added by the setup
            // methods below are the only ones on the prefab.
            foreach (GenericSkill obj in characterPrefab.GetComponentsInChildren<GenericSkill>())
            {
                DestroyImmediate(obj);
            }

            // Each setup method fetches the SkillLocator itself and fills exactly one slot.
            PassiveSetup();

            PrimarySetup();

            SecondarySetup();

            UtilitySetup();

            SpecialSetup();
        }

        private void PassiveSetup()
        {
            // The passive only sets the SkillLocator's passive entry: its name, description and
            // icon. No skill def or state is attached to it.
            SkillLocator skillLocator = characterPrefab.GetComponent<SkillLocator>();
            LanguageAPI.Add("AKALI_PASSIVE_NAME", "Assassin's Mark");
            LanguageAPI.Add("AKALI_PASSIVE_DESCRIPTION", "When Akali damages an enemy with an ability, she creates a ring around them for 4 seconds, refreshing on subsequent damaging abilities against champions. Her damaging abilities are empowered and she gains <style=cIsDamage>25% movement speed and 5 armor</style> stacking up to two times while moving away from the center of the ring. Only one ring may be active at a time.");

            skillLocator.passiveSkill.enabled = true;
            skillLocator.passiveSkill.skillNameToken = "AKALI_PASSIVE_NAME";
            skillLocator.passiveSkill.skillDescriptionToken = "AKALI_PASSIVE_DESCRIPTION";
            skillLocator.passiveSkill.icon = Assets.MainAssetBundle.LoadAsset<Sprite>("passive");
        }

        private void PrimarySetup()
        {
            SkillLocator skillLocator = characterPrefab.GetComponent<SkillLocator>();
            SkillFamily skillFamily;

            // AKALI_M1_2_DESCRIPTION is registered alongside the other tokens but is not assigned
            // to the skill def in this method.
            LanguageAPI.Add("AKALI_M1", "Five Point Strike");
            LanguageAPI.Add("AKALI_M1_DESCRIPTION", "Akali unleashes kunais in a cone in the target direction, dealing <style=cIsDamage>100% damage each</style>.");

            LanguageAPI.Add("AKALI_M1_2_DESCRIPTION", "Akali unleashes <style=cIsDamage>empowered</style> kunais in a cone in the target direction, dealing <style=cIsDamage>150% damage each</style>.");

            // Runs Primary on the Weapon state machine. No stock is required or consumed and there
            // is no recharge interval, so the skill can start whenever that machine accepts it.
            // With mustKeyPress false, holding the button keeps triggering it. Using it cancels
            // sprinting.
            primary = ScriptableObject.CreateInstance<SkillDef>();
            primary.activationState = new SerializableEntityStateType(typeof(Primary));
            primary.activationStateMachineName = "Weapon";
            primary.baseMaxStock = 0;
            primary.baseRechargeInterval = 0f;
            primary.beginSkillCooldownOnSkillEnd = true;
            primary.canceledFromSprinting = false;
            primary.fullRestockOnAssign = true;
            primary.interruptPriority = InterruptPriority.Any;
            primary.isCombatSkill = true;
            primary.mustKeyPress = false;
            primary.cancelSprintingOnActivation = true;
            primary.rechargeStock = 0;
            primary.requiredStock = 0;
            primary.stockToConsume = 0;
            primary.icon = Assets.MainAssetBundle.LoadAsset<Sprite>("primary");
            primary.skillDescriptionToken = "AKALI_M1_DESCRIPTION";
            primary.skillName = "AKALI_M1";
            primary.skillNameToken = "AKALI_M1";

            // The skill def is added to content before it is placed in a family.
            ContentAddition.AddSkillDef(primary);
            
            // Each slot uses the same family pattern. A family with one empty variant is written
            // into the new GenericSkill's _skillFamily field by reflection and read back through
            // the skillFamily property. Variant 0 is then filled with the skill def and a viewable
            // node keyed by its name token.
            skillLocator.primary = characterPrefab.AddComponent<GenericSkill>();
            skillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            skillFamily.variants = new SkillFamily.Variant[1];
            skillLocator.primary.SetFieldValue("_skillFamily", skillFamily);
            SkillFamily newSkillFamily = skillLocator.primary.skillFamily;
            newSkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = primary,
                viewableNode = new ViewablesCatalog.Node(primary.skillNameToken, false, null)
            };
            // The family is added to content only after its variant has been filled.
            ContentAddition.AddSkillFamily(newSkillFamily);
        }

        private void SecondarySetup()
        {
            SkillLocator skillLocator = characterPrefab.GetComponent<SkillLocator>();
            SkillFamily skillFamily;

            LanguageAPI.Add("AKALI_M2", "Shuriken Flip");
            LanguageAPI.Add("AKALI_M2_DESCRIPTION", "Akali flips backward and throws several shuriken in the target direction that deal <style=cIsDamage>150% damage each</style>.");

            LanguageAPI.Add("AKALI_M2_2_DESCRIPTION", "Akali flips backward and throws several <style=cIsDamage>empowered</style> shuriken in the target direction that deal <style=cIsDamage>225% damage each</style>.");

            // Runs Secondary on the Body state machine. It holds one charge that recharges one
            // stock every 4 seconds. Because beginSkillCooldownOnSkillEnd is set, that countdown
            // starts only when the state ends. Using it does not cancel sprinting.
            secondary = ScriptableObject.CreateInstance<SkillDef>();
            secondary.activationState = new SerializableEntityStateType(typeof(Secondary));
            secondary.activationStateMachineName = "Body";
            secondary.baseMaxStock = 1;
            secondary.baseRechargeInterval = 4f;
            secondary.beginSkillCooldownOnSkillEnd = true;
            secondary.canceledFromSprinting = false;
            secondary.fullRestockOnAssign = false;
            secondary.interruptPriority = InterruptPriority.Any;
            secondary.isCombatSkill = true;
            secondary.mustKeyPress = false;
            secondary.cancelSprintingOnActivation = false;
            secondary.rechargeStock = 1;
            secondary.requiredStock = 1;
            secondary.stockToConsume = 1;
            secondary.icon = Assets.MainAssetBundle.LoadAsset<Sprite>("secondary");
            secondary.skillDescriptionToken = "AKALI_M2_DESCRIPTION";
            secondary.skillName = "AKALI_M2";
            secondary.skillNameToken = "AKALI_M2";

            ContentAddition.AddSkillDef(secondary);
            
            skillLocator.secondary = characterPrefab.AddComponent<GenericSkill>();
            skillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            skillFamily.variants = new SkillFamily.Variant[1];
            // This slot uses the same family pattern as the primary slot.
            skillLocator.secondary.SetFieldValue("_skillFamily", skillFamily);

            SkillFamily newSkillFamily = skillLocator.secondary.skillFamily;
            newSkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = secondary,
                viewableNode = new ViewablesCatalog.Node(secondary.skillNameToken, false, null)
            };
            ContentAddition.AddSkillFamily(newSkillFamily);
        }

        private void UtilitySetup()
        {
            SkillLocator skillLocator = characterPrefab.GetComponent<SkillLocator>();
            SkillFamily skillFamily;

            LanguageAPI.Add("AKALI_UTIL", "Twilight Shroud");
            LanguageAPI.Add("AKALI_UTIL_DESCRIPTION", "Akali blinks to the target location, creating a circular shroud lasting for <style=cIsUtility>3s</style>.");

            // Runs Utility on the PoppyBomb machine added in CreatePrefab, separate from the Body
            // and Weapon machines. It is not a combat skill. Because mustKeyPress is true, each
            // use needs a fresh press. It holds one charge with a 5-second recharge.
            SkillDef utility = ScriptableObject.CreateInstance<SkillDef>();
            utility.activationState = new SerializableEntityStateType(typeof(Utility));
            utility.activationStateMachineName = "PoppyBomb";
            utility.baseMaxStock = 1;
            utility.baseRechargeInterval = 5f;
            utility.beginSkillCooldownOnSkillEnd = true;
            utility.canceledFromSprinting = false;
            utility.fullRestockOnAssign = false;
            utility.interruptPriority = InterruptPriority.Any;
            utility.isCombatSkill = false;
            utility.mustKeyPress = true;
            utility.cancelSprintingOnActivation = false;
            utility.rechargeStock = 1;
            utility.requiredStock = 1;
            utility.stockToConsume = 1;
            utility.icon = Assets.MainAssetBundle.LoadAsset<Sprite>("utility");
            utility.skillDescriptionToken = "AKALI_UTIL_DESCRIPTION";
            utility.skillName = "AKALI_UTIL";
            utility.skillNameToken = "AKALI_UTIL";
            
            ContentAddition.AddSkillDef(utility);
            
            skillLocator.utility = characterPrefab.AddComponent<GenericSkill>();
            skillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            skillFamily.variants = new SkillFamily.Variant[1];
            // This slot uses the same family pattern as the primary slot.
            skillLocator.utility.SetFieldValue("_skillFamily", skillFamily);

            SkillFamily newSkillFamily = skillLocator.utility.skillFamily;
            newSkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = utility,
                viewableNode = new ViewablesCatalog.Node(utility.skillNameToken, false, null)
            };
            ContentAddition.AddSkillFamily(newSkillFamily);
        }

        private void SpecialSetup()
        {
            SkillLocator skillLocator = characterPrefab.GetComponent<SkillLocator>();
            SkillFamily skillFamily;

            LanguageAPI.Add("AKALI_SPEC", "Perfect Execution");
            LanguageAPI.Add("AKALI_SPEC_DESCRIPTION", "Akali dashes to the target enemy, dealing <style=cIsDamage>900% damage</style>. She can dash again, but this time in the target direction dealing the same amount to all enemies she passes through. Enemies hit with health lower than <style=cIsDamage>8%</style> are instantly <style=cIsHealth>executed</style>.");

            LanguageAPI.Add("AKALI_SPEC_2_DESCRIPTION", "Akali executes a powerful dash to the target direction, dealing <style=cIsDamage>1350% damage</style>. She can dash again, but this time in the target direction dealing the same amount to all enemies she passes through. Enemies hit with health lower than <style=cIsDamage>15%</style> are instantly <style=cIsHealth>executed</style>.");

            // special is declared as a SkillDef but created as an AkaliSkillDef, so whatever that
            // subtype overrides applies to this slot. It runs Special on the Body machine, needs a
            // fresh press, and holds one charge with a 12-second recharge.
            special = ScriptableObject.CreateInstance<AkaliSkillDef>();
            special.activationState = new SerializableEntityStateType(typeof(Special));
            special.activationStateMachineName = "Body";
            special.baseMaxStock = 1;
            special.baseRechargeInterval = 12f;
            special.beginSkillCooldownOnSkillEnd = true;
            special.canceledFromSprinting = false;
            special.fullRestockOnAssign = false;
            special.interruptPriority = InterruptPriority.Any;
            special.isCombatSkill = true;
            special.mustKeyPress = true;
            special.cancelSprintingOnActivation = false;
            special.rechargeStock = 1;
            special.requiredStock = 1;
            special.stockToConsume = 1;
            special.icon = Assets.MainAssetBundle.LoadAsset<Sprite>("special");
            special.skillDescriptionToken = "AKALI_SPEC_DESCRIPTION";
            special.skillName = "AKALI_SPEC";
            special.skillNameToken = "AKALI_SPEC";
            
            ContentAddition.AddSkillDef(special);
            
            skillLocator.special = characterPrefab.AddComponent<GenericSkill>();
            skillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            skillFamily.variants = new SkillFamily.Variant[1];
            // This slot uses the same family pattern as the primary slot.
            skillLocator.special.SetFieldValue("_skillFamily", skillFamily);
            SkillFamily newSkillFamily = skillLocator.special.skillFamily;
            newSkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = special,
                viewableNode = new ViewablesCatalog.Node(special.skillNameToken, false, null)
            };
            ContentAddition.AddSkillFamily(newSkillFamily);

            // specialCast runs SpecialSecondCast on the Body machine and needs no stock. It uses
            // the special2 icon and the second description, and it shares the AKALI_SPEC name
            // token with special. This method stores it only in the static field.
            specialCast = ScriptableObject.CreateInstance<SkillDef>();
            specialCast.activationState = new SerializableEntityStateType(typeof(SpecialSecondCast));
            specialCast.activationStateMachineName = "Body";
            specialCast.baseMaxStock = 1;
            specialCast.baseRechargeInterval = 0f;
            specialCast.beginSkillCooldownOnSkillEnd = true;
            specialCast.canceledFromSprinting = false;
            specialCast.fullRestockOnAssign = false;
            specialCast.interruptPriority = InterruptPriority.Any;
            specialCast.isCombatSkill = true;
            specialCast.mustKeyPress = true;
            specialCast.cancelSprintingOnActivation = false;
            specialCast.rechargeStock = 0;
            specialCast.requiredStock = 0;
            specialCast.stockToConsume = 0;
            specialCast.icon = Assets.MainAssetBundle.LoadAsset<Sprite>("special2");
            specialCast.skillDescriptionToken = "AKALI_SPEC_2_DESCRIPTION";
            specialCast.skillName = "AKALI_SPEC";
            specialCast.skillNameToken = "AKALI_SPEC";
        }
    }
}

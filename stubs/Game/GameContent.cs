// Stand-in for the game's content at its resource paths and addressable addresses, built in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using EntityStates;
using KinematicCharacterController;
using RoR2.Projectile;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

namespace RoR2
{
    public static class LegacyResourcesAPI
    {
        /// <summary>
        /// Only the paths listed in GameContent resolve, each built once and then cached, and any
        /// other path gives null, where the game loads any of its assets from its path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return GameContent.Find(path) as T;
        }
    }

    internal static class GameContent
    {
        private const string HGStandard = "RoR2/Base/Shaders/HGStandard.shader";
        private const string CommandoBody = "Prefabs/CharacterBodies/CommandoBody";

        private static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>
        {
            { CommandoBody, BuildCommandoBody },
            { "Prefabs/CharacterMasters/CommandoMonsterMaster", BuildMonsterMaster },
            { "Prefabs/GenericFootstepDust", () => NewPrefab("GenericFootstepDust") },
            { "RoR2/Base/Common/VFX/OmniImpactVFX.prefab", () => NewPrefab("OmniImpactVFX") },
            { "RoR2/Base/Common/VFX/OmniImpactVFXLarge.prefab", () => NewPrefab("OmniImpactVFXLarge") },
            { "RoR2/Base/Common/VFX/CritsparkHeavy.prefab", () => NewPrefab("CritsparkHeavy") },
            { "RoR2/Base/Huntress/HuntressArrowRainIndicator.prefab", BuildArrowRainIndicator },
            { "RoR2/Base/Huntress/HuntressTrackingIndicator.prefab", BuildTrackingIndicator },
            { "RoR2/Base/Bandit2/Bandit2ShivProjectile.prefab", BuildShivProjectile },
            { "RoR2/Base/Common/ccpStandard.asset", () => Named(ScriptableObject.CreateInstance<CharacterCameraParams>(), "ccpStandard") },
            { "RoR2/Base/Shaders/HGWavyCloth.shader", () => Named(new Shader(), "HGWavyCloth") },
            { HGStandard, () => Named(new Shader(), "HGStandard") },
            { "RoR2/Base/Captain/matCaptainSupplyDropAreaIndicatorOuter.mat", () => NewMaterial("matCaptainSupplyDropAreaIndicatorOuter") },
            { "RoR2/Base/Captain/matCaptainAirstrikeAltAreaIndicatorInner.mat", () => NewMaterial("matCaptainAirstrikeAltAreaIndicatorInner") },
            { "RoR2/Base/Croco/matCrocoSlashDistortion.mat", () => NewMaterial("matCrocoSlashDistortion") },
        };

        private static readonly Dictionary<string, Object> built = new Dictionary<string, Object>();

        internal static Object Find(string key)
        {
            if (key == null)
            {
                return null;
            }
            if (built.TryGetValue(key, out Object found))
            {
                return found;
            }
            if (!builders.TryGetValue(key, out Func<Object> build))
            {
                return null;
            }
            found = build();
            built[key] = found;
            return found;
        }

        private static T Named<T>(T asset, string name) where T : Object
        {
            asset.name = name;
            return asset;
        }

        private static Material NewMaterial(string name)
        {
            return Named(new Material((Shader)Find(HGStandard)), name);
        }

        // A prefab root: out of the scene, so nothing built under it gets lifecycle calls.
        private static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        private static GameObject NewChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static void SetPrivateField(object target, string fieldName, object value)
        {
            target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static GameObject BuildCommandoBody()
        {
            GameObject root = NewPrefab("CommandoBody");
            // ModelBase sits at the feet (the body is 2 units tall around its origin); the hurtbox is
            // raised back to the body's centre.
            GameObject modelBase = NewChild(root, "ModelBase");
            modelBase.transform.localPosition = new Vector3(0f, -1f, 0f);
            GameObject model = NewChild(modelBase, "mdlCommando");
            GameObject mesh = NewChild(model, "CommandoMesh");
            GameObject hurtBoxObject = NewChild(model, "HurtBox");
            hurtBoxObject.transform.localPosition = new Vector3(0f, 1f, 0f);
            hurtBoxObject.layer = LayerIndex.entityPrecise.intVal;
            GameObject cameraPivot = NewChild(root, "CameraPivot");
            GameObject aimOrigin = NewChild(root, "AimOrigin");
            aimOrigin.transform.localPosition = new Vector3(0f, 0.5f, 0f);

            root.AddComponent<NetworkIdentity>().localPlayerAuthority = false;
            root.AddComponent<TeamComponent>();

            CharacterBody body = root.AddComponent<CharacterBody>();
            body.baseNameToken = "COMMANDO_BODY_NAME";
            body.baseMaxHealth = 110f;
            body.levelMaxHealth = 33f;
            body.baseRegen = 1f;
            body.levelRegen = 0.2f;
            body.baseMoveSpeed = 7f;
            body.baseAcceleration = 80f;
            body.baseJumpPower = 15f;
            body.baseDamage = 12f;
            body.levelDamage = 2.4f;
            body.baseAttackSpeed = 1f;
            body.baseCrit = 1f;
            body.baseArmor = 0f;
            body.baseJumpCount = 1;
            body.sprintingSpeedMultiplier = 1.45f;
            body.aimOriginTransform = aimOrigin.transform;
            body.hullClassification = HullClassification.Human;

            CharacterMotor motor = root.AddComponent<CharacterMotor>();
            CharacterDirection direction = root.AddComponent<CharacterDirection>();
            direction.targetTransform = modelBase.transform;
            motor.characterDirection = direction;
            root.AddComponent<InputBankTest>();

            CameraTargetParams cameraTargetParams = root.AddComponent<CameraTargetParams>();
            cameraTargetParams.cameraParams = (CharacterCameraParams)Find("RoR2/Base/Common/ccpStandard.asset");
            cameraTargetParams.cameraPivotTransform = cameraPivot.transform;

            ModelLocator modelLocator = root.AddComponent<ModelLocator>();
            modelLocator.modelTransform = model.transform;
            modelLocator.modelBaseTransform = modelBase.transform;

            HealthComponent health = root.AddComponent<HealthComponent>();

            SkillLocator skillLocator = root.AddComponent<SkillLocator>();
            skillLocator.primary = NewSkill(root, "CommandoPrimary");
            skillLocator.secondary = NewSkill(root, "CommandoSecondary");
            skillLocator.utility = NewSkill(root, "CommandoUtility");
            skillLocator.special = NewSkill(root, "CommandoSpecial");

            root.AddComponent<Interactor>();
            root.AddComponent<InteractionDriver>();
            root.AddComponent<SfxLocator>();
            Rigidbody rigidbody = root.AddComponent<Rigidbody>();
            KinematicCharacterMotor kinematicMotor = root.AddComponent<KinematicCharacterMotor>();
            kinematicMotor.CharacterController = motor;
            kinematicMotor.Rigidbody = rigidbody;

            // The Body machine must be the first EntityStateMachine: the plug-in fetches it with GetComponent.
            // Its initial state is left unset so that it starts in its main state, which the plug-in replaces.
            EntityStateMachine bodyMachine = root.AddComponent<EntityStateMachine>();
            bodyMachine.customName = "Body";
            bodyMachine.mainStateType = new SerializableEntityStateType(typeof(GenericCharacterMain));
            EntityStateMachine weaponMachine = root.AddComponent<EntityStateMachine>();
            weaponMachine.customName = "Weapon";
            weaponMachine.initialStateType = new SerializableEntityStateType(typeof(Idle));
            weaponMachine.mainStateType = new SerializableEntityStateType(typeof(Idle));
            root.AddComponent<NetworkStateMachine>().stateMachines = new[] { bodyMachine, weaponMachine };
            CharacterDeathBehavior death = root.AddComponent<CharacterDeathBehavior>();
            death.deathStateMachine = bodyMachine;
            death.deathState = new SerializableEntityStateType(typeof(EntityStates.Commando.DeathState));

            SkinnedMeshRenderer renderer = mesh.AddComponent<SkinnedMeshRenderer>();
            Material material = NewMaterial("matCommando");
            renderer.sharedMaterial = material;
            CharacterModel characterModel = model.AddComponent<CharacterModel>();
            characterModel.body = body;
            characterModel.baseRendererInfos = new[]
            {
                new CharacterModel.RendererInfo
                {
                    renderer = renderer,
                    defaultMaterial = material,
                    defaultShadowCastingMode = ShadowCastingMode.On
                }
            };
            SetPrivateField(characterModel, "mainSkinnedMeshRenderer", renderer);
            model.AddComponent<ChildLocator>();
            HurtBoxGroup hurtBoxGroup = model.AddComponent<HurtBoxGroup>();

            hurtBoxObject.AddComponent<CapsuleCollider>();
            HurtBox hurtBox = hurtBoxObject.AddComponent<HurtBox>();
            hurtBox.isBullseye = true;
            hurtBox.healthComponent = health;
            hurtBox.hurtBoxGroup = hurtBoxGroup;
            hurtBox.damageModifier = HurtBox.DamageModifier.Normal;
            hurtBoxGroup.hurtBoxes = new[] { hurtBox };
            hurtBoxGroup.mainHurtBox = hurtBox;
            hurtBoxGroup.bullseyeCount = 1;
            return root;
        }

        // A skill slot whose family holds one plain skill that idles on the Weapon machine.
        private static GenericSkill NewSkill(GameObject root, string skillName)
        {
            SkillDef def = Named(ScriptableObject.CreateInstance<SkillDef>(), skillName);
            def.skillName = skillName;
            def.skillNameToken = skillName.ToUpperInvariant() + "_NAME";
            def.activationState = new SerializableEntityStateType(typeof(Idle));
            def.activationStateMachineName = "Weapon";
            def.interruptPriority = InterruptPriority.Any;
            def.baseMaxStock = 1;
            def.baseRechargeInterval = 1f;
            def.rechargeStock = 1;
            def.requiredStock = 1;
            def.stockToConsume = 1;

            SkillFamily family = Named(ScriptableObject.CreateInstance<SkillFamily>(), skillName + "Family");
            family.variants = new[]
            {
                new SkillFamily.Variant
                {
                    skillDef = def,
                    viewableNode = new ViewablesCatalog.Node(def.skillNameToken, false, null)
                }
            };
            GenericSkill skill = root.AddComponent<GenericSkill>();
            SetPrivateField(skill, "_skillFamily", family);
            return skill;
        }

        private static GameObject BuildMonsterMaster()
        {
            GameObject root = NewPrefab("CommandoMonsterMaster");
            root.AddComponent<CharacterMaster>().bodyPrefab = (GameObject)Find(CommandoBody);
            return root;
        }

        private static GameObject BuildArrowRainIndicator()
        {
            GameObject root = NewPrefab("HuntressArrowRainIndicator");
            GameObject sphere = NewChild(root, "Sphere");
            GameObject ring = NewChild(root, "Ring");
            sphere.AddComponent<MeshRenderer>();
            ring.AddComponent<MeshRenderer>();
            return root;
        }

        private static GameObject BuildTrackingIndicator()
        {
            GameObject root = NewPrefab("HuntressTrackingIndicator");
            GameObject nib = NewChild(root, "Nib");
            GameObject coreDark = NewChild(root, "Core, Dark");
            GameObject corePip = NewChild(root, "Core Pip");
            NewChild(root, "Holder");
            nib.AddComponent<SpriteRenderer>();
            coreDark.AddComponent<SpriteRenderer>();
            corePip.AddComponent<SpriteRenderer>();
            return root;
        }

        private static GameObject BuildShivProjectile()
        {
            GameObject root = NewPrefab("Bandit2ShivProjectile");
            root.layer = LayerIndex.projectile.intVal;
            NewChild(root, "InFlight");
            GameObject swingTrail = NewChild(root, "SwingTrail");

            root.AddComponent<NetworkIdentity>();
            root.AddComponent<ProjectileController>();
            root.AddComponent<Rigidbody>();
            root.AddComponent<SphereCollider>().radius = 0.5f;
            ProjectileSimple simple = root.AddComponent<ProjectileSimple>();
            simple.lifetime = 1f;
            simple.desiredForwardSpeed = 160f;
            root.AddComponent<ProjectileDamage>();
            root.AddComponent<ProjectileSingleTargetImpact>();
            swingTrail.AddComponent<MeshRenderer>();
            return root;
        }
    }
}

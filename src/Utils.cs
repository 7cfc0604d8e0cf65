/*
 * Builds and registers game content for a character: projectiles and their visual ghosts, tracking
 * and area indicators, a menu display model, skin definitions, materials and hitboxes. Most
 * builders clone a base-game prefab or material loaded through Addressables, where
 * WaitForCompletion blocks until the asset is ready, then adjust the clone's components. The
 * projectile builders register their result with ContentAddition, and NewSmokeIndicator goes
 * through RegisterEffect, which does the same for effects. The ghost builders produce the prefabs
 * that the projectile builders take as ghostPrefab, so a ghost must exist before its projectile is
 * built. The class keeps no state, but the two Find methods scan every loaded object, so their
 * result depends on what is loaded when they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using RoR2;
using RoR2.Projectile;
using R2API;
using UnityEngine.AddressableAssets;
using LegacyResourcesAPI = RoR2.LegacyResourcesAPI;
using Rewired.ComponentControls.Effects;
namespace Akali
{
	internal class Utils
	{
		internal static void NewIndicatorSprite(GameObject target, string source)
		{
			// Spawns the bundle prefab named by source as a child of target, centred on it and
			// shrunk to a fifth of its size.
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Assets.MainAssetBundle.LoadAsset<GameObject>(source), target.transform);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one * 0.2f;
		}

		internal static GameObject NewSmokeIndicator(string iconName)
		{
			// The last argument false keeps PrefabAPI from registering this clone as a network
			// prefab; RegisterEffect below adds a NetworkIdentity if one is missing.
			GameObject gameObject = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Huntress/HuntressArrowRainIndicator.prefab").WaitForCompletion(), "AkaliSmokeIndicator", false);
			gameObject.transform.localScale = Vector3.one * 8;
			gameObject.AddComponent<SmokeBehaviour>();
			gameObject.GetComponentsInChildren<MeshRenderer>().FirstOrDefault(element => element.name == "Sphere").material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Captain/matCaptainSupplyDropAreaIndicatorOuter.mat").WaitForCompletion();
			// The icon's scale is relative to the 8x parent, so with 0.3 here its world size is 8
			// × 0.3 = 2.4.
			GameObject icon = UnityEngine.Object.Instantiate<GameObject>(Assets.MainAssetBundle.LoadAsset<GameObject>(iconName), gameObject.transform);
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = Vector3.one * 0.3f;
			// No sound, and the effect both follows and is placed at its referenced transform; it
			// is destroyed after 3 seconds unless the prefab already carried its own
			// DestroyOnTimer.
			Utils.RegisterEffect(gameObject, 3f, "", true, true);
			return gameObject;
		}

		internal static void NewAreaIndicatorMaterial(GameObject target, Color color)
		{
			Material material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Captain/matCaptainAirstrikeAltAreaIndicatorInner.mat").WaitForCompletion();
			// Tinting a copy leaves the shared base-game material unchanged for everything else
			// that uses it.
			Material tintedMaterial = UnityEngine.Object.Instantiate<Material>(material);
			tintedMaterial.SetColor("_TintColor", color);
			// Only the first child renderer named "Sphere" receives the tinted material.
			target.GetComponentsInChildren<MeshRenderer>().FirstOrDefault(element => element.name == "Sphere").material = tintedMaterial;
		}


		internal static GameObject NewShurikenProjectile(GameObject ghostPrefab, string name)
		{
			// Same base prefab as NewProjectile, but it keeps the in-flight visuals, swaps the
			// trail material and sets a collider radius.
			GameObject gameObject = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Bandit2/Bandit2ShivProjectile.prefab").WaitForCompletion(), name, true);
			Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
            // GetComponentsInChildren without true skips inactive children, so a disabled
            // "SwingTrail" would keep its original material.
            foreach (Transform t in transforms)
            {
				if (t.name == "SwingTrail")
                {
					t.GetComponent<Renderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Croco/matCrocoSlashDistortion.mat").WaitForCompletion();
				}
            }
			// With gravity off, the projectile flies straight; its 0.22-second lifetime then caps
			// the range at 0.22 × its speed.
			gameObject.GetComponent<ProjectileController>().allowPrediction = false;
			gameObject.GetComponent<Rigidbody>().useGravity = false;
			gameObject.GetComponent<SphereCollider>().radius = 0.5f;
			gameObject.GetComponent<ProjectileSimple>().lifetime = 0.22f;
			gameObject.GetComponent<ProjectileDamage>().damageType = DamageType.Generic;
			gameObject.GetComponent<ProjectileController>().ghostPrefab = ghostPrefab;
			// Tags every hit from this projectile with the modded damage type Prefabs.kunai, on
			// top of the plain Generic damage type set above.
			gameObject.AddComponent<R2API.DamageAPI.ModdedDamageTypeHolderComponent>().Add(Prefabs.kunai);
			ContentAddition.AddProjectile(gameObject);
			return gameObject;
		}

		internal static GameObject NewProjectile(GameObject ghostPrefab, string name)
		{
			GameObject gameObject = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Bandit2/Bandit2ShivProjectile.prefab").WaitForCompletion(), name, true);
			// Unlike the shuriken builder, this removes the "InFlight" child entirely;
			// Object.Destroy takes effect at the end of the frame.
			UnityEngine.Object.Destroy(gameObject.transform.Find("InFlight").gameObject);
			gameObject.GetComponent<ProjectileController>().allowPrediction = false;
			gameObject.GetComponent<Rigidbody>().useGravity = false;
			gameObject.GetComponent<ProjectileSimple>().lifetime = 0.22f;
			gameObject.GetComponent<ProjectileDamage>().damageType = DamageType.Generic;
			gameObject.GetComponent<ProjectileController>().ghostPrefab = ghostPrefab;
			gameObject.AddComponent<R2API.DamageAPI.ModdedDamageTypeHolderComponent>().Add(Prefabs.kunai);
			ContentAddition.AddProjectile(gameObject);
			return gameObject;
		}

		internal static GameObject NewIndicator(string iconName)
		{
			GameObject gameObject = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Huntress/HuntressTrackingIndicator.prefab").WaitForCompletion(), "AkaliIndicator", false);
			// Passing true includes inactive children, so hidden parts of the tracker are also
			// stripped or restyled.
			Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in componentsInChildren)
            {
				string name = t.name;
				SpriteRenderer spriteRenderer = t.GetComponent<SpriteRenderer>();
				if (name == "Nib" || name == "Core, Dark")
				{
					// Destroy is deferred, so the loop keeps walking the array collected above
					// even after an entry's object is marked for removal.
					UnityEngine.Object.Destroy(t.gameObject);
				}
				if (name == "Core Pip")
				{
					// The spinner goes on the "Core Pip" object itself; with Speed.Fast it turns
					// at fastRotationSpeed, 180, about Z, a quarter of the shuriken ghost's 720.
					RotateAroundAxis spinner = spriteRenderer.gameObject.AddComponent<RotateAroundAxis>();
					spinner.fastRotationSpeed = 180;
					spinner.rotateAroundAxis = RotateAroundAxis.RotationAxis.Z;
					spinner.speed = RotateAroundAxis.Speed.Fast;
					spriteRenderer.material = Assets.MainAssetBundle.LoadAsset<Material>("trackerMat");
					spriteRenderer.sprite = Assets.MainAssetBundle.LoadAsset<Sprite>(iconName);
					spriteRenderer.color = Color.white;
				}
			}

            return gameObject;
		}

		internal static GameObject NewShurikenProjectileGhost(string modelName)
		{
			GameObject original = Assets.MainAssetBundle.LoadAsset<GameObject>(modelName);
			GameObject gameObject = PrefabAPI.InstantiateClone(original, modelName + "ShurikenGhost", false);
			// ProjectileGhostController is what lets this prefab serve as a projectile's
			// ghostPrefab.
			gameObject.AddComponent<ProjectileGhostController>();
			ObjectScaleCurve scaleCurve = gameObject.AddComponent<ObjectScaleCurve>();
			scaleCurve.useOverallCurveOnly = true;
			// The scale factor grows linearly from 0.5 to 1.4 over timeMax, so the ghost pops in
			// over the first 0.1 seconds; at 0.05 seconds it is at 0.95.
			scaleCurve.overallCurve = AnimationCurve.Linear(0f, 0.5f, 1f, 1.4f);
			scaleCurve.timeMax = 0.1f;
			// Only the first child is enlarged by 1.5 and spun, leaving the root free to follow
			// the projectile; the model must have at least one child.
			Transform transform = gameObject.transform.GetChild(0);
			transform.localScale *= 1.5f;
			RotateAroundAxis spinner = transform.gameObject.AddComponent<RotateAroundAxis>();
			spinner.fastRotationSpeed = 720;
			spinner.rotateAroundAxis = RotateAroundAxis.RotationAxis.Z;
			spinner.speed = RotateAroundAxis.Speed.Fast;
			return gameObject;
		}

		internal static GameObject NewProjectileGhost(string modelName)
		{
			GameObject original = Assets.MainAssetBundle.LoadAsset<GameObject>(modelName);
			// Same pop-in curve as the shuriken ghost, but with no enlarged or spinning child.
			GameObject gameObject = PrefabAPI.InstantiateClone(original, modelName + "KunaiGhost", false);
			gameObject.AddComponent<ProjectileGhostController>();
			ObjectScaleCurve scaleCurve = gameObject.AddComponent<ObjectScaleCurve>();
			scaleCurve.useOverallCurveOnly = true;
			scaleCurve.overallCurve = AnimationCurve.Linear(0f, 0.5f, 1f, 1.4f);
			scaleCurve.timeMax = 0.1f;
			return gameObject;
		}

		internal static GameObject NewDisplayModel(GameObject model, string name)
		{
			GameObject gameObject = PrefabAPI.InstantiateClone(model, name, false);
			// Disables CharacterModel on the display copy so it only shows the renderers as they
			// are.
			gameObject.GetComponentInChildren<CharacterModel>().enabled = false;
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				// Reading .material gives each renderer its own material instance, so the shader
				// swap and cleared keywords do not touch the source model's materials.
				renderers[i].material.shader = Addressables.LoadAssetAsync<Shader>("RoR2/Base/Shaders/HGStandard.shader").WaitForCompletion();
				renderers[i].material.shaderKeywords = null;
			}
			// Sets the object up as a Wwise emitter with default listeners, which the AkEvent
			// below needs in order to play.
			AkGameObj akGameObj = gameObject.AddComponent<AkGameObj>();
			akGameObj.m_listeners.useDefaultListeners = true;
			akGameObj.isEnvironmentAware = true;
			AkEvent akEvent = gameObject.AddComponent<AkEvent>();
			// The trigger id in this list decides when the event acts, and the action type set
			// next is Stop.
			akEvent.triggerList.Add(1281810935);
			akEvent.actionOnEventType = AkActionOnEventType.AkActionOnEventType_Stop;
			akEvent.curveInterpolation = AkCurveInterpolation.AkCurveInterpolation_Linear;
			WwiseEventReference wwiseEventReference = ScriptableObject.CreateInstance<WwiseEventReference>();
			wwiseEventReference.objectName = "Play_Akali_Intro";
			// The event reference is built at runtime from the name and Sounds.Play_Akali_Intro
			// rather than loaded as an asset.
			wwiseEventReference.id = Sounds.Play_Akali_Intro;
			akEvent.data.WwiseObjectReference = wwiseEventReference;
			return gameObject;
		}

		internal static Sprite CreateSprite(Texture2D tex)
		{
			// The pivot is centred and 128 pixels make one unit, so a 256 × 256 texture becomes a
			// 2 × 2 unit sprite.
			return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 128f);
		}

		internal static LoadoutAPI.SkinDefInfo CreateNewSkinDefInfo(List<GameObject> childList, GameObject rootObject, string skinName, string objectToEnable, CharacterModel.RendererInfo[] rendererInfos)
		{
			LoadoutAPI.SkinDefInfo skinDefInfo = default(LoadoutAPI.SkinDefInfo);
			skinDefInfo.BaseSkins = Array.Empty<SkinDef>();
			skinDefInfo.MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0];
			skinDefInfo.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
			List<SkinDef.GameObjectActivation> list = new List<SkinDef.GameObjectActivation>();
			foreach (GameObject gameObject in childList)
			{
				string name = gameObject.name;
				// For objectToEnable "Base", children named "Base" and "BaseWeapon" are switched
				// on and every other listed child is switched off.
				bool shouldActivate = name == objectToEnable || name == objectToEnable + "Weapon";
				SkinDef.GameObjectActivation gameObjectActivation = new SkinDef.GameObjectActivation
				{
					gameObject = gameObject,
					shouldActivate = shouldActivate
				};
				list.Add(gameObjectActivation);
			}
			skinDefInfo.GameObjectActivations = list.ToArray();
			// The skin icon is the bundle sprite with the same name as the enabled object.
			skinDefInfo.Icon = Assets.MainAssetBundle.LoadAsset<Sprite>(objectToEnable);
			skinDefInfo.MeshReplacements = new SkinDef.MeshReplacement[0];
			skinDefInfo.Name = skinName;
			skinDefInfo.NameToken = skinName;
			skinDefInfo.RendererInfos = rendererInfos;
			skinDefInfo.RootObject = rootObject;
			skinDefInfo.UnlockableDef = null;
			return skinDefInfo;
		}

		/// <summary>
		/// Adds a component of the original's runtime type, not just T, so a subclass is copied as
		/// itself.
		/// </summary>
		internal static T CopyComponent<T>(T original, GameObject destination) where T : Component
		{
			Type type = original.GetType();
			Component component = destination.AddComponent(type);
			// GetFields with no flags returns only public fields, so private fields and all
			// properties keep the new component's defaults.
			System.Reflection.FieldInfo[] fields = type.GetFields();
			foreach (System.Reflection.FieldInfo fieldInfo in fields)
			{
				fieldInfo.SetValue(component, fieldInfo.GetValue(original));
			}
			return component as T;
		}
		public static Sprite CreateSpriteFromTexture(Texture2D texture)
        {
            // Unity's bool conversion treats a destroyed texture like null, and either case
            // returns null.
            if (texture)
            {
				// No pixels-per-unit argument, so Unity's default of 100 applies, unlike
				// CreateSprite's 128.
				return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
            return null;
        }
		public static GameObject FindInActiveObjectByName(string name)
		{
			// FindObjectsOfTypeAll also returns inactive objects and loaded assets; the hideFlags
			// filter drops hidden or internal ones, and the first matching name wins.
			Transform[] array = Resources.FindObjectsOfTypeAll<Transform>();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].hideFlags == HideFlags.None)
				{
					GameObject gameObject = array[i].gameObject;
					if (gameObject.name == name)
					{
						return gameObject;
					}
				}
			}
			return null;
		}
		public static GameObject CreateHitbox(string name, Transform parent, Vector3 scale)
		{
			// The hitbox starts at the parent's origin with no rotation; scale alone sets its
			// size.
			GameObject gameObject = new GameObject(name);
			gameObject.transform.SetParent(parent);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = scale;
			HitBoxGroup hitBoxGroup = parent.gameObject.AddComponent<HitBoxGroup>();
			HitBox hitBox = gameObject.AddComponent<HitBox>();
			// The hitbox object goes on the projectile layer.
			gameObject.layer = LayerIndex.projectile.intVal;
			hitBoxGroup.hitBoxes = new HitBox[]
			{
				hitBox
			};
			// The group is named after the hitbox, so it can be looked up by that same name.
			hitBoxGroup.groupName = name;
			return gameObject;
		}

		internal static GameObject RegisterEffect(GameObject effect, float duration, string soundName = "", bool parentToReferencedTransform = true, bool positionAtReferencedTransform = true)
		{
			// Each component is added only if missing, so values on an existing component survive;
			// duration is applied only when this call creates the timer.
			EffectComponent effectComponent = effect.GetComponent<EffectComponent>();
			if (!effectComponent)
			{
				effectComponent = effect.AddComponent<EffectComponent>();
			}
			if (!effect.GetComponent<DestroyOnTimer>())
			{
				DestroyOnTimer destroyOnTimer = effect.AddComponent<DestroyOnTimer>();
				destroyOnTimer.duration = duration;
			}
			if (!effect.GetComponent<NetworkIdentity>())
			{
				effect.AddComponent<NetworkIdentity>();
			}
			if (!effect.GetComponent<VFXAttributes>())
			{
				VFXAttributes vfxattributes = effect.AddComponent<VFXAttributes>();
				vfxattributes.vfxPriority = VFXAttributes.VFXPriority.Always;
			}
			effectComponent.applyScale = false;
			// The index starts as Invalid here, and the effect is then handed to
			// ContentAddition.AddEffect.
			effectComponent.effectIndex = EffectIndex.Invalid;
			effectComponent.parentToReferencedTransform = parentToReferencedTransform;
			effectComponent.positionAtReferencedTransform = positionAtReferencedTransform;
			effectComponent.soundName = soundName;
			ContentAddition.AddEffect(effect);
			return effect;
		}
		public static Material InstantiateMaterial(Texture tex)
		{
			// Copies the first default material of Commando's model to get the game's character
			// shader, then resets it to a plain textured look: white tint, no emission, no normal
			// map.
			Material material = UnityEngine.Object.Instantiate<Material>(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            if (material)
            {
				material.SetColor("_Color", Color.white);
				material.SetTexture("_MainTex", tex);
				material.SetColor("_EmColor", Color.black);
				material.SetFloat("_EmPower", 0f);
				material.SetTexture("_EmTex", null);
				material.SetFloat("_NormalStrength", 1f);
				material.SetTexture("_NormalTex", null);
				return material;
			}
			return material;
		}

		public static Material InstantiateMaterial(Color color, Texture tex, Color emColor, float emPower, Texture emTex, float normStr, Texture normTex)
		{
			// Same base material as the overload above, but every colour, texture and strength
			// comes from the caller.
			Material material = UnityEngine.Object.Instantiate<Material>(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            if (material)
            {
				material.SetColor("_Color", color);
				material.SetTexture("_MainTex", tex);
				material.SetColor("_EmColor", emColor);
				material.SetFloat("_EmPower", emPower);
				material.SetTexture("_EmTex", emTex);
				material.SetFloat("_NormalStrength", normStr);
				material.SetTexture("_NormalTex", normTex);
				return material;
			}
			return material;
		}

		public static Material FindMaterial(string name)
        {
			// Works like FindInActiveObjectByName: loaded materials with no hideFlags are compared
			// by name and the first match is returned.
			Material[] materials = Resources.FindObjectsOfTypeAll<Material>();
			for (int i = 0; i < materials.Length; i++)
			{
				
				if (materials[i].hideFlags == HideFlags.None)
				{
					if (materials[i].name == name)
					{
						return materials[i];
						
					}
				}

			}
			return null;
        }
	}
}

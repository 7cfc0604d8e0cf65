// Stand-in for the game's effects: EffectManager, EffectComponent and DestroyOnTimer.
using UnityEngine;

namespace RoR2
{
    public enum EffectIndex
    {
        Invalid = -1
    }

    public static class EffectManager
    {
        // A null prefab shows nothing.
        public static void SimpleEffect(GameObject effectPrefab, Vector3 position, Quaternion rotation, bool transmit)
        {
            if (!effectPrefab)
            {
                return;
            }
            // transmit is ignored and the prefab is instantiated directly; the game's
            // EffectManager also sends the effect to clients when transmit is set.
            Object.Instantiate(effectPrefab, position, rotation);
            Debug.Log("effect " + effectPrefab.name + " at " + position);
        }

        // Shows the effect at the model's child named muzzleName, following it when the effect asks to.
        public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject obj, string muzzleName, bool transmit)
        {
            ModelLocator locator = obj ? obj.GetComponent<ModelLocator>() : null;
            ChildLocator childLocator = locator && locator.modelTransform ? locator.modelTransform.GetComponent<ChildLocator>() : null;
            Transform muzzle = childLocator ? childLocator.FindChild(muzzleName) : null;
            if (!effectPrefab || !muzzle)
            {
                return;
            }
            EffectComponent effectComponent = effectPrefab.GetComponent<EffectComponent>();
            if (effectComponent && effectComponent.parentToReferencedTransform)
            {
                GameObject instance = Object.Instantiate(effectPrefab, muzzle);
                instance.transform.position = muzzle.position;
            }
            else
            {
                Object.Instantiate(effectPrefab, muzzle.position, muzzle.rotation);
            }
            Debug.Log("effect " + effectPrefab.name + " at " + muzzle.position + " (" + muzzleName + " of " + obj.name + ")");
        }
    }

    public class EffectComponent : MonoBehaviour
    {
        public bool applyScale;
        public EffectIndex effectIndex = EffectIndex.Invalid;
        public bool parentToReferencedTransform;
        public bool positionAtReferencedTransform;
        public string soundName;

        private void Start()
        {
            if (!string.IsNullOrEmpty(soundName))
            {
                AkSoundEngine.PostEvent(soundName, gameObject);
            }
        }
    }

    public class DestroyOnTimer : MonoBehaviour
    {
        public float duration;

        private float age;

        private void FixedUpdate()
        {
            age += Time.fixedDeltaTime;
            if (age >= duration)
            {
                Destroy(gameObject);
            }
        }
    }
}

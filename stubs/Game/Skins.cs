// Stand-in for the game's skins (ModelSkinController, SkinDef) and the ChildLocator of a model.
using System;
using UnityEngine;

namespace RoR2
{
    public class SkinDef : ScriptableObject
    {
        [Serializable]
        public struct GameObjectActivation
        {
            public GameObject gameObject;
            public bool shouldActivate;
        }

        /// <summary>
        /// Empty here; the game's MeshReplacement holds a renderer and a mesh.
        /// </summary>
        [Serializable]
        public struct MeshReplacement
        {
        }

        [Serializable]
        public struct MinionSkinReplacement
        {
        }

        [Serializable]
        public struct ProjectileGhostReplacement
        {
        }

        public string nameToken;
        public GameObject rootObject;
        public GameObjectActivation[] gameObjectActivations;

        // The activations name objects of the prefab's model; each is found on this model instance
        // by its path below rootObject.
        public void Apply(GameObject modelObject)
        {
            // Only object activations are applied here; the game's SkinDef also applies base
            // skins, renderer infos and mesh replacements.
            foreach (GameObjectActivation activation in gameObjectActivations ?? new GameObjectActivation[0])
            {
                Transform target = FindOnInstance(activation.gameObject, modelObject.transform);
                if (target)
                {
                    target.gameObject.SetActive(activation.shouldActivate);
                }
            }
            Debug.Log("skin " + Language.GetString(nameToken) + " on " + modelObject.name);
        }

        private Transform FindOnInstance(GameObject original, Transform instanceRoot)
        {
            if (!original || !rootObject)
            {
                return null;
            }
            string path = null;
            for (Transform current = original.transform; current; current = current.parent)
            {
                if (current == rootObject.transform)
                {
                    return path == null ? instanceRoot : instanceRoot.Find(path);
                }
                path = path == null ? current.name : current.name + "/" + path;
            }
            return null;
        }
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins;

        // Applies the skin of the body that holds this model.
        private void Start()
        {
            CharacterBody body = null;
            for (Transform current = transform; current && !body; current = current.parent)
            {
                body = current.GetComponent<CharacterBody>();
            }
            uint skinIndex = body ? body.skinIndex : 0u;
            if (skins != null && skinIndex < skins.Length && skins[skinIndex])
            {
                skins[skinIndex].Apply(gameObject);
            }
        }
    }

    public class ChildLocator : MonoBehaviour
    {
        // The first descendant of that name, depth first, inactive ones included.
        public Transform FindChild(string childName)
        {
            // Searches the hierarchy here; the game's ChildLocator looks the name up in its
            // serialized name and transform pairs instead.
            return Find(transform, childName);
        }

        private static Transform Find(Transform parent, string childName)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                Transform found = child.name == childName ? child : Find(child, childName);
                if (found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

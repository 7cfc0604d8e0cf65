// Stand-in for Unity's Component, Behaviour, MonoBehaviour, ScriptableObject, SerializeField and HideFlags.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // Lifecycle state: Awake has run; OnEnable has run without a matching OnDisable; Start has run.
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal override string GetName()
        {
            return gameObject != null ? gameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (gameObject != null)
            {
                gameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>(false);
        }

        internal override void DestroyNow()
        {
            // Destroying a Transform is silently ignored here; Unity logs an error and leaves the
            // Transform in place.
            if (destroyed || this is Transform)
            {
                return;
            }
            Lifecycle.DisableComponent(this);
            if (awoken)
            {
                Lifecycle.Call(this, "OnDestroy");
            }
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    if (gameObject != null)
                    {
                        Lifecycle.Apply(this);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)CreateBlank(type);
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class SerializeField : Attribute
    {
    }

    public enum HideFlags
    {
        /// <summary>
        /// Only None exists here; Unity's HideFlags also has values such as DontSave and
        /// HideInHierarchy.
        /// </summary>
        None = 0
    }
}

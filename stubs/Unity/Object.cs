// Stand-in for Unity's Object: names, the null rule, Instantiate (deep copy with remapping) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public class Object
    {
        // Every Object ever made, in creation order; destroyed ones are dropped after each step.
        internal static readonly List<Object> registry = new List<Object>();
        static readonly List<Object> pendingDestroy = new List<Object>();

        private string objectName = "";
        internal bool destroyed;

        public Object()
        {
            registry.Add(this);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        public HideFlags hideFlags { get; set; }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // Unity's rule: a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Only the reference is compared here, so a destroyed object does not Equals null,
            // while in Unity Equals uses the same null rule as ==.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject || original is Component)
            {
                GameObject source = GameObjectOf(original);
                return Place(original, source, CopyHierarchy(source, out var map), null, source.transform.position, source.transform.rotation, map);
            }
            // A null original reaches this call and throws NullReferenceException here, whereas
            // Unity's Instantiate throws ArgumentException for a null Object.
            Object asset = original.CloneValues();
            asset.name = original.name + "(Clone)";
            return (T)asset;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = GameObjectOf(original);
            GameObject copy = CopyHierarchy(source, out var map);
            copy.transform.SetParentRaw(parent);
            return Place(original, source, copy, parent, Vector3.zero, Quaternion.identity, map);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = GameObjectOf(original);
            return Place(original, source, CopyHierarchy(source, out var map), null, position, rotation, map);
        }

        // A deep copy like Instantiate, but kept as a prefab: not in the scene, no lifecycle.
        internal static GameObject ClonePrefab(GameObject original)
        {
            GameObject copy = CopyHierarchy(original, out _);
            copy.isPrefab = true;
            return copy;
        }

        static GameObject GameObjectOf(Object original)
        {
            if (original is GameObject go)
            {
                return go;
            }
            if (original is Component c)
            {
                return c.gameObject;
            }
            throw new ArgumentException("Instantiate with a parent or a pose needs a GameObject or a Component, got " + (original == null ? "null" : original.GetType().Name));
        }

        static T Place<T>(T original, GameObject source, GameObject copy, Transform parent, Vector3 position, Quaternion rotation, Dictionary<Object, Object> map) where T : Object
        {
            // Like Unity, only the copy's root is renamed.
            copy.name = source.name + "(Clone)";
            if (parent == null)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Lifecycle.Refresh(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        // Copies names, layers, active flags, local poses and components; references into the copied
        // hierarchy are pointed at their copies.
        static GameObject CopyHierarchy(GameObject original, out Dictionary<Object, Object> map)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            map = new Dictionary<Object, Object>();
            var pairs = new List<Component>();
            GameObject copy = CopyNode(original, map, pairs);
            foreach (Component source in pairs)
            {
                CopyFields(source, map[source], source.GetType(), map, 0);
            }
            return copy;
        }

        static GameObject CopyNode(GameObject original, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var copy = new GameObject(original.name);
            copy.layer = original.layer;
            copy.hideFlags = original.hideFlags;
            copy.SetActiveRaw(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var n = (Component)CreateBlank(c.GetType());
                n.hideFlags = c.hideFlags;
                copy.AttachRaw(n);
                map[c] = n;
                pairs.Add(c);
            }
            foreach (Transform child in original.transform.children)
            {
                if (!child.gameObject.destroyed)
                {
                    CopyNode(child.gameObject, map, pairs).transform.SetParentRaw(copy.transform);
                }
            }
            return copy;
        }

        // Assets (materials, scriptable objects, ...) are copied by value; Material overrides this.
        internal virtual Object CloneValues()
        {
            Object copy = (Object)CreateBlank(GetType());
            CopyFields(this, copy, GetType(), new Dictionary<Object, Object>(), 0);
            copy.name = name;
            copy.hideFlags = hideFlags;
            return copy;
        }

        // A new instance with its field initialisers run (falls back to an uninitialised one when the
        // type has no parameterless constructor).
        internal static object CreateBlank(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                object o = FormatterServices.GetUninitializedObject(type);
                if (o is Object uo)
                {
                    uo.objectName = "";
                    registry.Add(uo);
                }
                return o;
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map, depth + 1));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object uo)
            {
                return map.TryGetValue(uo, out Object mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            // Unity stops serialising at a depth of about ten, which also ends reference cycles.
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 10)
            {
                return value;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)value)
                {
                    copy.Add(CopyValue(e, map, depth + 1));
                }
                return copy;
            }
            if (t.IsValueType)
            {
                // A fresh box holds a bitwise copy; only its serialized fields are then copied by the rule.
                object box = RuntimeHelpers.GetObjectValue(value);
                CopyFields(box, box, t, map, depth);
                return box;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly)
            {
                object copy = CreateBlank(t);
                CopyFields(value, copy, t, map, depth);
                return copy;
            }
            // Any other value, such as a Dictionary or an instance of a class without
            // [Serializable], is shared by reference with the original. Unity does not serialize
            // such fields, so its copy keeps the values its new instance starts with.
            return value;
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || pendingDestroy.Contains(obj))
            {
                return;
            }
            pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                pendingDestroy.Remove(obj);
                obj.DestroyNow();
            }
        }

        // Runs at the end of Time.Step(); destroys queued by OnDestroy handlers are done in the same pass.
        internal static void ProcessPendingDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    if (!IsNull(o))
                    {
                        o.DestroyNow();
                    }
                }
            }
            registry.RemoveAll(o => o.destroyed);
            Collider.all.RemoveAll(c => c.destroyed);
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Object o in registry.ToArray())
            {
                // Only Components are matched, so FindObjectsOfType<GameObject>() returns an empty
                // array here, while Unity also finds loaded GameObjects.
                if (o is T t && o is Component c && Lifecycle.InScene(c))
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}

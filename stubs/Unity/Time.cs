// Stand-in for Unity's Time, its player loop (Awake/OnEnable/Start/FixedUpdate/Update/OnDisable/OnDestroy) and Debug log.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>
        /// Always the fixed step here, so Update sees the same 0.02 s as FixedUpdate. In Unity,
        /// deltaTime inside Update is the length of the last frame and equals fixedDeltaTime only
        /// inside FixedUpdate.
        /// </summary>
        public static float deltaTime
        {
            get { return fixedDeltaTime; }
        }

        // One fixed step for everything alive; components created during it join at the next step.
        public static void Step()
        {
            // Destroys asked for between steps belong to the frame that ended, so they go first.
            Object.ProcessPendingDestroys();
            var step = new List<Component>();
            foreach (Object o in Object.registry)
            {
                if (o is Component c && c.awoken)
                {
                    step.Add(c);
                }
            }
            foreach (Component c in step)
            {
                if (!c.started && Lifecycle.Runs(c))
                {
                    c.started = true;
                    Lifecycle.Call(c, "Start");
                }
            }
            // Each step runs FixedUpdate exactly once before Update and never calls LateUpdate.
            // Unity may run FixedUpdate zero or several times in a frame, and calls LateUpdate
            // after Update.
            foreach (Component c in step)
            {
                if (c.started && Lifecycle.Runs(c))
                {
                    Lifecycle.Call(c, "FixedUpdate");
                }
            }
            foreach (Component c in step)
            {
                if (c.started && Lifecycle.Runs(c))
                {
                    Lifecycle.Call(c, "Update");
                }
            }
            Object.ProcessPendingDestroys();
            time += fixedDeltaTime;
        }
    }

    internal static class Lifecycle
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // In the scene: not destroyed, active in hierarchy, and not part of a prefab.
        internal static bool InScene(Component c)
        {
            GameObject go = c.gameObject;
            return !c.destroyed && go != null && !go.destroyed && go.activeInHierarchy && !go.transform.root.gameObject.isPrefab;
        }

        internal static bool Runs(Component c)
        {
            return InScene(c) && (!(c is Behaviour b) || b.enabled);
        }

        // Brings one component's Awake/OnEnable/OnDisable state in line with where it now is.
        internal static void Apply(Component c)
        {
            if (!c.awoken && InScene(c))
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            bool enable = c is Behaviour && c.awoken && Runs(c);
            if (enable != c.enabledCalled)
            {
                c.enabledCalled = enable;
                Call(c, enable ? "OnEnable" : "OnDisable");
            }
        }

        // Parents before children, components in order.
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Apply(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void DisableComponent(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void Disable(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                DisableComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Disable(child.gameObject);
            }
        }

        internal static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken)
                {
                    Call(c, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                CallOnDestroy(child.gameObject);
            }
        }

        // Found by name without parameters on the runtime class or its bases, any access; the most
        // derived declaration wins (it can call base.X() itself).
        static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            if (!byName.TryGetValue(name, out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                byName[name] = found;
            }
            return found;
        }

        // Like Unity, an exception is logged and the loop goes on.
        internal static void Call(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Console.Error.WriteLine(name + " of " + c.GetType().Name + " on " + c.name + " threw " + inner);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}

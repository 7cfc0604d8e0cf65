// Stand-in for Unity's UNET (UnityEngine.Networking) as one host process: server and local client alike.
using System;
using System.Reflection;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        public static bool active { get; set; }
    }

    public class NetworkIdentity : Component
    {
        [SerializeField]
        private bool m_LocalPlayerAuthority;

        public bool localPlayerAuthority
        {
            get { return m_LocalPlayerAuthority; }
            set { m_LocalPlayerAuthority = value; }
        }

        // Given by the host to the player's own body; not carried by Instantiate.
        public bool hasAuthority { get; set; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer
        {
            get { return NetworkServer.active; }
        }

        // The server is this same process and object, so the command runs here when there is one.
        protected void SendCommandInternal(string cmdName, params object[] args)
        {
            if (!NetworkServer.active)
            {
                Debug.Log("Command " + cmdName + " on " + name + " not sent: there is no server");
                return;
            }
            Invoke(cmdName, args);
        }

        // Every client's copy of this object is this same object in the host.
        protected void SendRPCInternal(string rpcName, params object[] args)
        {
            if (!NetworkServer.active)
            {
                Debug.LogError("ClientRpc " + rpcName + " called on " + name + " without an active server");
                return;
            }
            Invoke(rpcName, args);
        }

        void Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length == args.Length)
                    {
                        try
                        {
                            m.Invoke(this, args);
                        }
                        catch (TargetInvocationException e) when (e.InnerException != null)
                        {
                            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        }
                        return;
                    }
                }
            }
            throw new MissingMethodException(GetType().Name, methodName);
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute
    {
    }
}

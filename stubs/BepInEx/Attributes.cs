// Stand-in for BepInEx's plug-in attributes, BepInPlugin and BepInDependency.
using System;

namespace BepInEx
{
    // The loader reads these from the plug-in class; the stand-in host adds the plug-in itself.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency
        }

        public BepInDependency(string dependencyGuid, DependencyFlags flags)
        {
        }
    }
}

// Stand-in for R2API.Utils: the network compatibility attribute and the reflection helper.
using System;
using System.Reflection;

namespace R2API.Utils
{
    public enum CompatibilityLevel
    {
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        EveryoneNeedSameModVersion
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class NetworkCompatibilityAttribute : Attribute
    {
        // Only one game runs here, so there is no other side to compare mods with.
        public NetworkCompatibilityAttribute(CompatibilityLevel compatibilityLevel, VersionStrictness versionStrictness)
        {
        }
    }

    public static class Reflection
    {
        // Sets an instance field of any access, declared on the object's class or any base class.
        public static void SetFieldValue<T>(this object instance, string fieldName, T value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = instance.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(fieldName, flags);
                if (field != null)
                {
                    field.SetValue(instance, value);
                    return;
                }
            }
            throw new MissingFieldException(instance.GetType().FullName, fieldName);
        }
    }
}

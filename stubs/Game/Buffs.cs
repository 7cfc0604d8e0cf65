// Stand-in for the game's BuffDef and the built-in buffs the plug-in uses (RoR2Content.Buffs).
using UnityEngine;

namespace RoR2
{
    public class BuffDef : ScriptableObject
    {
        public bool isHidden;
        public Color buffColor;
        public Sprite iconSprite;
        public bool canStack;
        public bool isDebuff;
    }

    public static class RoR2Content
    {
        public static class Buffs
        {
            /// <summary>
            /// Made here by name; in the game these fields are filled from its content pack.
            /// </summary>
            public static BuffDef Cloak = Make("Cloak", false);
            public static BuffDef CloakSpeed = Make("CloakSpeed", false);
            public static BuffDef Slow60 = Make("Slow60", true);
            public static BuffDef HiddenInvincibility = Make("HiddenInvincibility", false);

            private static BuffDef Make(string name, bool isDebuff)
            {
                BuffDef buffDef = ScriptableObject.CreateInstance<BuffDef>();
                buffDef.name = name;
                buffDef.isDebuff = isDebuff;
                return buffDef;
            }
        }
    }
}

// Stand-in for the MonoMod hook events On.RoR2.HealthComponent.TakeDamage.
using System.Collections.Generic;

namespace On.RoR2
{
    public static class HealthComponent
    {
        public delegate void orig_TakeDamage(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);

        public delegate void hook_TakeDamage(orig_TakeDamage orig, global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);

        private static readonly List<hook_TakeDamage> takeDamageHooks = new List<hook_TakeDamage>();

        public static event hook_TakeDamage TakeDamage
        {
            add
            {
                takeDamageHooks.Add(value);
            }
            remove
            {
                // Like a delegate's -=, the latest matching subscription goes.
                int index = takeDamageHooks.LastIndexOf(value);
                if (index >= 0)
                {
                    takeDamageHooks.RemoveAt(index);
                }
            }
        }

        // Called by RoR2.HealthComponent.TakeDamage. The last hook subscribed runs first; each
        // one's orig reaches the hook subscribed before it, and the first one's reaches original.
        internal static void InvokeTakeDamage(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo, orig_TakeDamage original)
        {
            orig_TakeDamage next = original;
            foreach (hook_TakeDamage hook in takeDamageHooks.ToArray())
            {
                hook_TakeDamage current = hook;
                orig_TakeDamage inner = next;
                next = (s, d) => current(inner, s, d);
            }
            next(self, damageInfo);
        }
    }
}

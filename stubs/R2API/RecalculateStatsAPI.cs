// Stand-in for R2API's RecalculateStatsAPI (stat bonuses added by mods).
using RoR2;

namespace R2API
{
    public static class RecalculateStatsAPI
    {
        public class StatHookEventArgs
        {
            public float moveSpeedMultAdd;
            public float armorAdd;
        }

        public delegate void StatHookEventHandler(CharacterBody sender, StatHookEventArgs args);

        public static event StatHookEventHandler GetStatCoefficients;

        // Called by CharacterBody.RecalculateStats: every handler adds its share to fresh args.
        internal static StatHookEventArgs GetStatHookArgs(CharacterBody body)
        {
            StatHookEventArgs args = new StatHookEventArgs();
            GetStatCoefficients?.Invoke(body, args);
            return args;
        }
    }
}

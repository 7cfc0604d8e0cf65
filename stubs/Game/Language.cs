// Stand-in for the game's Language: the text of each token.
using System.Collections.Generic;

namespace RoR2
{
    public static class Language
    {
        // Filled by R2API's LanguageAPI.
        internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string token)
        {
            string text;
            return token != null && strings.TryGetValue(token, out text) ? text : token;
        }
    }
}

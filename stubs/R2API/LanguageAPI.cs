// Stand-in for R2API's LanguageAPI.
namespace R2API
{
    public static class LanguageAPI
    {
        // A later text for the same token replaces the earlier one.
        public static void Add(string token, string text)
        {
            RoR2.Language.strings[token] = text;
        }
    }
}

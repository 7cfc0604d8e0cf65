/*
 * Loads the character's embedded resources: the asset bundle, skipped if MainAssetBundle is
 * already set, and the sound bank, whose bytes are handed to R2API's SoundAPI.
 */
using R2API;
using System.Reflection;
using UnityEngine;

namespace Akali
{
    class Assets
    {
        public static AssetBundle MainAssetBundle;

        public static void PopulateAssets()
        {
            if (MainAssetBundle == null)
            {
                using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Akali.akaliassets"))
                {
                    MainAssetBundle = AssetBundle.LoadFromStream(assetStream);
                }
            }

            // Unlike the bundle, the sound bank has no guard and is read and added on each call.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Akali.Akali.bnk"))
            {
                var bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                SoundAPI.SoundBanks.Add(bytes);
            }
        }
    }
}

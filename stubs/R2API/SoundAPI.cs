// Stand-in for R2API's SoundAPI (sound banks handed to Wwise).
using UnityEngine;

namespace R2API
{
    public static class SoundAPI
    {
        public static class SoundBanks
        {
            public static void Add(byte[] bank)
            {
                Debug.Log("sound bank added (" + bank.Length + " bytes)");
            }
        }
    }
}

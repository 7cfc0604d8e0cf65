// Stand-in for R2API's SoundAPI (sound banks handed to Wwise).
using System.Collections.Generic;
using UnityEngine;

namespace R2API
{
    public static class SoundAPI
    {
        public static class SoundBanks
        {
            // Every bank added, in order; the stand-in sound engine does not read them.
            public static readonly List<byte[]> Added = new List<byte[]>();

            public static void Add(byte[] bank)
            {
                Added.Add(bank);
                Debug.Log("sound bank added (" + bank.Length + " bytes)");
            }
        }
    }
}

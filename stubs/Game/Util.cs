// Stand-in for the game's Util helpers, plus the stand-ins' log formatting.
using System;
using System.Globalization;
using UnityEngine;

namespace RoR2
{
    public static class Util
    {
        // Seeded so that a run can be repeated.
        private static readonly System.Random random = new System.Random(0);

        public static Quaternion QuaternionSafeLookRotation(Vector3 forward)
        {
            return QuaternionSafeLookRotation(forward, Vector3.up);
        }

        public static Quaternion QuaternionSafeLookRotation(Vector3 forward, Vector3 upwards)
        {
            return forward.sqrMagnitude > 1e-6f ? Quaternion.LookRotation(forward, upwards) : Quaternion.identity;
        }

        public static Vector2 Vector3XZToVector2XY(Vector3 vector)
        {
            return new Vector2(vector.x, vector.z);
        }

        // True with the given chance in percent.
        public static bool CheckRoll(float percentChance)
        {
            return random.NextDouble() * 100.0 < percentChance;
        }

        internal static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        internal static string NameOf(GameObject gameObject)
        {
            return gameObject ? gameObject.name : "nothing";
        }
    }
}

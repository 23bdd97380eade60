// Replacement for the EnergySuite package's EnergySuiteManager and TimeValue: lives kept in
// PlayerPrefs, at most 5; no timed refill.
using System;
using UnityEngine;

namespace EnergySuite
{
    public enum TimeValue { Life }

    public static class EnergySuiteManager
    {
        static string Key(TimeValue type) => "EnergySuite." + type;

        public static int GetMaxAmount(TimeValue type) => 5;

        public static int GetAmount(TimeValue type) => PlayerPrefs.GetInt(Key(type));

        /// <summary>Adds up to the maximum, never above it.</summary>
        public static void Add(TimeValue type, int amount) =>
            PlayerPrefs.SetInt(Key(type), Math.Min(GetMaxAmount(type), GetAmount(type) + amount));

        /// <summary>Takes the amount only when that much is left.</summary>
        public static bool Use(TimeValue type, int amount)
        {
            if (GetAmount(type) < amount)
                return false;
            PlayerPrefs.SetInt(Key(type), GetAmount(type) - amount);
            return true;
        }
    }
}

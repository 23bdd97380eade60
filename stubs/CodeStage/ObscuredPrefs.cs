// Replacement for the anti-cheat package's CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs:
// values kept in PlayerPrefs under an encoded key with an encoded value, so a key written through
// one store is not read through the other.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        const string Mask = "runner-prefs";

        static string Encode(string plain) => Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(plain)));

        static string Decode(string stored) => Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored)));

        static byte[] Xor(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] ^= (byte)Mask[i % Mask.Length];
            return bytes;
        }

        static string Read(string key, char type)
        {
            string stored = PlayerPrefs.GetString(Encode(key), null);
            string plain = stored == null ? null : Decode(stored);
            return plain != null && plain[0] == type ? plain.Substring(1) : null;
        }

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Read(key, 'i'), out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => PlayerPrefs.SetString(Encode(key), Encode("i" + value));

        public static string GetString(string key, string defaultValue = "") => Read(key, 's') ?? defaultValue;

        public static void SetString(string key, string value) => PlayerPrefs.SetString(Encode(key), Encode("s" + value));
    }
}

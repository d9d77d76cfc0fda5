using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers shared by the whole game: logs, the game's font, money and time formats, conversions.
/// </summary>
public static class Utility
{
    /// <summary>
    /// The game's font (a blank placeholder: the font asset is not in the project).
    /// </summary>
    public static Font font = new Font("Game");

    public static void ChangeFontInObject(GameObject obj)
    {
        foreach (Text text in obj.GetComponentsInChildren<Text>(true))
        {
            text.font = font;
        }
    }

    public static void ShowDebugLog(object message)
    {
        Debug.Log(message);
    }

    public static void ShowErrorLog(object message)
    {
        Debug.LogError(message);
    }

    /// <summary>
    /// The list sorted by the named property, numerically when both values are numbers.
    /// </summary>
    public static List<T> CreateSortList<T>(List<T> list, string property, bool ascending)
    {
        PropertyInfo info = typeof(T).GetProperty(property);
        List<T> sorted = new List<T>(list);
        sorted.Sort((a, b) =>
        {
            string x = System.Convert.ToString(info.GetValue(a, null)), y = System.Convert.ToString(info.GetValue(b, null));
            double dx, dy;
            int result = double.TryParse(x, NumberStyles.Any, CultureInfo.InvariantCulture, out dx)
                && double.TryParse(y, NumberStyles.Any, CultureInfo.InvariantCulture, out dy)
                ? dx.CompareTo(dy) : string.CompareOrdinal(x, y);
            return ascending ? result : -result;
        });
        return sorted;
    }

    public static class Convert
    {
        private static readonly NumberFormatInfo money = new NumberFormatInfo() { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };

        /// <summary>
        /// Money with a dot between thousands: 1234567 gives "1.234.567".
        /// </summary>
        public static string Chip(long value)
        {
            return value.ToString("#,0", money);
        }

        public static string Chip(double value)
        {
            return Chip((long)Math.Round(value));
        }

        /// <summary>
        /// A number in text is formatted as a number; other text is returned as it is.
        /// </summary>
        public static string Chip(string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? Chip(number) : value;
        }

        /// <summary>
        /// Short money: 1500 gives "1,5K", 2000000 "2M"; below 1000 as Chip.
        /// </summary>
        public static string ChipToK(double value)
        {
            double size = Math.Abs(value);
            if (size >= 1000000) return (value / 1000000).ToString("0.##", money) + "M";
            if (size >= 1000) return (value / 1000).ToString("0.##", money) + "K";
            return Chip(value);
        }

        /// <summary>
        /// Reads the API's "yyyy-MM-dd HH:mm:ss", or else a date in the given culture's format.
        /// </summary>
        public static DateTime StringToTime(string value, string culture)
        {
            DateTime time;
            if (DateTime.TryParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                return time;
            return DateTime.Parse(value, new CultureInfo(culture));
        }

        public static string TimeToStringShort(DateTime time)
        {
            return time.ToString("HH:mm dd/MM", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The SHA-256 of the UTF-8 text, in lower-case hex.
        /// </summary>
        public static string SHA256(string text)
        {
            byte[] hash = System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
            return System.Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>
        /// Text kept on the device (the saved log-in's password): AES with a key made from the
        /// device's id, the random IV before the cipher text, in base 64.
        /// </summary>
        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = DeviceKey();
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] data = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(data, 0);
                cipher.CopyTo(data, aes.IV.Length);
                return System.Convert.ToBase64String(data);
            }
        }

        /// <summary>
        /// The text that Encrypt gave on this device; empty for anything else (an empty value, or
        /// a password that an older version kept in plain text).
        /// </summary>
        public static string Decrypt(string value)
        {
            try
            {
                byte[] data = System.Convert.FromBase64String(value);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = DeviceKey();
                    return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
                }
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
            {
                return string.Empty;
            }
        }

        private static byte[] DeviceKey()
        {
            return System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
        }

        /// <summary>
        /// Each value is put with the SFSObject type of its own type; values of other types are
        /// left out.
        /// </summary>
        public static SFSObject ToSFSObject(Dictionary<string, object> data)
        {
            SFSObject obj = SFSObject.NewInstance();
            foreach (KeyValuePair<string, object> item in data)
            {
                string key = item.Key;
                switch (item.Value)
                {
                    case bool v: obj.PutBool(key, v); break;
                    case byte v: obj.PutByte(key, v); break;
                    case short v: obj.PutShort(key, v); break;
                    case int v: obj.PutInt(key, v); break;
                    case long v: obj.PutLong(key, v); break;
                    case float v: obj.PutFloat(key, v); break;
                    case double v: obj.PutDouble(key, v); break;
                    case string v: obj.PutUtfString(key, v); break;
                    case bool[] v: obj.PutBoolArray(key, v); break;
                    case byte[] v: obj.PutByteArray(key, new ByteArray(v)); break;
                    case short[] v: obj.PutShortArray(key, v); break;
                    case int[] v: obj.PutIntArray(key, v); break;
                    case long[] v: obj.PutLongArray(key, v); break;
                    case float[] v: obj.PutFloatArray(key, v); break;
                    case double[] v: obj.PutDoubleArray(key, v); break;
                    case string[] v: obj.PutUtfStringArray(key, v); break;
                    case ISFSObject v: obj.PutSFSObject(key, v); break;
                    case ISFSArray v: obj.PutSFSArray(key, v); break;
                    default: ShowDebugLog("Key :" + key + " missing"); break;
                }
            }
            return obj;
        }
    }

    public static class Input
    {
        public static bool IsEmail(string text)
        {
            return text != null && Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Helpers shared by the whole game: logs, money and time formats, conversions.
/// </summary>
public static class Utility
{
    /// <summary>
    /// Where the game has a font of its own, puts it on the object's texts. None is built here,
    /// so the texts keep theirs.
    /// </summary>
    public static void ChangeFrontInObject(GameObject obj)
    {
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
        /// Each text value is put as a UTF string (the realtime login's access token); values of
        /// other types are left out.
        /// </summary>
        public static SFSObject ToSFSObject(Dictionary<string, object> data)
        {
            SFSObject obj = SFSObject.NewInstance();
            foreach (KeyValuePair<string, object> item in data)
            {
                if (item.Value is string)
                    obj.PutUtfString(item.Key, (string)item.Value);
                else
                    ShowDebugLog("Key :" + item.Key + " missing");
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

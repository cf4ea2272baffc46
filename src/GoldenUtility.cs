using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared static helpers: hashing, version, coin and time formats, Unix time, names, colours.
/// </summary>
public static class GoldenUtility
{
    static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    // MD5 of the UTF-8 text, lowercase hex (command key and password hash).
    public static string getHashStr(string str)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    // Application.version as a float: the first dot is kept, later dots are dropped ("1.2.3" -> 1.23).
    public static float getAppVersion()
    {
        string[] parts = Application.version.Split('.');
        string ver = parts[0];
        if (parts.Length > 1)
        {
            ver += "." + string.Join("", parts, 1, parts.Length - 1);
        }
        return float.Parse(ver, CultureInfo.InvariantCulture);
    }

    // A shuffled copy of the list (Fisher-Yates).
    public static List<T> listRandomize<T>(List<T> list)
    {
        List<T> result = new List<T>(list);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = result[i];
            result[i] = result[j];
            result[j] = tmp;
        }
        return result;
    }

    public static string getFaceBookPictureURL(string fbID)
    {
        return "https://graph.facebook.com/" + fbID + "/picture?type=large";
    }

    // Short coin text floored to one decimal: 999 -> "999", 1,250 -> "1.2K", 15,000,000 -> "15M", 2,000,000,000 -> "2B".
    public static string getTransformCoinKMB(long coin)
    {
        long abs = Math.Abs(coin);
        string sign = coin < 0 ? "-" : "";
        if (abs < 1000)
        {
            return coin.ToString();
        }
        double unit;
        string suffix;
        if (abs < 1000000)
        {
            unit = 1000d;
            suffix = "K";
        }
        else if (abs < 1000000000)
        {
            unit = 1000000d;
            suffix = "M";
        }
        else
        {
            unit = 1000000000d;
            suffix = "B";
        }
        double value = Math.Floor(abs / unit * 10d) / 10d;
        return sign + value.ToString("0.#", CultureInfo.InvariantCulture) + suffix;
    }

    public static string getVIPName(int vipLevel)
    {
        return Tables.instance.vipTable.getVipTitleForLanguage(vipLevel);
    }

    // Cuts a long name and adds "...". Wide (non-Latin) characters count as two; the profile
    // (isLong) allows 16 units, lists 10.
    public static string getPlayerNameLength(string name, bool isLong = true)
    {
        int maxLength = isLong ? 16 : 10;
        int length = 0;
        for (int i = 0; i < name.Length; i++)
        {
            length += name[i] > 0xFF ? 2 : 1;
            if (length > maxLength)
            {
                return name.Substring(0, i) + "...";
            }
        }
        return name;
    }

    public static DateTime ConvertToDateTime(double unixTime)
    {
        return UNIX_EPOCH.AddSeconds(unixTime);
    }

    public static double ConvertToUnixTimestamp(DateTime date)
    {
        if (date.Kind == DateTimeKind.Local)
        {
            date = date.ToUniversalTime();
        }
        return Math.Floor((date - UNIX_EPOCH).TotalSeconds);
    }

    // Unix time of today's 00:00 (UTC).
    public static double GetTodayTime()
    {
        return ConvertToUnixTimestamp(DateTime.UtcNow.Date);
    }

    // Seconds left as "HH:MM:SS" (hours may pass 24).
    public static string convertToNowTime(int time)
    {
        TimeSpan ts = TimeSpan.FromSeconds(Math.Max(time, 0));
        return string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
    }

    // Seconds left as "HH:MM".
    public static string convertToNowTimeNoSeconds(int time)
    {
        TimeSpan ts = TimeSpan.FromSeconds(Math.Max(time, 0));
        return string.Format("{0:00}:{1:00}", (int)ts.TotalHours, ts.Minutes);
    }

    // "#RRGGBB", "RRGGBB" or with alpha "RRGGBBAA".
    public static Color ColorParse(string hex)
    {
        hex = hex.Trim().TrimStart('#');
        float r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
        float g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
        float b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
        float a = hex.Length >= 8 ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
        return new Color(r, g, b, a);
    }
}

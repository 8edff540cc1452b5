/*
 * Static helpers shared across the game. They cover the design resolution and top inset, Unix
 * timestamps and a local day key, time and large-number formatting, a bounded normal random draw,
 * platform and aspect checks, Android permission requests and a UI hit test.
 */
using System;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;

public class GameTool
{
    //设计分辨率
    public static float width = 1080f;
    public static float height = 1920f;
    public static float viewScale;
    public static float top = 88f;//长屏顶部让出的高度

    /**时间戳（秒）*/
    public static int GetTimeStamp()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /**时间戳（毫秒）*/
    public static long GetMillTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /**今天的日期，如20210318，用于判断是否过了一天*/
    public static int GetTimeDate()
    {
        return GetTimeDate(GetTimeStamp());
    }

    public static int GetTimeDate(int timeStamp)
    {
        // The local time zone is used, so the key changes at local midnight; year*10000 +
        // month*100 + day also compares in calendar order as a plain integer.
        DateTime date = DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime;
        return date.Year * 10000 + date.Month * 100 + date.Day;
    }

    /**秒数显示为 时:分:秒，不足一小时显示 分:秒*/
    public static string showTimeStr(int second)
    {
        // Negative input shows as 00:00. For example 3725 gives h=1, m=2, s=5 and "01:02:05",
        // while 125 gives "02:05".
        second = Math.Max(second, 0);
        int h = second / 3600;
        int m = second % 3600 / 60;
        int s = second % 60;
        if (h > 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
        }
        return string.Format("{0:D2}:{1:D2}", m, s);
    }

    /**大数字显示为 万/亿*/
    public static string getBigStrCHN(long val)
    {
        // Truncates to two decimals of the unit instead of rounding: 123456 gives
        // floor(1234.56)/100 = 12.34万, and 150000000 gives 150/100 = 1.5亿, because "0.##" drops
        // trailing zeros.
        if (val < 10000)
        {
            return val.ToString();
        }
        if (val < 100000000)
        {
            return (Math.Floor(val / 100.0) / 100).ToString("0.##") + "万";
        }
        return (Math.Floor(val / 1000000.0) / 100).ToString("0.##") + "亿";
    }

    /**正态分布随机数，落在[min, max)之间*/
    public static double NextGaussian(double mean, double stdDev, double min, double max)
    {
        double x;
        do
        {
            // Uses the Box–Muller transform; u1 stays above zero so Log stays finite. A draw
            // outside [min, max) is redrawn, so a narrow range far from the mean needs many
            // rounds.
            double u1 = UnityEngine.Random.Range(0.000001f, 1f);
            double u2 = UnityEngine.Random.Range(0f, 1f);
            x = mean + stdDev * Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
        } while (x < min || x >= max);
        return x;
    }

    public static bool isAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool isIOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    /**是否长屏（高宽比大于2）*/
    public static bool isLongSceen()
    {
        // Integers are converted to float before dividing; for example 1080x2340 gives 2.17 and
        // counts as long, while 1080x1920 gives 1.78.
        return Screen.height * 1.0f / Screen.width > 2;
    }

    /**安卓动态申请权限*/
    public static void reqPermission(string[] permissions)
    {
        // Does nothing off Android; each permission that is not yet granted is requested in array
        // order.
        if (isAndroid())
        {
            for (int i = 0; i < permissions.Length; i++)
            {
                if (!Permission.HasUserAuthorizedPermission(permissions[i]))
                {
                    Permission.RequestUserPermission(permissions[i]);
                }
            }
        }
    }

    /**点击是否落在UI上*/
    public static bool IsPointerOverUIObject()
    {
        // Needs an EventSystem in the scene, because EventSystem.current is null without one.
        return EventSystem.current.IsPointerOverGameObject();
    }
}

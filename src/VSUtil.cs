using DORNEMEX.ResultsDisplay;
using UnityEngine;

/// <summary>
/// Shared helpers of the in-race views: finding the named parts of a view and formatting times and
/// places for display.
/// </summary>
public static class VSUtil
{
    static Transform find_child(Transform t, string name)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = t.GetChild(i);
            if (c.name == name)
            {
                return c;
            }
        }
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = find_child(t.GetChild(i), name);
            if (c != null)
            {
                return c;
            }
        }
        return null;
    }

    /// <summary>
    /// The T on the first object named name below go (a breadth-first match at each level), or
    /// null; FindChildComponent logs when it is missing.
    /// </summary>
    public static T FindOptionalChildComponent<T>(GameObject go, string name) where T : class
    {
        Transform c = go == null ? null : find_child(go.transform, name);
        return c == null ? null : c.GetComponent<T>();
    }

    public static T FindChildComponent<T>(GameObject go, string name) where T : class
    {
        T r = FindOptionalChildComponent<T>(go, name);
        if (r == null)
        {
            Debug.LogWarning("VSUtil: no " + typeof(T).Name + " named " + name + " under " + (go == null ? "null" : go.name));
        }
        return r;
    }

    /// <summary>
    /// Minutes, seconds and thousandths, e.g. 0:20.512. A time of zero or less shows as 0:00.000.
    /// </summary>
    public static string FormatLapTime(float t)
    {
        if (t < 0f)
        {
            t = 0f;
        }
        int ms = (int)System.Math.Round(t * 1000.0);
        return string.Format("{0}:{1:00}.{2:000}", ms / 60000, (ms / 1000) % 60, ms % 1000);
    }

    /// <summary>
    /// As FormatLapTime, with empty shown for a time of zero or less (no time set).
    /// </summary>
    public static string FormatLapTime(float t, string empty)
    {
        return t > 0f ? FormatLapTime(t) : empty;
    }

    /// <summary>
    /// The running time of the lap in progress, to tenths: 0:12.3.
    /// </summary>
    public static string FormatElapsedLapTime(float t)
    {
        if (t < 0f)
        {
            t = 0f;
        }
        int tenths = (int)(t * 10f);
        return string.Format("{0}:{1:00}.{2}", tenths / 600, (tenths / 10) % 60, tenths % 10);
    }

    /// <summary>
    /// A whole race: hours only when it reaches an hour, 1:02:03.456 or 2:03.456.
    /// </summary>
    public static string FormatRaceTime(float t)
    {
        if (t < 0f)
        {
            t = 0f;
        }
        int ms = (int)System.Math.Round(t * 1000.0);
        int hours = ms / 3600000;
        if (hours > 0)
        {
            return string.Format("{0}:{1:00}:{2:00}.{3:000}", hours, (ms / 60000) % 60, (ms / 1000) % 60, ms % 1000);
        }
        return FormatLapTime(t);
    }

    /// <summary>
    /// Time left in a session, counted in whole seconds upwards: 9:59.
    /// </summary>
    public static string FormatTimeLimit(float t)
    {
        int s = (int)System.Math.Ceiling(System.Math.Max(0f, t));
        return string.Format("{0}:{1:00}", s / 60, s % 60);
    }

    /// <summary>
    /// Seconds to tenths, e.g. 12.4; empty for zero or less.
    /// </summary>
    public static string FormatPitTime(float t, string empty)
    {
        return t > 0f ? t.ToString("0.0") : empty;
    }

    /// <summary>
    /// 1st, 2nd, 3rd, 4th ... 11th, 12th, 13th ... 21st.
    /// </summary>
    public static string FormatOrdinal(int n)
    {
        int tens = n % 100;
        string suffix = "th";
        if (tens < 11 || tens > 13)
        {
            switch (n % 10)
            {
                case 1: suffix = "st"; break;
                case 2: suffix = "nd"; break;
                case 3: suffix = "rd"; break;
            }
        }
        return n.ToString() + suffix;
    }

    /// <summary>
    /// The best placed player car in the results, or -1 when no player car is listed.
    /// </summary>
    public static int GetLeadmostPlayerCar(ContestResult[] results)
    {
        JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
        for (int i = 0; i < results.Length; ++i)
        {
            if (gm.IsPlayerCar(results[i].car))
            {
                return results[i].car;
            }
        }
        return -1;
    }
}

using System.Text;
using UnityEngine;

/// <summary>
/// String, parsing and layer helpers.
/// </summary>
public static class UtilTools
{
    public static string StringBuilder(params object[] args)
    {
        StringBuilder sb = new StringBuilder();
        foreach (object arg in args)
            sb.Append(arg);
        return sb.ToString();
    }

    public static long LongParse(string s)
    {
        long value;
        long.TryParse(s, out value);
        return value;
    }

    /// <summary>
    /// Seconds as HH：mm：ss (full-width colons, as the panels show them).
    /// </summary>
    public static string TimeFormatWithoutHour(int seconds)
    {
        if (seconds < 0)
            seconds = 0;
        return string.Format("{0:D2}：{1:D2}：{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
            SetLayer(child.gameObject, layer);
    }
}

using UnityEngine;

/// <summary>
/// Short number strings (k, m, b, t) and small component helpers.
/// </summary>
public static class MyExtension
{
    static readonly string[] units = { "", "k", "m", "b", "t" };

    public static string FormatNum(this decimal num, int digits = 2)
    {
        if (num < 1000)
            return decimal.Round(num, digits).ToString("0.##");
        int unit = 0;
        while (num >= 1000 && unit < units.Length - 1)
        {
            num /= 1000;
            unit++;
        }
        return num.ToString("f" + digits) + units[unit];
    }

    public static string FormatNum(this double num, int digits = 2)
    {
        return FormatNum((decimal)num, digits);
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    /// <summary>
    /// Puts the transform under parent at local zero, optionally with no local rotation and unit scale.
    /// </summary>
    public static void AttachTo(this Transform trans, Transform parent, bool resetRotationAndScale)
    {
        trans.SetParent(parent, false);
        trans.localPosition = Vector3.zero;
        if (resetRotationAndScale)
        {
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
    }
}

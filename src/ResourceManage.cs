/*
 * Holds resource folder prefixes and wraps Resources.Load in callback form. The callback runs
 * synchronously, and only when loading returns a non-null asset.
 */
using UnityEngine;

public class ResourceDefine
{
    public const string UIPath = "UIPrefab/";
    public const string Image = "Image/";
    public const string TablePath = "Tables/";
    public const string Spinners = "Spinners/";
    public const string CustomSpinner = "CustomSpinner/" ;
    public const string Sounds = "AudioClip/";
    public const string Ad = "AD/";

    public const string otherSounds = "其他音效/";
}

public class ResourceManager
{
    public static void LoadGameObject(string path, System.Action<GameObject> callback)
    {
        // The as cast turns a non-GameObject asset into null, so a missing path and a wrong asset
        // type both skip the callback without any error.
        GameObject obj = Resources.Load(path) as GameObject;
        if (obj != null)
        {
            callback.Invoke(obj);
        }
    }

    public static void LoadRes(string path, System.Action<object[]> callback)
    {
        object obj = Resources.Load(path);
        if (obj != null)
        {
            callback.Invoke(new object[] { obj });
        }
    }
}

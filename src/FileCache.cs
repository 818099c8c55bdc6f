using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Downloads a picture once through UnityWebRequestHelper and keeps the sprite by its url. A failed
/// download calls back with null and is not kept.
/// </summary>
public static class FileCache
{
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static void Get(string url, Action<Sprite> callback)
    {
        Sprite sprite;
        if (sprites.TryGetValue(url, out sprite))
        {
            callback(sprite);
            return;
        }
        UnityWebRequestHelper.Get(url, (UnityWebRequest request) =>
        {
            if (!string.IsNullOrEmpty(request.error))
            {
                callback(null);
                return;
            }
            Texture2D texture = new Texture2D(1, 1);
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = url;
            sprites[url] = sprite;
            callback(sprite);
        });
    }
}

/*
 * Static Get runs an HTTP GET as a coroutine on a singleton MonoBehaviour that is found or created
 * on first use. The callback receives the request even when it failed, after the error is logged,
 * and the request is disposed right after the callback returns.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public class UnityWebRequestHelper : MonoBehaviour
{
    private static UnityWebRequestHelper _ins;
    private static UnityWebRequestHelper ins
    {
        get
        {
            if (_ins == null)
            {
                // Searches every loaded GameObject by name, including inactive ones; objects with
                // no scene name, such as assets, are skipped.
                foreach (GameObject resource in Resources.FindObjectsOfTypeAll<GameObject>())
                {
                    if (resource.name == typeof(UnityWebRequestHelper).Name)
                    {
                        if (resource.scene.name == null) continue;
                        _ins = resource.GetComponent<UnityWebRequestHelper>();

                        break;
                    }
                }
            }

            if (_ins == null)
            {
                _ins = new GameObject(typeof(UnityWebRequestHelper).Name).AddComponent<UnityWebRequestHelper>();
                // Persists across scene loads only in play mode.
                if (Application.isPlaying)
                    DontDestroyOnLoad(_ins);
            }

            return _ins;
        }
    }

    private static IEnumerator _Get(string url, Action<UnityWebRequest> action)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        if (!string.IsNullOrEmpty(request.error))
        {
            Debug.LogError(request.error);
            
        }


        // The request is disposed right after this, so callbacks must read what they need before
        // returning.
        action?.Invoke(request);
        request.Dispose();
    }

    public static void Get(string url, Action<UnityWebRequest> action)
    {
        // A null or empty URL is ignored and the callback never runs.
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        ins.StartCoroutine(_Get(url, action));
    }
}

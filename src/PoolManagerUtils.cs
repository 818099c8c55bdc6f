/*
 * Keeps one stack of inactive objects per PoolKey. PopPrefab reuses a stacked object or
 * instantiates the Resources prefab named after the key, and PushPrefab deactivates an object and
 * stacks it again. Pop must come first for a key, since only Pop creates its stack.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of copies of a Resources prefab, one pool per key.
/// </summary>
public static class PoolManagerUtils
{
    public enum PoolKey
    {
        EnemyBullet
    }

    static readonly Dictionary<PoolKey, Stack<GameObject>> pools = new Dictionary<PoolKey, Stack<GameObject>>();

    public static GameObject PopPrefab(PoolKey key)
    {
        Stack<GameObject> pool;
        if (!pools.TryGetValue(key, out pool))
            pools[key] = pool = new Stack<GameObject>();
        while (pool.Count > 0)
        {
            GameObject go = pool.Pop();
            // Destroyed objects compare equal to null in Unity, so they are skipped and dropped.
            if (go != null)
            {
                go.SetActive(true);
                return go;
            }
        }
        return Object.Instantiate(Resources.Load<GameObject>(key.ToString()));
    }

    public static void PushPrefab(PoolKey key, GameObject go)
    {
        go.SetActive(false);
        pools[key].Push(go);
    }
}

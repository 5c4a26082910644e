// Stand-in for the PoolManager plug-in (global namespace): pools of prefab instances that are reused
// instead of instantiated again. Written from the calls in src/.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps released instances of each prefab and hands them out again.</summary>
public static class PoolManager
{
    private static readonly Dictionary<GameObject, List<GameObject>> free =
        new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
    private static readonly Dictionary<GameObject, GameObject> prefabOf =
        new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

    static PoolManager()
    {
        Engine.ResetHooks += Reset;
    }

    /// <summary>Forgets every pool.</summary>
    public static void Reset()
    {
        free.Clear();
        prefabOf.Clear();
    }

    /// <summary>Instantiates size inactive instances of prefab into its pool.</summary>
    public static void WarmPool(GameObject prefab, int size)
    {
        if (prefab == null)
        {
            return;
        }
        for (int i = 0; i < size; i++)
        {
            GameObject clone = Object.Instantiate(prefab);
            prefabOf[clone] = prefab;
            clone.SetActive(false);
            FreeList(prefab).Add(clone);
        }
    }

    /// <summary>An active instance of prefab: a released one when there is one, else a new one.</summary>
    public static GameObject SpawnObject(GameObject prefab)
    {
        return SpawnObject(prefab, prefab == null ? Vector3.zero : prefab.transform.position,
            prefab == null ? Quaternion.identity : prefab.transform.rotation);
    }

    public static GameObject SpawnObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (prefab == null)
        {
            return null;
        }
        List<GameObject> list = FreeList(prefab);
        list.RemoveAll(o => o == null);
        GameObject clone;
        if (list.Count > 0)
        {
            clone = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(true);
        }
        else
        {
            clone = Object.Instantiate(prefab, position, rotation);
            prefabOf[clone] = prefab;
            clone.SetActive(true);
        }
        return clone;
    }

    /// <summary>Deactivates clone and puts it back in its prefab's pool (if this pool made it).</summary>
    public static void ReleaseObject(GameObject clone)
    {
        if (clone == null)
        {
            return;
        }
        clone.SetActive(false);
        GameObject prefab;
        if (prefabOf.TryGetValue(clone, out prefab))
        {
            List<GameObject> list = FreeList(prefab);
            if (!list.Contains(clone))
            {
                list.Add(clone);
            }
        }
    }

    private static List<GameObject> FreeList(GameObject prefab)
    {
        List<GameObject> list;
        if (!free.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            free[prefab] = list;
        }
        return list;
    }
}

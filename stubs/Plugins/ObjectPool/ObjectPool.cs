// Stand-in for the community ObjectPool script: Spawn reuses a recycled copy of a prefab (or makes one) under a
// parent and activates it; Recycle deactivates a copy and keeps it, hidden under one pool object, for the next Spawn.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    private static readonly Dictionary<GameObject, List<GameObject>> recycled = new Dictionary<GameObject, List<GameObject>>();

    private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    private static GameObject holder;

    /// <summary>A copy of the prefab (a recycled one if any) under the parent at local position zero, active.</summary>
    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        GameObject obj = null;
        List<GameObject> list;
        if (recycled.TryGetValue(prefab, out list))
        {
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (obj == null)
        {
            obj = (GameObject)Object.Instantiate(prefab);
            prefabOf[obj] = prefab;
        }
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.SetActive(true);
        return obj;
    }

    /// <summary>Deactivates a spawned copy and keeps it for reuse; an object the pool did not make is destroyed.</summary>
    public static void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (obj == null || !prefabOf.TryGetValue(obj, out prefab))
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
            return;
        }
        if (holder == null)
        {
            holder = new GameObject("[ObjectPool]");
            Object.DontDestroyOnLoad(holder);
        }
        obj.SetActive(false);
        obj.transform.parent = holder.transform;
        List<GameObject> list;
        if (!recycled.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            recycled[prefab] = list;
        }
        if (!list.Contains(obj))
        {
            list.Add(obj);
        }
    }
}

/*
 * Keeps named pools of three kinds (IPoolable objects, GameObjects and Components), each a stack
 * on the singleton instance, plus one root Transform per name under the manager. A Get call pops a
 * parked item or builds a new one, and the matching Return call parks it again. A name must have
 * been used by a Get before it is returned to, because Return indexes its dictionary directly.
 * ClearPool destroys what is parked under a name and the name's root.
 */
using System;
using System.Collections.Generic;
using GalriTec.Common.Attributes;
using GalriTec.Common.Base;
using UnityEngine;

[AutoSingleton]
public class PoolManager : MonoSingleton<PoolManager>
{
    private Dictionary<string, Stack<IPoolable>> pools = new();
    private Dictionary<string, Stack<GameObject>> goPools = new();
    private Dictionary<string, Stack<Component>> compPools = new();

    private Dictionary<string, Transform> poolRoots = new();

    public static IPoolable GetFromPool(string poolName, Func<IPoolable> creator)
    {
        // Makes sure the name has a root for ClearPool to destroy; IPoolable objects themselves
        // are never parented to it.
        GetRootOfPool(poolName, true);

        if (!Instance.pools.ContainsKey(poolName))
        {
            Instance.pools.Add(poolName, new Stack<IPoolable>());
        }

        IPoolable obj;

        if (Instance.pools[poolName].Count > 0)
        {
            obj = Instance.pools[poolName].Pop();
        }
        else
        {
            obj = creator();
        }

        // Both reused and newly created objects come back marked as not recycled.
        obj.IsRecycled = false;
        return obj;
    }

    public static void ReturnToPool(string poolName, IPoolable obj)
    {
        // The flag is set before OnRecycled runs, so the callback already sees the object as
        // recycled.
        obj.IsRecycled = true;
        obj.OnRecycled();
        Instance.pools[poolName].Push(obj);
    }


    public static GameObject GetGoFromPool(string poolName, GameObject prefab)
    {
        Transform root = GetRootOfPool(poolName, true);

        if (!Instance.goPools.ContainsKey(poolName))
        {
            Instance.goPools.Add(poolName, new Stack<GameObject>());
        }

        GameObject obj;

        if (Instance.goPools[poolName].Count > 0)
        {
            obj = Instance.goPools[poolName].Pop();
        }
        else
        {
            // Only fresh instances need parenting; reused ones were reparented to the root when
            // they were returned.
            obj = Instantiate(prefab);
            obj.transform.SetParent(root);
        }

        // Reactivation is needed because ReturnGoToPool deactivates what it parks.
        obj.SetActive(true);

        return obj;
    }

    public static void ReturnGoToPool(string poolName, GameObject prefabInstance)
    {
        prefabInstance.transform.SetParent(GetRootOfPool(poolName));
        prefabInstance.SetActive(false);
        Instance.goPools[poolName].Push(prefabInstance);
    }

    public static Component GetCompFromPool(string poolName, Component compPrefab)
    {
        Transform root = GetRootOfPool(poolName, true);

        if (!Instance.compPools.ContainsKey(poolName))
        {
            Instance.compPools.Add(poolName, new Stack<Component>());
        }

        Component comp;

        if (Instance.compPools[poolName].Count > 0)
        {
            comp = Instance.compPools[poolName].Pop();
        }
        else
        {
            // The prefab's whole GameObject is cloned, and the component of the prefab's runtime
            // type is fetched from the clone.
            comp = Instantiate(compPrefab.gameObject).GetComponent(compPrefab.GetType());
            comp.transform.SetParent(root);
        }

        comp.gameObject.SetActive(true);

        return comp;
    }

    public static void ReturnCompToPool(string poolName, Component compPrefabInstance)
    {
        compPrefabInstance.transform.SetParent(GetRootOfPool(poolName));
        compPrefabInstance.gameObject.SetActive(false);
        Instance.compPools[poolName].Push(compPrefabInstance);
    }

    /// <summary>
    /// A root is created on any lookup of an unknown name, so ClearPool on a fresh name builds a
    /// root before destroying it.
    /// </summary>
    public static Transform GetRootOfPool(string poolName, bool autoCreate = false)
    {
        if (!Instance.poolRoots.ContainsKey(poolName))
        {
            GameObject poolRoot = new GameObject(poolName);
            poolRoot.transform.SetParent(Instance.transform);
            Instance.poolRoots.Add(poolName, poolRoot.transform);
        }

        return Instance.poolRoots[poolName];
    }

    public static void ClearPool(string poolName)
    {
        // Only parked objects are destroyed; ones handed out and not yet returned stay untouched.
        if (Instance.pools.TryGetValue(poolName, out var pool))
        {
            while (pool.Count > 0)
            {
                pool.Pop().DestroySelf();
            }
        }

        if (Instance.goPools.TryGetValue(poolName, out var goPool))
        {
            while (goPool.Count > 0)
            {
                Destroy(goPool.Pop());
            }
        }

        if (Instance.compPools.TryGetValue(poolName, out var compPool))
        {
            while (compPool.Count > 0)
            {
                Destroy(compPool.Pop().gameObject);
            }
        }

        // Objects still in use are moved out of the root first, so destroying the root takes none
        // of them with it.
        GetRootOfPool(poolName).DetachChildren();
        Destroy(GetRootOfPool(poolName).gameObject);
        // The name's stacks stay in their dictionaries, now empty, while the root entry goes, so a
        // later Get builds a new root and reuses the stacks.
        Instance.poolRoots.Remove(poolName);
    }
}

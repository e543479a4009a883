using System.Collections.Generic;
using lib.pool;
using UnityEngine;

/// <summary>
/// 对象池管理: one BaseGOPool per prefab (the view named poolName), its idle objects kept under this object.
/// </summary>
public class GOPoolManager : UnityDoDesSingle<GOPoolManager>
{
    Dictionary<string, BaseGOPool> pools = new Dictionary<string, BaseGOPool>();

    public GameObject GetGo(string poolName, Vector3 pos, float lifetime, Transform parent)
    {
        if (!pools.TryGetValue(poolName, out BaseGOPool pool))
        {
            pool = new BaseGOPool { prefab = Resources.Load<GameObject>(poolName) };
            pool.Init(poolName, transform);
            pools[poolName] = pool;
        }
        GameObject go = pool.Get(pos, lifetime, parent);
        go.transform.position = pos;
        return go;
    }
}

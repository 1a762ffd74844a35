using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools, each with a prefab, set up in the scene. Despawned objects are kept inactive and
/// handed out again before new ones are made.
/// </summary>
public class SmartPool : MonoBehaviour
{
    [Serializable]
    public class Pool
    {
        public string poolName;
        public GameObject prefab;
        public List<GameObject> items = new List<GameObject>();
    }

    [SerializeField] List<Pool> pools = new List<Pool>();
    static SmartPool instance;

    void Awake()
    {
        instance = this;
    }

    public static GameObject Spawn(string poolName)
    {
        Pool pool = instance.pools.Find(p => p.poolName == poolName);
        GameObject go = pool.items.Find(item => item != null && !item.activeSelf);
        if (go == null)
        {
            go = Instantiate(pool.prefab);
            pool.items.Add(go);
        }
        go.SetActive(true);
        return go;
    }

    public static void Despawn(GameObject go)
    {
        foreach (IPoolable poolable in go.GetComponents<IPoolable>())
            poolable.PrepareForPool();
        go.SetActive(false);
    }
}

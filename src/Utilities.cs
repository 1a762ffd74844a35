using UnityEngine;

public static class Utilities
{
    /// <summary>
    /// A pooled UI object placed under parent, keeping its local layout.
    /// </summary>
    public static GameObject CreateUIPrefabWithPool(string poolName, Transform parent)
    {
        GameObject go = SmartPool.Spawn(poolName);
        go.transform.SetParent(parent, false);
        return go;
    }
}

using UnityEngine;

/// <summary>
/// The one T in the scene, made on its own object on first use where there is none.
/// </summary>
public static class SingletonComponent<T> where T : Component
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = Object.FindObjectOfType<T>();
            if (instance == null)
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}

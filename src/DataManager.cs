using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Player data kept between runs: one JSON file per data type under Application.persistentDataPath.
/// </summary>
public class DataManager : MonoBehaviour
{
    Dictionary<Type, object> dataDict = new Dictionary<Type, object>();

    public T GetData<T>() where T : new()
    {
        if (!dataDict.TryGetValue(typeof(T), out object data))
        {
            string path = GetPath(typeof(T));
            data = File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
            dataDict[typeof(T)] = data;
        }
        return (T)data;
    }

    public void SaveData(object data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(data.GetType()), JsonConvert.SerializeObject(data));
    }

    string GetPath(Type type)
    {
        return Path.Combine(Application.persistentDataPath, type.Name + ".json");
    }
}

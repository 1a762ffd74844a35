using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Remote settings. There is no remote service: the settings are the defaults that ship with the
/// game in Resources/Json/FirebaseSettings.json.
/// </summary>
public class FirebaseManager : MonoBehaviour
{
    object settings;

    public T GetFirebaseSettings<T>()
    {
        if (!(settings is T))
            settings = JsonConvert.DeserializeObject<T>(Resources.Load<TextAsset>("Json/FirebaseSettings").text);
        return (T)settings;
    }
}

using UnityEngine;

public static class ValleliaUtilities
{
    /// <summary>
    /// The pop-up prefab at resourcePath, instantiated under the scene's Canvas.
    /// </summary>
    public static GameObject CreatePopUp(string resourcePath)
    {
        return Object.Instantiate(Resources.Load<GameObject>(resourcePath), Object.FindObjectOfType<Canvas>().transform);
    }
}

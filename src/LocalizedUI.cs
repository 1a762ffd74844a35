using UnityEngine;
using UnityEngine.UI;

public class LocalizedUI : MonoBehaviour
{
    [SerializeField] Text text;

    public void RefreshText(string message)
    {
        text.text = message;
    }
}

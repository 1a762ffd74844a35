using UnityEngine;

/// <summary>
/// Shown with time stopped until the first press, which hides it, restarts time and records that
/// the tutorial has been shown.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    void Update()
    {
        if (!Input.GetMouseButtonDown(0)) return;

        gameObject.SetActive(false);
        Time.timeScale = 1;
        CommonData commonData = SingletonComponent<DataManager>.Instance.GetData<CommonData>();
        commonData.isTutorialShowed = true;
        SingletonComponent<DataManager>.Instance.SaveData(commonData);
    }
}

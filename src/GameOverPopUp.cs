using UnityEngine;
using UnityEngine.UI;

public class GameOverPopUp : MonoBehaviour
{
    [SerializeField] Text scoreText;
    [SerializeField] GameObject newBestLabel;

    public void SetScore(int score, bool isMaxScore)
    {
        scoreText.text = score.ToString();
        newBestLabel.SetActive(isMaxScore);
    }
}

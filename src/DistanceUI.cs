using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How far right the leading ball has come since the run started; it is the score.
/// </summary>
public class DistanceUI : MonoBehaviour
{
    [SerializeField] Text distanceText;
    [SerializeField] BallGenerator ballGenerator;
    float startX = float.NaN;

    public float Distance { get; private set; }

    void Update()
    {
        BallController leader = ballGenerator.GetActiveBallController();
        if (leader == null) return;

        if (float.IsNaN(startX))
            startX = leader.transform.position.x;
        // A new leader starts behind the lost one, so the distance keeps its furthest value.
        Distance = Mathf.Max(Distance, leader.transform.position.x - startX);
        distanceText.text = ((int)Distance).ToString();
    }
}

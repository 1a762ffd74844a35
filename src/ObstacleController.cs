using UnityEngine;

/// <summary>
/// A wall whose height is length. Back in the pool it returns to defaultLength.
/// </summary>
public class ObstacleController : MonoBehaviour, IPoolable
{
    public float length = 1;
    public float defaultLength = 1;

    public void ResetInformation()
    {
        Vector3 scale = transform.localScale;
        scale.y = length;
        transform.localScale = scale;
    }

    public void PrepareForPool()
    {
        length = defaultLength;
    }
}

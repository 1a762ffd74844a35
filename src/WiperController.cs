using UnityEngine;

/// <summary>
/// Sits at the screen's left edge: what the camera has passed goes back to its pool. Balls are left
/// alone, and new balls appear here.
/// </summary>
public class WiperController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Ball"))
            SmartPool.Despawn(collision.gameObject);
    }
}

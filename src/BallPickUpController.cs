/*
 * A pickup that, when a Ball-tagged collider enters its trigger, asks BallGenerator for value more
 * balls, logs the pickup and returns itself to the pool. ResetInformation shows value in the
 * label, and PrepareForPool resets it to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BallPickUpController : MonoBehaviour, IPoolable
{
    public int value = 1;
    [SerializeField] TextMesh textMesh;
    public BallGenerator ballGenerator;

    void RefreshText()
    {
        textMesh.text = value.ToString();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Ball"))
        {
            ballGenerator.CreateBalls(this.value);
            LogManager.LogCustom("Ball_PickedUp", new Dictionary<string, object> { ["BallValue"] = this.value.ToString() });
            SmartPool.Despawn(this.gameObject);
        }
    }

    public void ResetInformation()
    {
        RefreshText();
    }

    public void PrepareForPool()
    {
        this.value = 1;
    }
}

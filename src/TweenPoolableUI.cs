using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenPoolableUI : MonoBehaviour, IPoolable
{
    public Text tweenText;

    public float moveDuration = 1f;

    public float fadeDuration = 1f;

    public float moveDiffY;

    public float fadeTarget;

    private Color initialColor;

    /// <summary>
    /// Stores the prefab colour so reuse from the pool can undo the fade.
    /// </summary>
    private void Awake()
    {
        initialColor = tweenText.color;
    }

    public void SetDuration(float mDuration, float fDuration)
    {
        moveDuration = mDuration;
        fadeDuration = fDuration;
    }

    public void ResetInformation()
    {
        // The rise and the fade start together, and only the end of the fade sends the object back
        // to the pool.
        transform.DOMoveY(transform.position.y + moveDiffY, moveDuration);
        DOTween.ToAlpha(() => tweenText.color, delegate (Color color)
        {
            tweenText.color = color;
        }, fadeTarget, fadeDuration).SetTarget(transform).OnComplete(delegate
        {
            SmartPool.Despawn(gameObject);
        });
    }

    /// <summary>
    /// Stops the rise and fade, restores full colour and removes this object from the helper's list
    /// before it goes back to the pool.
    /// </summary>
    public void PrepareForPool()
    {
        transform.DOKill();
        tweenText.color = initialColor;
        TweenPoolableHelper.RemoveTweenFromList(gameObject);
    }
}

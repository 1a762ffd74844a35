/*
 * Spawns pooled floating-text UI objects (general messages, hit points, coins), places them under
 * a canvas, sets their text and starts their rise-and-fade through
 * TweenPoolableUI.ResetInformation. Every spawned object is added to one static list.
 * DestroyAllTweens despawns everything in that list. TweenPoolableUI.PrepareForPool removes its
 * object through RemoveTweenFromList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TweenPoolableHelper
{
    /// <summary>
    /// Shared by every spawn method; an entry stays until RemoveTweenFromList removes it or
    /// DestroyAllTweens clears the list.
    /// </summary>
    private static List<GameObject> tweenList = new List<GameObject>();

    public static TweenPoolableUI CreateTween(string message, Vector2 anchor, string poolName = null)
    {
        return CreateCustomTween(message, (poolName == null) ? "Pool_TweenMessage" : poolName, anchor, Vector3.zero);
    }

    public static TweenPoolableUI CreateTween(string message, Vector3 position, string poolName = null)
    {
        return CreateCustomTween(message, (poolName == null) ? "Pool_TweenMessage" : poolName, Vector2.zero, position);
    }

    public static TweenPoolableUI CreateTween(string message, string poolName = null, bool anchorCenter = false)
    {
        // The default anchor is horizontally centred, 80% up the parent; anchorCenter moves it to
        // the middle.
        return CreateCustomTween(message, (poolName == null) ? "Pool_TweenMessage" : poolName, (!anchorCenter) ? new Vector2(0.5f, 0.8f) : new Vector2(0.5f, 0.5f), Vector3.zero);
    }

    private static TweenPoolableUI CreateCustomTween(string message, string poolName, Vector2 anchor, Vector3 position, Transform parent = null)
    {
        if (parent == null)
        {
            // With no parent given, the first Canvas found is used; if there is none, reading
            // .transform throws.
            parent = UnityEngine.Object.FindObjectOfType<Canvas>().transform;
        }
        GameObject gameObject = Utilities.CreateUIPrefabWithPool(poolName, parent);
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.anchorMin = anchor;
        rectTransform.anchorMax = anchor;
        rectTransform.localPosition = position;
        // anchoredPosition is set last, so its x and y decide the offset from the anchor; the z
        // from localPosition remains.
        rectTransform.anchoredPosition = position;
        rectTransform.localScale = Vector3.one;
        LocalizedUI localizedUI = gameObject.GetComponent<LocalizedUI>();
        // Localized prefabs take their text through RefreshText. Any other prefab needs a Text
        // component, or the assignment below throws.
        if (localizedUI != null)
        {
            localizedUI.RefreshText(message);
        }
        else
        {
            gameObject.GetComponent<Text>().text = message;
        }
        tweenList.Add(gameObject);
        TweenPoolableUI tweenPoolableUI = gameObject.GetComponent<TweenPoolableUI>();
        // The rise starts from the current position, so this call must come after positioning.
        tweenPoolableUI.ResetInformation();
        return tweenPoolableUI;
    }

    public static void DestroyAllTweens()
    {
        // A copy is iterated so that removals from tweenList while despawning, such as through
        // RemoveTweenFromList, cannot break the enumeration.
        foreach (GameObject tween in new List<GameObject>(tweenList))
        {
            SmartPool.Despawn(tween);
        }
        tweenList.Clear();
    }

    public static void RemoveTweenFromList(GameObject tweenGO)
    {
        tweenList.Remove(tweenGO);
    }

    public static void CreateHitPointTween(int damage, Vector3 targetPos, Transform parent = null)
    {
        // Zero damage spawns nothing.
        if (damage == 0)
        {
            return;
        }
        if (parent == null)
        {
            parent = UnityEngine.Object.FindObjectOfType<Canvas>().transform;
        }
        GameObject gameObject = Utilities.CreateUIPrefabWithPool("Pool_TweenHitPoint", parent);
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        // The screen point minus half the screen size gives an offset from the screen centre. For
        // example, a target at (960, 540) on a 1920x1080 screen lands at (0, 0).
        Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos);
        screenPos.x -= Screen.width * 0.5f;
        screenPos.y -= Screen.height * 0.5f;
        rectTransform.localPosition = screenPos;
        rectTransform.localScale = Vector3.one;
        Text text = gameObject.GetComponent<Text>();
        if (damage != 0)
        {
            // Positive values get a "+" and negatives already carry "-", so 5 shows "+5" and -3
            // shows "-3".
            text.text = ((damage > 0) ? "+" : "") + damage;
        }
        if (damage > 0)
        {
            // Only positive values turn green; negatives keep the Text's current colour.
            text.color = Color.green;
        }
        gameObject.GetComponent<TweenPoolableUI>().ResetInformation();
        tweenList.Add(gameObject);
    }

    public static void CreateCoinTween(int value, Vector3 targetPos, Transform parent = null)
    {
        if (parent == null)
        {
            parent = UnityEngine.Object.FindObjectOfType<Canvas>().transform;
        }
        GameObject gameObject = Utilities.CreateUIPrefabWithPool("Pool_TweenCoin", parent);
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos);
        screenPos.x -= Screen.width * 0.5f;
        screenPos.y -= Screen.height * 0.5f;
        rectTransform.localPosition = screenPos;
        rectTransform.localScale = Vector3.one;
        // Unlike hit points, a zero value still spawns an object, which keeps the prefab's
        // existing text.
        if (value != 0)
        {
            gameObject.GetComponent<Text>().text = ((value > 0) ? "+" : "") + value;
        }
        gameObject.GetComponent<TweenPoolableUI>().ResetInformation();
        tweenList.Add(gameObject);
    }

    public static void CreateMotivationTween(string message, Vector2 anchor)
    {
        TweenPoolableUI tweenPoolableUI = CreateTween(message, anchor, "Pool_TweenMotivation");
        // This overrides the unit scale that CreateTween set.
        tweenPoolableUI.GetComponent<RectTransform>().localScale = Vector3.one * 0.2f;
    }
}

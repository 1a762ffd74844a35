using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static registry of every pop-up spawned here, so that all of them can be despawned together.
/// </summary>
public class TweenPoolableHelper
{
    private static List<GameObject> tweenList = new List<GameObject>();

    public static TweenPoolableUI CreateTween(string message, Vector2 anchor, string poolName = null)
    {
        return CreateCustomTween(message, (poolName == null) ? "Pool_TweenMessage" : poolName, anchor, Vector3.zero);
    }

    public static TweenPoolableUI CreateTween(string message, Vector3 position, string poolName = null)
    {
        return CreateCustomTween(message, (poolName == null) ? "Pool_TweenMessage" : poolName, new Vector2(0f, 0f), position);
    }

    public static TweenPoolableUI CreateTween(string message, string poolName = null, bool anchorCenter = false)
    {
        return CreateCustomTween(message, (poolName == null) ? "Pool_TweenMessage" : poolName, (!anchorCenter) ? new Vector2(0.5f, 0.8f) : new Vector2(0.5f, 0.5f), Vector3.zero);
    }

    /// <summary>
    /// When no parent is given, the first Canvas found in the scene is used, so at least one Canvas
    /// must exist or the lookup throws.
    /// </summary>
    private static TweenPoolableUI CreateCustomTween(string message, string poolName, Vector2 anchor, Vector3 position, Transform parent = null)
    {
        if (parent == null)
        {
            parent = UnityEngine.Object.FindObjectOfType<Canvas>().transform;
        }
        GameObject gameObject = Utilities.CreateUIPrefabWithPool(poolName, parent);
        RectTransform component = gameObject.GetComponent<RectTransform>();
        component.anchorMin = anchor;
        component.anchorMax = anchor;
        component.localPosition = position;
        // Writing anchoredPosition after localPosition makes the anchor-relative offset the final
        // position.
        component.anchoredPosition = position;
        component.localScale = Vector3.one;
        LocalizedUI component2 = gameObject.GetComponent<LocalizedUI>();
        if (component2 != null)
        {
            component2.RefreshText(message);
        }
        else
        {
            Text component3 = gameObject.GetComponent<Text>();
            component3.text = message;
        }
        tweenList.Add(gameObject);
        TweenPoolableUI component4 = gameObject.GetComponent<TweenPoolableUI>();
        // Starting the rise and fade comes after the list add, so the fade's despawn can take the
        // object back out of the list.
        component4.ResetInformation();
        return component4;
    }

    public static void DestroyAllTweens()
    {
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
        if (damage == 0)
        {
            return;
        }
        if (parent == null)
        {
            parent = UnityEngine.Object.FindObjectOfType<Canvas>().transform;
        }
        GameObject gameObject = Utilities.CreateUIPrefabWithPool("Pool_TweenHitPoint", parent);
        RectTransform component = gameObject.GetComponent<RectTransform>();
        // Converts from screen space, with its origin at the bottom-left corner, to a position
        // centred on the screen. For example, on a 1920x1080 screen the point (960, 540) becomes
        // (0, 0).
        Vector3 vector = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos);
        vector.x -= (float)Screen.width * 0.5f;
        vector.y -= (float)Screen.height * 0.5f;
        component.localPosition = vector;
        component.localScale = Vector3.one;
        Text component2 = gameObject.GetComponent<Text>();
        if (damage != 0)
        {
            component2.text = ((damage > 0) ? "+" : "") + damage;
        }
        // Only healing turns green; negative numbers keep the prefab's colour and already carry
        // their minus sign.
        if (damage > 0)
        {
            component2.color = Color.green;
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
        RectTransform component = gameObject.GetComponent<RectTransform>();
        Vector3 vector = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos);
        vector.x -= (float)Screen.width * 0.5f;
        vector.y -= (float)Screen.height * 0.5f;
        component.localPosition = vector;
        component.localScale = Vector3.one;
        // A zero value leaves the prefab's default text.
        if (value != 0)
        {
            Text component2 = gameObject.GetComponent<Text>();
            component2.text = ((value > 0) ? "+" : "") + value;
        }
        gameObject.GetComponent<TweenPoolableUI>().ResetInformation();
        tweenList.Add(gameObject);
    }

    public static void CreateMotivationTween(string message, Vector2 anchor)
    {
        TweenPoolableUI tweenPoolableUI = CreateTween(message, anchor, "Pool_TweenMotivation");
        // Scale is set after the tween starts, so the pop-up shows at a fifth of its normal size.
        tweenPoolableUI.GetComponent<RectTransform>().localScale = Vector3.one * 0.2f;
    }
}

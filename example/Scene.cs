// The scene and prefabs that the Unity editor would hold as asset files, built in code: only the
// objects, components and serialized links that the scripts use. Private serialized fields are set
// by reflection, as the engine's loader would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scene
{
    public static TextMesh BallCountText;
    public static Text DistanceText;

    public static void Load() => SceneManager.LoadScene(Build);

    static void Build()
    {
        var pools = new List<SmartPool.Pool>();
        for (int i = 1; i <= 11; i++)
        {
            GameObject ball = Body("Ball_" + i, 0.5f, 0.5f, "Ball" + i, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(FollowBall), typeof(BallController));
            ball.tag = "Ball";
            BallController ballController = ball.GetComponent<BallController>();
            ballController.followBall = ball.GetComponent<FollowBall>();
            Set(ballController, "rgBody2d", ball.GetComponent<Rigidbody2D>(), "circleCollider2D", ball.GetComponent<CircleCollider2D>());
            pools.Add(Pool("BallPool_" + i, ball));
        }
        // The solid box stops the leader; the larger trigger keeps it touching the brick.
        GameObject block = Body("Block", 1.2f, 1.2f, "Brick1", typeof(BoxCollider2D), typeof(BoxCollider2D), typeof(BlockController));
        BoxCollider2D blockTrigger = block.GetComponents<BoxCollider2D>()[1];
        blockTrigger.isTrigger = true;
        blockTrigger.size = new Vector2(1.2f, 1.2f);
        Set(block.GetComponent<BlockController>(), "textMesh", Label(block));
        pools.Add(Pool("BlockPool", block));
        GameObject pickUp = Body("BallPickUp", 0.6f, 0.6f, "PickUp", typeof(BoxCollider2D), typeof(BallPickUpController));
        pickUp.GetComponent<BoxCollider2D>().isTrigger = true;
        Set(pickUp.GetComponent<BallPickUpController>(), "textMesh", Label(pickUp));
        pools.Add(Pool("BallPickUpPool", pickUp));
        GameObject obstacle = Body("Obstacle", 0.3f, 0.6f, "Obstacle", typeof(BoxCollider2D), typeof(ObstacleController));
        obstacle.GetComponent<ObstacleController>().length = obstacle.GetComponent<ObstacleController>().defaultLength = 0.6f;
        pools.Add(Pool("ObstaclePool", obstacle));
        foreach (string tween in new[] { "TweenMessage", "TweenHitPoint", "TweenCoin", "TweenMotivation" })
        {
            GameObject go = UI(tween, null, "");
            TweenPoolableUI tweenUI = go.AddComponent<TweenPoolableUI>();
            tweenUI.tweenText = go.GetComponent<Text>();
            tweenUI.moveDiffY = 100;
            if (tween == "TweenMessage" || tween == "TweenMotivation")
                Set(go.AddComponent<LocalizedUI>(), "text", go.GetComponent<Text>());
            pools.Add(Pool("Pool_" + tween, go));
        }

        GameObject gameOver = UI("GameOverPopUp", null, "Game over");
        Text score = UI("Score", gameOver.transform, "").GetComponent<Text>();
        Set(gameOver.AddComponent<GameOverPopUp>(), "scoreText", score, "newBestLabel", UI("NewBest", gameOver.transform, "New best!"));
        Resources.Add("PopUps/GameOverPopUp", gameOver);
        GameObject watchAndContinue = UI("WatchAndContinuePopUp", null, "Watch a video to continue?");
        watchAndContinue.AddComponent<WatchAndContinuePopUp>();
        Resources.Add("PopUps/WatchAndContinuePopUp", watchAndContinue);

        Set(new GameObject("SmartPool", typeof(SmartPool)).GetComponent<SmartPool>(), "pools", pools);

        // The camera shows 6.75 by 12 units and runs 2 units ahead of the leader; the wiper is at its left edge.
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(FollowTarget));
        camera.GetComponent<Camera>().orthographicSize = 6;
        camera.transform.position = new Vector3(-3, 3.5f, -10);
        Set(camera.GetComponent<FollowTarget>(), "offsetX", 2f);
        var wiper = new GameObject("Wiper", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(WiperController));
        wiper.transform.SetParent(camera.transform);
        wiper.transform.localPosition = new Vector3(-3.375f, 0, 10);
        wiper.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        wiper.GetComponent<BoxCollider2D>().isTrigger = true;
        wiper.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 5.8f);
        // The floor and ceiling keep the snake on the field of bricks, from y 0.5 to 6.5.
        foreach (float y in new[] { -3.5f, 3.5f })
        {
            var border = new GameObject("Border", typeof(BoxCollider2D));
            border.transform.SetParent(camera.transform);
            border.transform.localPosition = new Vector3(0, y, 10);
            border.GetComponent<BoxCollider2D>().size = new Vector2(20, 1);
        }

        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        GameObject distance = UI("Distance", canvas.transform, "0");
        DistanceText = distance.GetComponent<Text>();
        GameObject tutorial = UI("Tutorial", canvas.transform, "Drag up and down to steer");
        tutorial.AddComponent<TutorialUI>();
        tutorial.SetActive(false);
        new GameObject("EventSystem", typeof(EventSystem));

        var snakeFace = new GameObject("SnakeFace", typeof(SpriteRenderer), typeof(SnakeFaceController));
        var ballCount = new GameObject("BallCount", typeof(BallCountIndicator));
        ballCount.transform.position = new Vector3(-100, 0);
        ballCount.GetComponent<BallCountIndicator>().enabled = false;
        BallCountText = Label(ballCount);
        BallCountText.gameObject.SetActive(false);
        Set(ballCount.GetComponent<BallCountIndicator>(), "textMesh", BallCountText);

        // The leader starts at (1, 1) from here, behind the first columns, which come slower than it runs.
        var ballGenerator = new GameObject("BallGenerator", typeof(BallGenerator)).GetComponent<BallGenerator>();
        ballGenerator.transform.position = new Vector3(-6, 0);
        Set(ballGenerator, "snakeFace", snakeFace.GetComponent<SnakeFaceController>(), "followTarget", camera.GetComponent<FollowTarget>(),
            "wiper", wiper.GetComponent<WiperController>(), "distanceUI", distance.AddComponent<DistanceUI>(),
            "tutorialUI", tutorial.GetComponent<TutorialUI>(), "ballCountIndicator", ballCount.GetComponent<BallCountIndicator>());
        Set(distance.GetComponent<DistanceUI>(), "distanceText", DistanceText, "ballGenerator", ballGenerator);
        Set(new GameObject("BlockGenerator", typeof(BlockGenerator)).GetComponent<BlockGenerator>(), "ballGenerator", ballGenerator);
        new GameObject("BannerAdTuner", typeof(BannerAdTuner)).GetComponent<BannerAdTuner>().showBannerAd = true;
    }

    static GameObject Body(string name, float width, float height, string sprite, params Type[] types)
    {
        var go = new GameObject(name, types.Prepend(typeof(SpriteRenderer)).ToArray());
        go.transform.localScale = new Vector3(width, height, 1);
        go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Balls/" + sprite);
        return go;
    }

    static TextMesh Label(GameObject owner)
    {
        var go = new GameObject("Text", typeof(TextMesh));
        go.transform.SetParent(owner.transform, false);
        return go.GetComponent<TextMesh>();
    }

    static GameObject UI(string name, Transform parent, string text)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Text));
        go.transform.SetParent(parent, false);
        go.GetComponent<Text>().text = text;
        return go;
    }

    static SmartPool.Pool Pool(string poolName, GameObject prefab)
    {
        return new SmartPool.Pool { poolName = poolName, prefab = Resources.Add("Prefabs/" + prefab.name, prefab) };
    }

    static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
    }
}

/*
 * Builds and runs the snake. Balls come from randomly chosen pools, and each new one is chained
 * behind the tail of ballList, whose first element is treated as the leader. Past the visible cap,
 * extra balls are only counted in invisibleBallCount and become real balls as visible ones are
 * lost. FixedUpdate moves every ball, then every follower, then the camera target. When the last
 * ball is hit it is frozen and one revive through a rewarded video is offered; otherwise, or after
 * declining, the run ends with score saving, leaderboard submission and a possible interstitial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class BallGenerator : MonoBehaviour
{
    [SerializeField] SnakeFaceController snakeFace;
    [SerializeField] FollowTarget followTarget;
    [SerializeField] WiperController wiper;
    [SerializeField] DistanceUI distanceUI;
    [SerializeField] TutorialUI tutorialUI;
    [SerializeField] BallCountIndicator ballCountIndicator;

    bool isRevived;

    public List<BallController> ballList = new List<BallController>();
    int currentSpriteOrder = 10000;
    int maxVisibleBallCount = 35;
    int invisibleBallCount;

    public bool IsBoosterActive;

    void Start()
    {
        LogManager.LogCustom("LevelStart");
        CreateBall(true);

        // The start size is the leader plus InitialBallCount followers, plus InitialBallBonus when
        // the shared flag is set. For example, 5 followers and a bonus of 3 give 9 balls.
        int initialBallCount = SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings>().GetABTestParameter("InitialBallCount").GetValueInt();
        if (SingletonComponent<DataManager>.Instance.GetData<CommonData>().isSharedOnFacebook)
        {
            initialBallCount += SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings>().GetABTestParameter("InitialBallBonus").GetValueInt();
        }
        for (int i = 0; i < initialBallCount; i++)
        {
            CreateBall();
        }

        // Overrides the wiper spawn position for the leader only.
        ballList[0].transform.localPosition = Vector3.one;
        ballCountIndicator.target = ballList[0].gameObject;
        ballCountIndicator.enabled = true;

        if (!SingletonComponent<DataManager>.Instance.GetData<CommonData>().isTutorialShowed)
        {
            // Pauses the game while the tutorial is shown.
            Time.timeScale = 0;
            tutorialUI.gameObject.SetActive(true);
        }
    }    

    public void CreateBalls(int ballCount)
    {
        if (IsBoosterActive)
        {
            // The booster doubles each batch, so a pickup worth 3 adds 6.
            ballCount = ballCount * 2;
        }
        for (int i = 0; i < ballCount; i++)
        {
            CreateBall();
        }
    }

    [ContextMenu("CreateBall")]
    public void CreateBall(bool isLeader = false)
    {
        // The check is strict, so up to 36 balls are visible. Each ball past that only raises
        // invisibleBallCount and the displayed total.
        if (ballList.Count > maxVisibleBallCount) {
            invisibleBallCount++;
            RefreshBallCount();
            return;
        }

        var go = SmartPool.Spawn(GetRandomBubblePool());
        go.transform.SetParent(this.transform);
        BallController ballController = go.GetComponent<BallController>();
        ballController.ballGenerator = this;
        if (!isLeader)
        {
            // Chains the new ball behind the current tail. A follower therefore needs a ball
            // already in the list, which Start ensures by creating the leader first.
            ballController.followBall.frontBall = ballList[ballList.Count - 1].followBall;
            ballController.followBall.isActive = true;
        }
        else
        {
            ballController.followBall.isActive = false;
        }
        ballController.gameObject.GetComponent<SpriteRenderer>().sortingOrder = currentSpriteOrder;
        // Earlier balls get higher sorting orders and draw above later ones.
        currentSpriteOrder--;
        // ResetInformation runs before IsLeader is set. A follower then loses the collider it just
        // got, and a leader keeps it and retargets the camera and face.
        ballController.ResetInformation();
        ballController.transform.position = wiper.transform.position;
        ballController.IsLeader = isLeader;
        ballController.distanceUI = distanceUI;
        ballList.Add(ballController);
        RefreshBallCount();
    }

    public void DestroyBall(BallController ball, int blockInitialValue, int blockCurrentValue)
    {
        // The last ball is not despawned. value++ undoes BallHit's decrement, and the static body
        // freezes it while the run is offered a revive or ends.
        if (ballList.Count == 1)
        {   
            ball.value++;
            ball.IsEnabled = false;
            ballList[0].gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            Time.timeScale = 1f;
            AskWatchAndContinue(blockInitialValue, blockCurrentValue);
        }
        else
        {
            ballList.Remove(ball);

            // The new first ball becomes leader and inherits the drag state, so a press in
            // progress keeps steering without a jump.
            ballList[0].IsLeader = true;
            ballCountIndicator.ChangeTarget(ballList[0].gameObject);
            ballList[0].touchReferencePoint = ball.touchReferencePoint;
            ballList[0].touchReferencePointHole = ball.touchReferencePointHole;
            ballList[0].isClicked = ball.isClicked;
            
            RefreshBallCount();
            SmartPool.Despawn(ball.gameObject);

            // For each ball lost, one hidden ball becomes a real ball at the tail.
            if (invisibleBallCount > 0)
            {
                invisibleBallCount--;
                CreateBall(false);
            }
        }
    }

    IEnumerator GameOver(int blockInitialValue, int blockCurrentValue)
    {
        // The wait uses scaled time; DestroyBall has already set time scale to 1.
        yield return new WaitForSeconds(0.1f);
        var score = (int)distanceUI.Distance;
        LogManager.LogCustom("LevelEnd", new Dictionary<string, object> { ["BlockInitialValue"] = blockInitialValue.ToString(), ["BlockCurrentValue"] = blockCurrentValue.ToString() });
        SingletonComponent<DataManager>.Instance.GetData<ScoreData>().IncreasePlayCount();
        bool isMaxScore = SingletonComponent<DataManager>.Instance.GetData<ScoreData>().CheckMaxScore(score);

        SingletonComponent<PlayFabManager>.Instance.SendScoreToLeaderboard("Leaderboard", score, SingletonComponent<GameManager>.Instance.GetLeaderboardName);

        AdInfo adInfo = SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings>().AdInfo;
        // The interstitial shows only past AdShowMinValue and every AdShowPeriod plays. For
        // example, min 2 and period 3 show it on plays 3, 6 and 9.
        if (SingletonComponent<DataManager>.Instance.GetData<ScoreData>().playCount > adInfo.AdShowMinValue && SingletonComponent<DataManager>.Instance.GetData<ScoreData>().playCount % adInfo.AdShowPeriod == 0)
        {
            SingletonComponent<AdmobManager>.Instance.ShowInterstitialAd();
        }

        ValleliaUtilities.CreatePopUp("PopUps/GameOverPopUp").GetComponent<GameOverPopUp>().SetScore(score, isMaxScore);
        RefreshBallCount();
    }

    void AskWatchAndContinue(int blockInitialValue, int blockCurrentValue)
    {
        bool isRewardAvailable = SingletonComponent<AdmobManager>.Instance.IsRewardedVideoAvailable();
        
        // Tweens are stopped and the frozen ball's collider is disabled, so it takes no further
        // hits while the choice is pending.
        TweenPoolableHelper.DestroyAllTweens();
        ballList[0].gameObject.GetComponent<CircleCollider2D>().enabled = false;
        // Only one revive per generator: isRevived is set in Revive and never cleared.
        if (isRevived || !isRewardAvailable)
        {                        
            StartCoroutine(GameOver(blockInitialValue, blockCurrentValue));
        }
        else
        {
            ValleliaUtilities.CreatePopUp("PopUps/WatchAndContinuePopUp").GetComponent<WatchAndContinuePopUp>().continueCallback = delegate (bool result)
            {
                if (!result)
                {
                    StartCoroutine(GameOver(blockInitialValue, blockCurrentValue));
                }
                else
                {
                    StartCoroutine(Revive(blockCurrentValue));
                }
            };
        }
        
    }

    IEnumerator Revive(int blockCurrentValue)
    {
        yield return new WaitForSeconds(0.1f);
        isRevived = true;
        int ballCount = SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings>().GetABTestParameter("InitialBallCount").GetValueInt();
        // Adds blockCurrentValue plus InitialBallCount balls. For example, a block still at 4 with
        // a setting of 5 gives 9; any past the cap become hidden count.
        for (int i = 0; i < blockCurrentValue + ballCount; i++)
        {
            CreateBall();
        }
        RefreshBallCount();
        // After a further 0.2 s the frozen leader regains movement, its collider and a dynamic
        // body.
        yield return new WaitForSeconds(0.2f);
        ballList[0].IsEnabled = true;
        ballList[0].gameObject.GetComponent<CircleCollider2D>().enabled = true;
        ballList[0].gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

    public BallController GetActiveBallController()
    {
        if (ballList.Count <= 0)
            return null;
        return ballList[0];
    }

    public int GetBallCount()
    {
        // Hidden balls are included in the total that is displayed and returned.
        return ballList.Count + invisibleBallCount;
    }

    public void RefreshBallCount()
    {
        int ballCount = GetBallCount();
        if (ballCount == 0)
        {
            // Destroy takes effect at the end of the frame, so RefreshText below still reaches the
            // indicator.
            Destroy(ballCountIndicator.gameObject);
        }
        ballCountIndicator.RefreshText(ballCount);
    }

    string GetRandomBubblePool()
    {
        // Integer Range excludes the maximum, so the names run from BallPool_1 to BallPool_11.
        return "BallPool_" + UnityEngine.Random.Range(1, 12);
    }

    private void FixedUpdate()
    {
        // Two passes: every ball records its position (the leader after moving) before any
        // follower reads its front ball's history.
        foreach(var b in ballList)
        {
            b.TestUpdate();
        }
        foreach (var b in ballList)
        {
            b.followBall.TestUpdate();
        }
        this.followTarget.TestUpdate();
    }

    public void RefreshTargets(GameObject target)
    {
        // The camera follower and the snake face both track the new leader.
        followTarget.target = target;
        snakeFace.target = target;
    }

}

/*
 * Tests of whole runs that are steered through the pointer. Each test loads the scene, mostly
 * through GameTest.Start with the tutorial marked as seen, and presses or drags with
 * Input.SetPointer in screen pixels. It then steps frames and checks the snake's motion, the
 * tutorial, the revive and game-over pop-ups, the saved score file and the logged events. Player
 * data is written into the temporary folder before loading, to set up a past share or earlier play
 * counts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RunTests : GameTest
{
    /// <summary>
    /// The centre of the 1080 by 1920 screen.
    /// </summary>
    static readonly Vector2 press = new Vector2(540, 960);

    [Fact]
    public void RunStartsWithItsBallsAndTheTutorialHoldsTimeUntilAPress()
    {
        // Loaded without Start, so the fresh folder has no CommonData file and the tutorial shows.
        Scene.Load();
        Frames(1);
        Assert.Contains("Event LevelStart", Log);
        Assert.Equal(6, Balls.ballList.Count);
        Assert.Equal("6", Scene.BallCountText.text);
        Assert.NotNull(Object.FindObjectOfType<TutorialUI>());
        float x = Leader.transform.position.x;
        Frames(10);
        // While the tutorial is up, ten frames leave the leader where it was.
        Assert.Equal(x, Leader.transform.position.x);

        Input.SetPointer(press, true);
        Frames(5);
        Assert.Null(Object.FindObjectOfType<TutorialUI>());
        Assert.True(Leader.transform.position.x > x);

        // A second load in the same folder no longer shows the tutorial, and time runs at 1.
        Scene.Load();
        Frames(1);
        Assert.Null(Object.FindObjectOfType<TutorialUI>());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SharingOnFacebookAddsTheBonusBalls()
    {
        File.WriteAllText(Path.Combine(folder, "CommonData.json"), "{\"isTutorialShowed\":true,\"isSharedOnFacebook\":true}");
        Scene.Load();
        Frames(1);
        // The six starting balls plus three for the share make 9.
        Assert.Equal(9, Balls.GetBallCount());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HeldDragSteersTowardPressHeightPlusDragAndReleaseGoesStraight(bool touch)
    {
        Start();
        Input.SetPointer(press, true, touch);
        // The first held frame sets the press height; after that the drag moves the pointer 192
        // pixels up.
        Frames(1);
        // 25 * 192 / 1920 = 2.5 above the press height of 1.
        Input.SetPointer(press + new Vector2(0, 192), true, touch);
        var steps = new List<float>();
        for (int i = 0; i < 15; i++)
        {
            Vector3 before = Leader.transform.position;
            Frames(1);
            // The leader gains 0.1 in x every frame, whether it is climbing or not.
            Assert.Equal(0.1f, Leader.transform.position.x - before.x, 3);
            steps.Add(Leader.transform.position.y - before.y);
        }
        Assert.All(steps, step => Assert.InRange(step, 0, 0.3001f));
        // Climbing is capped at 0.3 a frame and reaches the cap at least once; 15 frames end at 1
        // + 2.5 = 3.5.
        Assert.Contains(steps, step => step > 0.2999f);
        Assert.Equal(3.5f, Leader.transform.position.y, 3);

        Input.SetPointer(press, false, touch);
        Frames(1);
        Vector3 released = Leader.transform.position;
        Frames(10);
        Assert.Equal(released.y, Leader.transform.position.y, 3);
        // After release, y holds and x keeps gaining 0.1 a frame, so 10 frames add 1.
        Assert.Equal(released.x + 1, Leader.transform.position.x, 3);
    }

    [Fact]
    public void FollowersTakeTheTrailAndTheCameraFaceAndLabelFollowTheLeader()
    {
        Start();
        Input.SetPointer(press, true);
        Frames(1);
        Input.SetPointer(press + new Vector2(0, 300), true);
        var history = new List<Vector3[]>();
        for (int i = 0; i < 40; i++)
        {
            history.Add(Balls.ballList.Select(b => b.transform.position).ToArray());
            Frames(1);
        }
        // Each ball stands where the one before it was `distance` steps before the last step began.
        for (int k = 1; k < Balls.ballList.Count; k++)
            Assert.Equal(history[history.Count - 1 - Balls.ballList[k].followBall.distance][k - 1], Balls.ballList[k].transform.position);
        Vector3 leader = Leader.transform.position;
        // The camera sits 2 ahead of the leader's x at the start of the last frame.
        Assert.Equal(history[^1][0].x + 2, Camera.main.transform.position.x, 3);
        // The face sits 0.1 right of and 0.05 above the leader, and the count label 2 to its left.
        Assert.Equal(leader + new Vector3(0.1f, 0.05f), Object.FindObjectOfType<SnakeFaceController>().transform.position);
        Assert.Equal(new Vector3(leader.x - 2, leader.y, leader.z), Object.FindObjectOfType<BallCountIndicator>().transform.position);
    }

    [Fact]
    public void LastBallOffersOneReviveThenGameOverKeepsAndShowsTheScore()
    {
        Start();
        // A brick of 7 outlasts the six balls, so the last ball is lost and the revive offer
        // appears.
        Brick(-3, 1, 7);
        WatchAndContinuePopUp offer = RunUntil<WatchAndContinuePopUp>();
        offer.Watch();
        Frames(10);
        // The last ball, and brick value 1 + InitialBallCount 5.
        Assert.Equal(7, Balls.GetBallCount());
        Frames(30);
        Assert.True(Leader.transform.position.x > -3);

        Brick(Leader.transform.position.x + 1, 1, 20);
        GameOverPopUp gameOver = RunUntil<GameOverPopUp>();
        // The revive is offered once per run: the second loss goes to game over with only one
        // rewarded video logged.
        Assert.Single(Log.Split('\n'), line => line.Contains("rewarded video"));
        Assert.Contains("Event LevelEnd BlockInitialValue=20 BlockCurrentValue=14", Log);
        string score = Scene.DistanceText.text;
        Assert.Equal(new[] { "Game over", score, "New best!" }, gameOver.gameObject.GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: Leaderboard " + score + " sent", Log);
        // With no earlier score file, this first play is the best so far, and the play count
        // becomes 1.
        Assert.Equal("{\"playCount\":1,\"maxScore\":" + score + "}", File.ReadAllText(Path.Combine(folder, "ScoreData.json")));
        Assert.DoesNotContain("interstitial", Log);
    }

    [Fact]
    public void DeclineEndsTheRunAndEveryThirdPlayPastTheMinimumShowsAnInterstitial()
    {
        // The file is seeded with two earlier plays and a best of 1000, so this run is the third
        // play and shows an interstitial.
        File.WriteAllText(Path.Combine(folder, "ScoreData.json"), "{\"playCount\":2,\"maxScore\":1000}");
        Start();
        Brick(-3, 1, 20);
        RunUntil<WatchAndContinuePopUp>().Decline();
        GameOverPopUp gameOver = RunUntil<GameOverPopUp>();
        Assert.Contains("Ads: interstitial", Log);
        Assert.DoesNotContain("New best!", gameOver.gameObject.GetComponentsInChildren<Text>().Select(t => t.text));
        // The play count rises to 3 and the best stays at 1000, since this score set no new best.
        Assert.Equal("{\"playCount\":3,\"maxScore\":1000}", File.ReadAllText(Path.Combine(folder, "ScoreData.json")));
    }
}

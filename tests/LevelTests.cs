/*
 * Tests of the level's pieces: each loads the scene through GameTest.Start, which leaves level
 * generation off unless asked. The tests then place pooled bricks, pickups and obstacles by hand,
 * step frames and check ball counts, logged events, time scale, positions and pool reuse. One test
 * instead lets the generator lay out a level and checks its columns and brick looks. Another test
 * calls the private PrepareColors by reflection in a temporary working directory and reads back
 * the HueDict file it writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    [Fact]
    public void LevelHasColumnsAFullWallAtTheWaveColumnAndBrickLooksFromHueDict()
    {
        Start(level: true);
        Leader.IsEnabled = false;
        Frames(150);
        var generator = Object.FindObjectOfType<BlockGenerator>();
        Assert.Equal(1.2f, generator.blockSize, 3);
        // GetComponentsInChildren skips inactive objects, so despawned pieces drop out; each
        // remaining child transform apart from the generator's own stands for one placed piece.
        GameObject[] placed = generator.gameObject.GetComponentsInChildren<Transform>().Where(t => t != generator.transform).Select(t => t.gameObject).ToArray();
        // A column is x divided by the block size and rounded, so a piece at x 12 is in column 10;
        // Math.Round sends halves to the even number.
        int Column(GameObject go) => (int)Math.Round(go.transform.position.x / 1.2f);
        BlockController[] bricks = placed.Select(go => go.GetComponent<BlockController>()).Where(b => b != null).ToArray();
        // The full wall sits in column 10: five bricks from y 1.1 upward, 1.2 apart, which is the
        // block size. Near compares them to within 0.001.
        Assert.Equal(new[] { 1.1f, 2.3f, 3.5f, 4.7f, 5.9f }, bricks.Where(b => Column(b.gameObject) == 10).Select(b => b.transform.position.y).OrderBy(y => y).ToArray(), new Near());
        // Wave columns come every BlockWaveDistance, with only obstacles before them and a gap of GapAfterBlockWave after.
        Assert.All(placed, go => Assert.Contains(Column(go), new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 14 }));
        Assert.DoesNotContain(bricks, b => Column(b.gameObject) == 9);
        Assert.All(bricks, brick =>
        {
            HueInfo hue = generator.GetHueInfo(brick.value);
            // Every generated brick in this seeded run is worth 1 or 2.
            Assert.InRange(brick.value, 1, 2);
            Assert.Equal("Sprites/Balls/" + hue.SpriteName, brick.GetComponent<SpriteRenderer>().sprite.name);
            // A brick's look comes from its HueDict entry through GetHueInfo: the sprite path ends
            // in the entry's SpriteName, and the material's _Shift float is the entry's Hue.
            Assert.Equal(hue.Hue, brick.GetComponent<SpriteRenderer>().material.GetFloat("_Shift"));
        });
        Assert.Equal("Brick5", generator.GetHueInfo(2).SpriteName);
        Assert.Equal(0.3f, generator.GetHueInfo(2).Hue);
        // A brick given 7 by hand, outside the generated values, takes the Brick1 sprite.
        Assert.Equal("Sprites/Balls/Brick1", Brick(0, 0, 7).GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ObstacleComesBackFromItsPoolAtItsDefaultLength()
    {
        Start();
        var obstacle = Place("ObstaclePool", 0, 3).GetComponent<ObstacleController>();
        // ResetInformation turns the length into the obstacle's y scale, here 0.3.
        obstacle.length = 0.3f;
        obstacle.ResetInformation();
        Assert.Equal(0.3f, obstacle.transform.localScale.y);
        SmartPool.Despawn(obstacle.gameObject);
        // After Despawn, the next Spawn from the same pool hands back the same object, and it no
        // longer carries the 0.3 length, so ResetInformation restores defaultLength.
        Assert.Same(obstacle.gameObject, Place("ObstaclePool", 0, 3));
        obstacle.ResetInformation();
        Assert.Equal(obstacle.defaultLength, obstacle.transform.localScale.y);
    }

    [Fact]
    public void PickUpAddsItsBallsAndTheBoosterDoublesThem()
    {
        Start();
        PickUp(-4, 3);
        Frames(10);
        // The six starting balls plus a pickup of 3 show as 9 once the pickup is reached within 10
        // frames.
        Assert.Contains("Event Ball_PickedUp BallValue=3", Log);
        Assert.Equal("9", Scene.BallCountText.text);
        Balls.IsBoosterActive = true;
        PickUp(Leader.transform.position.x + 1, 2);
        Frames(10);
        // With the booster on, a pickup of 2 adds 4: 9 + 2 * 2 = 13.
        Assert.Equal(13, Balls.GetBallCount());
    }

    [Fact]
    public void Past36VisibleBallsOnlyTheCountGrowsAndALostBallBringsAHiddenOneOut()
    {
        Start();
        PickUp(-4, 40);
        Brick(-2.5f, 1, 1);
        Frames(10);
        // Six balls plus 40 makes 46, but the list holds only 36 ball objects; the other ten exist
        // only in the count.
        Assert.Equal(36, Balls.ballList.Count);
        Assert.Equal(46, Balls.GetBallCount());
        Frames(20);
        Assert.Contains("Event BrickDestroyed", Log);
        Assert.Equal(36, Balls.ballList.Count);
        // The brick of 1 costs one ball: the count falls to 45 while the list is refilled to 36.
        Assert.Equal(45, Balls.GetBallCount());
    }

    [Fact]
    public void LeaderWearsABrickDownBallByBallAndTheSnakeGoesOn()
    {
        Start();
        BlockController brick = Brick(-1, 1, 3);
        Transform label = Object.FindObjectOfType<BallCountIndicator>().transform;
        float labelX = label.position.x, distance = 0;
        for (int i = 0; i < 90; i++)
        {
            Frames(1);
            // Each contact knocks one off the brick and one ball off the snake; a new leader starts
            // behind, but the count label and the distance never go back.
            if (brick.gameObject.activeSelf) Assert.Equal(6 - 3, Balls.GetBallCount() - brick.value);
            Assert.True(label.position.x >= labelX);
            Assert.True(Object.FindObjectOfType<DistanceUI>().Distance >= distance);
            labelX = label.position.x;
            distance = Object.FindObjectOfType<DistanceUI>().Distance;
        }
        Assert.False(brick.gameObject.activeSelf);
        Assert.Contains("Event BrickDestroyed BrickValue=3", Log);
        // Three hits leave 6 - 3 = 3 balls, and the leader ends up past the brick's x of -1.
        Assert.Equal(3, Balls.GetBallCount());
        Assert.True(Leader.transform.position.x > -1);
        // The pool hands the same brick out again with a new value, and that value is logged.
        Assert.Same(brick, Brick(Leader.transform.position.x + 1, 1, 2));
        Frames(30);
        Assert.Contains("Event BrickDestroyed BrickValue=2", Log);
    }

    [Fact]
    public void BrickWorthMoreThanTenSpeedsTimeUpUntilTheLeaderMovesRightAgain()
    {
        Start();
        PickUp(-4, 10);
        Brick(-2, 1, 12);
        for (int i = 0; i < 100 && Time.timeScale == 1; i++)
            Frames(1);
        // A brick of 12 sets timeScale to 1.2 during contact; the loop stops at the first frame
        // where it leaves 1, or after 100 frames.
        Assert.Equal(1.2f, Time.timeScale, 3);
        float x = Leader.transform.position.x;
        Frames(3);
        Assert.Equal(1, Time.timeScale);
        // Three frames later the leader is moving right again and time is back to 1.
        Assert.True(Leader.transform.position.x > x);
    }

    [Fact]
    public void WiperReturnsWhatTheCameraPassedAndLeavesBallsAlone()
    {
        Start();
        Transform wiper = Object.FindObjectOfType<WiperController>().transform;
        float x = wiper.position.x;
        // A brick, a pickup and an obstacle are placed at the wiper's own x, at three heights, so
        // the wiper meets each of them.
        GameObject[] passed = { Brick(x, 2, 3).gameObject, Place("BallPickUpPool", x, 3), Place("ObstaclePool", x, 4) };
        Frames(10);
        // Each is despawned, which leaves its object inactive.
        Assert.All(passed, go => Assert.False(go.activeSelf));
        // Moved onto the leader, it leaves the ball alone.
        wiper.localPosition = new Vector3(-2, 0, 10);
        Frames(5);
        Assert.True(Leader.gameObject.activeSelf);
        // The count is still the starting six.
        Assert.Equal(6, Balls.GetBallCount());
    }

    [Fact]
    public void PrepareColorsWritesHueDictForEveryValueFrom1To299()
    {
        string previous = Directory.GetCurrentDirectory();
        // PrepareColors writes under the working directory, so the directory is switched to the
        // temporary folder with its Json folder made. It is restored in finally so that later
        // tests run where they expect.
        Directory.CreateDirectory(Path.Combine(folder, "Assets/Resources/Json"));
        Directory.SetCurrentDirectory(folder);
        try
        {
            Scene.Load();
            // PrepareColors is private, so reflection calls it on the scene's generator.
            typeof(BlockGenerator).GetMethod("PrepareColors", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Object.FindObjectOfType<BlockGenerator>(), null);
            var hueDict = JsonConvert.DeserializeObject<Dictionary<int, HueInfo>>(File.ReadAllText("Assets/Resources/Json/HueDict.json"));
            Assert.Equal(Enumerable.Range(1, 299), hueDict.Keys.OrderBy(k => k));
            // Values 1, 2 and 3 get Brick3, Brick5 and Brick6, and 150 gets Brick3 again.
            Assert.Equal(new[] { "Brick3", "Brick5", "Brick6", "Brick3" }, new[] { 1, 2, 3, 150 }.Select(k => hueDict[k].SpriteName));
            // Keys 1, 4, 7 and so on below 150 keep a hue within plus or minus 0.5; from 150 up,
            // every hue lies between 0 and 1.
            Assert.All(hueDict.Where(p => p.Key % 3 == 1 && p.Key < 150), p => Assert.InRange(p.Value.Hue, -0.5f, 0.5f));
            Assert.All(hueDict.Where(p => p.Key >= 150), p => Assert.InRange(p.Value.Hue, 0f, 1f));
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
        }
    }

    /// <summary>
    /// Spawns a pickup at height 1 and links it to the scene's BallGenerator before
    /// ResetInformation, as Brick does for bricks.
    /// </summary>
    void PickUp(float x, int value)
    {
        var pickUp = Place("BallPickUpPool", x, 1).GetComponent<BallPickUpController>();
        pickUp.value = value;
        pickUp.ballGenerator = Balls;
        pickUp.ResetInformation();
    }

    /// <summary>
    /// Floats within 0.001 count as equal, and every hash is 0, so values that compare equal always
    /// hash alike.
    /// </summary>
    class Near : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => Math.Abs(a - b) < 1e-3;
        public int GetHashCode(float value) => 0;
    }
}

using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the example's scene with player data in a fresh folder, and reads what the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Application.persistentDataPath = folder;
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    protected string Log => output.ToString();
    protected BallGenerator Balls => Object.FindObjectOfType<BallGenerator>();
    protected BallController Leader => Balls.GetActiveBallController();

    /// <summary>A run with the tutorial already seen; the level is laid out only when asked, so a test places what it needs.</summary>
    protected void Start(bool level = false)
    {
        File.WriteAllText(Path.Combine(folder, "CommonData.json"), "{\"isTutorialShowed\":true}");
        Scene.Load();
        Object.FindObjectOfType<BlockGenerator>().enabled = level;
        Frames(1);
    }

    protected void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    protected T RunUntil<T>() where T : Object
    {
        for (int i = 0; i < 500 && Object.FindObjectOfType<T>() == null; i++)
            Engine.Frame();
        return Object.FindObjectOfType<T>();
    }

    protected GameObject Place(string pool, float x, float y)
    {
        GameObject go = SmartPool.Spawn(pool);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    protected BlockController Brick(float x, float y, int value)
    {
        BlockController brick = Place("BlockPool", x, y).GetComponent<BlockController>();
        brick.value = value;
        brick.ballGenerator = Balls;
        brick.blockGenerator = Object.FindObjectOfType<BlockGenerator>();
        brick.ResetInformation();
        return brick;
    }
}

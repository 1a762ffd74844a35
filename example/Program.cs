// The host: what the Unity player does for the game here. It loads the scene and runs frames from
// typed lines: "N DY" holds the pointer DY pixels above where it was pressed for N frames, "N"
// releases it for N frames, "click NAME" calls the open pop-up's button method NAME.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Scene.Load();
var press = new Vector2(Screen.width / 2f, Screen.height / 2f);
bool held = false;
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "click")
    {
        MonoBehaviour popUp = PopUp();
        var method = popUp?.GetType().GetMethod(words.ElementAtOrDefault(1) ?? "");
        if (method == null) Console.WriteLine("no open pop-up has a button " + words.ElementAtOrDefault(1));
        else method.Invoke(popUp, null);
    }
    else
    {
        MonoBehaviour open = PopUp();
        for (int i = 0; i < int.Parse(words[0]); i++)
        {
            // A press comes first at the press point, then the pointer is dragged DY above it.
            bool down = words.Length > 1;
            Input.SetPointer(down && held ? press + new Vector2(0, float.Parse(words[1])) : press, down);
            held = down;
            if (Frame()) return;
            MonoBehaviour now = PopUp();
            if (now != null && now != open) break;
            open = now;
        }
    }
    BallController leader = Object.FindObjectOfType<BallGenerator>().GetActiveBallController();
    Console.WriteLine($"time {Time.time:0.00}  leader {leader.transform.position.x:0.00} {leader.transform.position.y:0.00}  balls {Scene.BallCountText.text}  distance {Scene.DistanceText.text}");
}
Input.SetPointer(press, false);
for (int i = 0; i < 3000; i++)
    if (Frame()) return;
Console.WriteLine("no game over after 3000 frames");

// One frame; true once the game-over pop-up is open, after printing its texts.
static bool Frame()
{
    Engine.Frame();
    GameOverPopUp gameOver = Object.FindObjectOfType<GameOverPopUp>();
    if (gameOver == null) return false;
    foreach (Text text in gameOver.gameObject.GetComponentsInChildren<Text>())
        Console.WriteLine(text.text);
    return true;
}

static MonoBehaviour PopUp() => (MonoBehaviour)Object.FindObjectOfType<WatchAndContinuePopUp>() ?? Object.FindObjectOfType<GameOverPopUp>();

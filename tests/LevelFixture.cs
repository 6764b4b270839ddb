using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Base of the level tests: a small level scene built from the stand-in level's pieces, and the player's
// input on its tiles through the engine's pointer.
public abstract class LevelTest : GameTest, IDisposable
{
    // a level plays without errors: an exception in a script is logged by the engine, as Unity does
    public void Dispose()
    {
        // xUnit calls Dispose after every test, so an exception logged during the level fails the
        // test even when all its asserts passed.
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
    }

    protected const string Scene = "TestLevel";

    // Registers and loads a level scene: rows from the top (y = 5) down, '.' a tile, '#' a rock, '1' and '2' the
    // characters, 'F' the exit (on a tile); `more` adds the test's own objects. Runs the first frames.
    protected static void StartLevel(string[] rows, Action more = null)
    {
        // The scene is registered anew on each call, so loading it builds this call's rows and
        // `more`. Loading the same name again restarts the level.
        Engine.RegisterScene(Scene, () =>
        {
            StandInLevel.Layout(rows);
            StandInLevel.Controller();
            StandInLevel.MainCamera();
            more?.Invoke();
        });
        Engine.LoadScene(Scene);
        Engine.Frames(3);
    }

    protected static GameObject Player(int number) { return GameObject.Find("Player" + number); }

    protected static GameObject Interface { get { return GameObject.Find("GameInterface"); } }

    // the tile's centre in GUI coordinates (origin top-left)
    protected static Vector2 OnScreen(int x, int y)
    {
        // Tiles lie on the ground plane: grid x is world x and grid y is world z.
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0, y));
        // Screen y grows upward while GUI y grows downward. With a height of 768, a screen y of
        // 100 becomes 668.
        return new Vector2(p.x, Screen.height - p.y);
    }

    // presses on the first tile and drags over the others (x, y pairs); the finger stays down on the last
    protected static Vector2 PressAndDrag(params int[] xy)
    {
        Vector2 p = OnScreen(xy[0], xy[1]);
        Engine.PointerDown(p.x, p.y);
        for (int i = 0; i < xy.Length; i += 2)
        {
            p = OnScreen(xy[i], xy[i + 1]);
            Engine.PointerMove(p.x, p.y);
        }
        return p;
    }

    // a whole path: press, drag, let go on the last tile
    protected static void DrawPath(params int[] xy)
    {
        Vector2 p = PressAndDrag(xy);
        Engine.PointerUp(p.x, p.y);
    }
}

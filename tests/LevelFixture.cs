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
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
    }

    protected const string Scene = "TestLevel";

    // Registers and loads a level scene: rows from the top (y = 5) down, '.' a tile, '#' a rock, '1' and '2' the
    // characters, 'F' the exit (on a tile); `more` adds the test's own objects. Runs the first frames.
    protected static void StartLevel(string[] rows, Action more = null)
    {
        Engine.RegisterScene(Scene, () =>
        {
            StandInLevel.Board(Array.ConvertAll(rows, row => row.Replace('1', '.').Replace('2', '.').Replace('F', '.')));
            for (int y = 0; y < 6; y++)
                for (int x = 0; x < 9; x++)
                {
                    char c = rows[5 - y][x];
                    if (c == '1' || c == '2') StandInLevel.Character("Player" + c, x, y);
                    if (c == 'F') StandInLevel.Finish(x, y);
                }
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
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0, y));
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

    // a one-tile wooden bridge (tag "Bridge") with its glow for the magic
    protected static GameObject Bridge(int x, int y)
    {
        GameObject bridge = new GameObject("Bridge");
        bridge.tag = "Bridge";
        bridge.transform.position = new Vector3(x, 0, y);
        BoxCollider box = bridge.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.8f, 1, 0.8f);
        BridgeTrap trap = bridge.AddComponent<BridgeTrap>();
        trap.tilesCount = 1;
        trap.startPos = bridge;
        bridge.AddComponent<MagicItemForBridge>().enabled = false;
        GameObject glow = new GameObject("Glow");
        glow.transform.parent = bridge.transform;
        glow.AddComponent<MeshRenderer>().enabled = false;
        glow.AddComponent<GlowEffectController>();
        return bridge;
    }

    // a sleeping monster on a tile with the components its prefab carries; it wakes for the two characters and
    // dies from a hit only when the heroine holds its bullet
    protected static GameObject Monster(int x, int y, GameObject bullet)
    {
        GameObject go = new GameObject("Monster");
        go.transform.position = new Vector3(x, 0, y);
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1, 0.6f);
        go.AddComponent<AudioSource>();
        Animation animation = go.AddComponent<Animation>();
        foreach (string clip in new[] { "savage_empty_idle_00", "savage_wakeup_idle_02", "run", "abuse", "idle", "attack", "shoot_death", "electro_death" })
            animation.AddClip(new AnimationClip { name = clip }, clip);
        animation.clip = animation.GetClip("savage_empty_idle_00");
        go.AddComponent<MobAI>().bullet = bullet;
        go.AddComponent<FindTarget>().allowedTargets = new[] { GameObject.Find("Player1"), GameObject.Find("Player2") };
        go.AddComponent<FollowTarget>().enabled = false;   // the monster's states turn these on
        go.AddComponent<FollowBack>().enabled = false;
        go.AddComponent<CheckPlayer>();
        go.AddComponent<SearchPathComponent>();
        MobAnimationController effects = go.AddComponent<MobAnimationController>();
        effects.sleepEffect = Child(go, "SleepEffect");
        effects.abuseEffect = Child(go, "AbuseEffect");
        effects.abuseRotator = Child(go, "AbuseRotator");
        go.AddComponent<TileDetecting>();
        go.AddComponent<MonsterBridgeFSM>();
        go.AddComponent<DynamicCollision>();
        GameObject lightning = Child(go, "Lightning");
        lightning.AddComponent<MeshRenderer>().enabled = false;
        lightning.AddComponent<LightningController>();
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }
}

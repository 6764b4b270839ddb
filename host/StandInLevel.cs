// The level scene, as Unity's scene file holds it, built from the pieces the level scripts expect to find:
// a 9x6 TileMap of Tile objects (tile (X, Y) at world (X, 0, Y)), the two characters, the exit tile, the
// GameController object and the camera. Each piece is public, so tests build their small levels from it.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class StandInLevel
{
    public const int TilesLayer = 8;
    public const int TouchZoneLayer = 9;
    public const int TotemLayer = 10;

    // the project's layer collision matrix: the touch layer is for the path-drawing raycasts, and for the totems,
    // which feel a character by its start square (TotemController takes the square's parent for the character)
    static StandInLevel()
    {
        for (int layer = 0; layer < 32; layer++)
            Physics.IgnoreLayerCollision(TouchZoneLayer, layer, layer != TotemLayer);
    }

    // the level used for every level scene name: the heroine walks right past a key, a pool of water and the
    // door the key opens to the exit; the second character comes down to it
    public static void Build(string sceneName)
    {
        Board("#...#....",
              "....#....",
              "....#....",
              ".........",
              "....#....",
              "#...#...#");
        Character("Player1", 1, 2);
        Character("Player2", 7, 4);
        GameObject key = Key(2, 2);
        Trap("WaterTrap", 3, 2);
        Door(5, 6, 2, key);
        Finish(7, 2);
        Controller();
        MainCamera();
    }

    // rows from the top (y = 5) down; '.' a tile to walk on, '#' a blocked tile (a rock stands on it)
    public static TileMap Board(params string[] rows)
    {
        GameObject mapObject = new GameObject("TileMap");
        mapObject.tag = "TileMap";
        TileMap map = mapObject.AddComponent<TileMap>();
        for (int y = 0; y < 6; y++)
            for (int x = 0; x < 9; x++)
                map.tileList[x + y * 9] = TileAt(mapObject.transform, x, y, rows[5 - y][x] == '#');
        return map;
    }

    static Tile TileAt(Transform map, int x, int y, bool blocked)
    {
        GameObject go = new GameObject("Tile_" + x + "_" + y);
        go.layer = TilesLayer;
        go.transform.parent = map;
        go.transform.position = new Vector3(x, 0, y);
        Trigger(go, new Vector3(1, 0.1f, 1), Vector3.zero);
        Tile tile = go.AddComponent<Tile>();
        tile.locationX = (uint)x;
        tile.locationY = (uint)y;
        tile.tileType = Tile.TILE_TYPE_GRASS;
        if (blocked)
            new GameObject("Rock").transform.parent = go.transform;   // a blocked tile with nothing on it is removed at Start
        else
            tile.tileCost = Tile.MIN_COST;
        go.AddComponent<TileStepsController>();
        return tile;
    }

    // a character ("Player1" is shown on the right of the HUD, "Player2" on the left) with every component the
    // level scripts look for on it; DrawPath, MovementManager and TapStopController wake up with the path states
    public static GameObject Character(string name, int x, int y)
    {
        GameObject go = new GameObject(name);
        go.tag = "Player";
        go.transform.position = new Vector3(x, 0, y);
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.5f, 0);
        box.size = new Vector3(0.6f, 1, 0.6f);
        go.AddComponent<AudioSource>();
        Animation animation = go.AddComponent<Animation>();
        foreach (string clip in new[] { "idle2", "idle", "random", "fun", "run", "exit_from_level", "fire_death", "electro_death",
                                        "hit_death", "fall", "shoot", "fright" })
            animation.AddClip(new AnimationClip { name = clip }, clip);
        animation.clip = animation.GetClip("idle2");

        GameObject startQuad = TouchZone("StartQuad", go.transform, Vector3.zero);
        // the path's touch zones keep to the board's directions: not a child of the character, which turns as it walks
        GameObject listenerObject = new GameObject("TouchZone");
        listenerObject.transform.position = go.transform.position;
        TouchZoneListener listener = listenerObject.AddComponent<TouchZoneListener>();
        listener.leftObject = TouchZone("Left", listenerObject.transform, Vector3.left);
        listener.topObject = TouchZone("Top", listenerObject.transform, Vector3.forward);
        listener.rightObject = TouchZone("Right", listenerObject.transform, Vector3.right);
        listener.bottomObject = TouchZone("Bottom", listenerObject.transform, Vector3.back);

        go.AddComponent<Player>();
        go.AddComponent<PathManager>().startQuad = startQuad;
        DrawPath draw = go.AddComponent<DrawPath>();
        draw.touchListener = listener;
        draw.enabled = false;
        go.AddComponent<MovementManager>().enabled = false;
        go.AddComponent<TotemMoving>();
        go.AddComponent<TapStopController>().enabled = false;
        go.AddComponent<PlayerPathFSM>();
        go.AddComponent<Backpack>();
        go.AddComponent<MainPlayerFSM>();
        go.AddComponent<RandomAnimationSwitcher>();
        go.AddComponent<PlayerAnimationController>();
        go.AddComponent<TileDetecting>();
        go.AddComponent<DynamicCollision>();
        go.AddComponent<TeleportableObject>();
        go.AddComponent<BridgeFSM>();
        go.AddComponent<FireTimer>();
        go.AddComponent<CharacterTexture>().characterIcon = Resources.Load("Core/UI/GameMode/" + name + "_icon") as Texture2D;
        return go;
    }

    // a square on the touch layer: the character's own tile (start of a path) and the four zones around a path's end
    static GameObject TouchZone(string name, Transform parent, Vector3 offset)
    {
        GameObject zone = new GameObject(name);
        zone.layer = TouchZoneLayer;
        zone.transform.parent = parent;
        zone.transform.localPosition = offset + new Vector3(0, 0.2f, 0);
        Trigger(zone, new Vector3(1, 0.1f, 1), Vector3.zero);
        return zone;
    }

    // a key lying on a tile: the heroine picks its item up into her own backpack; returns the item
    public static GameObject Key(int x, int y)
    {
        GameObject go = new GameObject("Key");
        go.transform.position = new Vector3(x, 0, y);
        Trigger(go, new Vector3(0.8f, 1, 0.8f), new Vector3(0, 0.5f, 0));
        GameObject item = new GameObject("KeyItem");
        item.transform.parent = go.transform;
        item.transform.localPosition = Vector3.zero;
        item.AddComponent<Item>().itemTexture = Resources.Load("Core/UI/Items/key") as Texture2D;
        go.AddComponent<Loot>().item = item;
        return item;
    }

    // a fire, lightning or water trap on a tile; its name says which (TrapFactory); its trapName, the event a deadly
    // crossing sends the heroine, is MainPlayerFSM's: "FireTrap" burns, "DeathFromRay" strikes
    public static SimpleTrap Trap(string name, int x, int y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, y);
        Trigger(go, new Vector3(0.8f, 1, 0.8f), new Vector3(0, 0.5f, 0));
        SimpleTrap trap = go.AddComponent<SimpleTrap>();
        trap.trapName = name == "LightingTrap" ? "DeathFromRay" : name;
        return trap;
    }

    // a door between two tiles of a row, opened by the key; its trigger reaches over both tiles
    public static DoorFSM Door(int x1, int x2, int y, GameObject key)
    {
        GameObject go = new GameObject("Door");
        go.transform.position = new Vector3((x1 + x2) / 2f, 0, y);
        Trigger(go, new Vector3(2.2f, 1, 0.8f), new Vector3(0, 0.5f, 0));
        go.AddComponent<DoorAnimationController>();
        DoorFSM door = go.AddComponent<DoorFSM>();
        door.key = key;
        var parts = new List<GameObject>();
        foreach (int x in new[] { x1, x2 }) {
            GameObject part = new GameObject("DoorPart");
            part.transform.parent = go.transform;
            part.transform.position = new Vector3(x, 0, y);
            parts.Add(part);
        }
        // the scene file's value of the door's hidden serialized list
        typeof(DoorFSM).GetField("doorObjectList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(door, parts);
        return door;
    }

    // the exit: characters that end their path on it leave the level
    public static FinishTile Finish(int x, int y)
    {
        GameObject go = new GameObject("Finish");
        go.transform.position = new Vector3(x, 0, y);
        Trigger(go, new Vector3(0.8f, 1, 0.8f), new Vector3(0, 0.5f, 0));
        return go.AddComponent<FinishTile>();
    }

    // named and tagged "GameController"; its Backpack holds the treasures shared by the characters
    public static GameController Controller()
    {
        GameObject go = new GameObject("GameController");
        go.tag = "GameController";
        go.AddComponent<Backpack>();
        return go.AddComponent<GameController>();
    }

    // looks down at the board's centre from above; CameraController lowers it, then starts the level's story
    public static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(4, 20, 2.5f);
        go.transform.eulerAngles = new Vector3(90, 0, 0);
        go.AddComponent<CameraController>();
        return go.AddComponent<Camera>();
    }

    static BoxCollider Trigger(GameObject go, Vector3 size, Vector3 center)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        box.center = center;
        return box;
    }
}

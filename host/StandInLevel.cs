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

    // the level scenes: episode 1's levels 2 to 5 hold the level objects, every other level scene name level 1's
    // key, pool of water and door; each is won by straight paths (README)
    public static void Build(string sceneName)
    {
        switch (sceneName) {
            case "Level_1_2": Traps(); break;
            case "Level_1_3": BridgeAndDoors(); break;
            case "Level_1_4": TeleportsAndTotem(); break;
            case "Level_1_5": Monsters(); break;
            default: KeyAndDoor(); break;
        }
        Controller();
        MainCamera();
    }

    // the heroine walks right past a key, a pool of water and the door the key opens to the exit; the second
    // character comes down to it
    static void KeyAndDoor()
    {
        Layout("#...#....",
               "....#..2.",
               "....#....",
               ".1.....F.",
               "....#....",
               "#...#...#");
        GameObject key = Key(2, 2);
        Trap("WaterTrap", 3, 2);
        Door(5, 6, 2, key);
    }

    // water, fire and lightning in the heroine's row, then a key the item trap over the pit takes; a fire below her
    // (dry, she dies on it); a jewel on the companion's way down
    static void Traps()
    {
        Layout(".........",
               ".......2.",
               ".........",
               ".1.....F.",
               ".........",
               ".........");
        Trap("WaterTrap", 2, 2);
        Trap("FireTrap", 3, 2);
        Trap("LightingTrap", 4, 2);
        ItemTrap(6, 2, Key(5, 2));
        Pit(6, 2);
        Trap("FireTrap", 1, 1);
        Jewel(7, 3);
    }

    // the companion crosses a bridge, which breaks behind her (magic rebuilds it), and holds the plate that opens
    // the heroine's door; the heroine goes on over a rotating plate to the exit
    static void BridgeAndDoors()
    {
        Layout(".........",
               ".2.......",
               ".........",
               ".1.....F.",
               ".........",
               ".........");
        Bridge(4, 4);
        Plate(7, 3, Door(4, 5, 2, null).gameObject);
        RotatingPlate(6, 2);
    }

    // a wall of rocks that only the teleport crosses; the heroine reads the level bubbles on her way to the pad,
    // the companion pushes a totem to the wall before she takes the pad
    static void TeleportsAndTotem()
    {
        Layout(".....#...",
               ".....#...",
               ".....#...",
               ".1...#..F",
               ".2...#...",
               ".....#...");
        BubbleLauncher(2, 2, LevelBubbles);
        Pads(3, 2, 6, 2);
        Totem(2, 1);
    }

    // the index of the level bubbles of the teleports' level in MessageManager's levelStoryList
    const int LevelBubbles = 50;

    // the heroine picks up a spear, the monster beside her way wakes, chases her round a rock and dies by the spear;
    // a rating and a scroll on her way on; a second monster follows the companion, who leaves by the exit, and
    // walks home, or follows her onto a lightning trap
    static void Monsters()
    {
        Layout(".........",
               "...#.....",
               "1........",
               ".........",
               ".........",
               "2.......F");
        Monster(2, 4, Loot("Spear", "spear", 1, 3));
        Rating(5, 3, 10);
        Scroll(6, 3, 5);
        Monster(2, 1, null).GetComponent<FindTarget>().awakePause = 0.5f;   // quick to wake
        Trap("LightingTrap", 5, 1);   // the second monster comes onto it after the companion along row 2
    }

    // a level of rows from the top (y = 5) down: the board ('#' a rock), '1' and '2' the characters on their tiles,
    // 'F' the exit
    public static void Layout(params string[] rows)
    {
        Board(rows);   // every cell but '#' is a tile to walk on
        for (int y = 0; y < 6; y++)
            for (int x = 0; x < 9; x++) {
                char c = rows[5 - y][x];
                if (c == '1' || c == '2') Character("Player" + c, x, y);
                if (c == 'F') Finish(x, y);
            }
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
            Child(go, "Rock");   // a blocked tile with nothing on it is removed at Start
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
        return Loot("Key", "key", x, y);
    }

    // a thing lying on a tile that a character picks up into her own backpack; returns the item
    public static GameObject Loot(string name, string texture, int x, int y)
    {
        GameObject go = OnTile(name, x, y);
        GameObject item = Child(go, name + "Item");
        item.AddComponent<Item>().itemTexture = Resources.Load("Core/UI/Items/" + texture) as Texture2D;
        go.AddComponent<Loot>().item = item;
        return item;
    }

    // a jewel: it flies up to the HUD into the backpack the characters share (the level's treasure)
    public static GameObject Jewel(int x, int y)
    {
        GameObject jewel = Loot("Jewel", "jewel", x, y);
        jewel.GetComponent<Item>().isPersonal = false;
        GameObject fx = Child(jewel, "FX");
        fx.SetActive(false);
        jewel.AddComponent<ItemFX>().fxEffects = fx;
        return jewel;
    }

    // a rating that scores when a character walks onto it
    public static Rating Rating(int x, int y, int rating)
    {
        Rating pickup = OnTile("Rating", x, y).AddComponent<Rating>();
        pickup.rating = rating;
        return pickup;
    }

    // a scroll: its window opens and stops time until OK, which scores
    public static RollItem Scroll(int x, int y, int rating)
    {
        RollItem scroll = OnTile("Scroll", x, y).AddComponent<RollItem>();
        scroll.rating = rating;
        scroll.GetComponent<ScrollItemWindow>().enabled = false;
        return scroll;
    }

    // a fire, lightning or water trap on a tile; its name says which (TrapFactory); its trapName, the event a deadly
    // crossing sends the heroine, is MainPlayerFSM's: "FireTrap" burns, "DeathFromRay" strikes
    public static SimpleTrap Trap(string name, int x, int y)
    {
        SimpleTrap trap = OnTile(name, x, y).AddComponent<SimpleTrap>();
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
        return OnTile("Finish", x, y).AddComponent<FinishTile>();
    }

    // an item trap: it takes its key from whoever walks onto it
    public static ItemTrap ItemTrap(int x, int y, GameObject key)
    {
        ItemTrap trap = OnTile("ItemTrap", x, y).AddComponent<ItemTrap>();
        trap.key = key;
        return trap;
    }

    // the tile falls a while after a character stepped on it, with whoever still stands on it
    public static PitTrap Pit(int x, int y)
    {
        return GameObject.Find("Tile_" + x + "_" + y).AddComponent<PitTrap>();
    }

    // a one-tile wooden bridge (tag "Bridge"): it breaks behind a character; its glow shows when the magic is on
    public static BridgeTrap Bridge(int x, int y)
    {
        GameObject go = OnTile("Bridge", x, y);
        go.tag = "Bridge";
        BridgeTrap trap = go.AddComponent<BridgeTrap>();
        trap.tilesCount = 1;
        trap.startPos = go;
        go.AddComponent<MagicItemForBridge>().enabled = false;
        GameObject glow = Child(go, "Glow");
        glow.AddComponent<MeshRenderer>().enabled = false;
        glow.AddComponent<GlowEffectController>();
        return trap;
    }

    // a pressure plate: while a character stands on it, the linked door stays open
    public static TriggerTile Plate(int x, int y, GameObject door)
    {
        TriggerTile plate = OnTile("Plate", x, y).AddComponent<TriggerTile>();
        plate.trapName = "DoorTrigger";
        plate.linkedObjects = new[] { door };
        return plate;
    }

    // a plate that turns its parent, the platform under it, a quarter round when a character walks onto it; the
    // platform's arrow shows where it points
    public static GameObject RotatingPlate(int x, int y)
    {
        GameObject platform = new GameObject("Platform");
        platform.transform.position = new Vector3(x, 0, y);
        Child(platform, "Arrow").transform.localPosition = new Vector3(0, 0, 0.4f);
        GameObject plate = OnTile("RotatingPlate", x, y);
        plate.transform.parent = platform.transform;
        plate.AddComponent<RotateTrigger>();
        return platform;
    }

    // two teleport pads that send a character to each other's tile
    public static void Pads(int x1, int y1, int x2, int y2)
    {
        TeleportTile a = Pad(x1, y1), b = Pad(x2, y2);
        a.destination = b.transform;
        b.destination = a.transform;
    }

    // a teleport pad: a trigger with its own texture and an effect the pad switches
    static TeleportTile Pad(int x, int y)
    {
        GameObject go = OnTile("Teleport_" + x + "_" + y, x, y);
        go.AddComponent<MeshRenderer>();
        GameObject fx = Child(go, "TeleportFX");
        TeleportTile pad = go.AddComponent<TeleportTile>();
        pad.enabledTeleportTexture = Resources.Load("Core/Teleport/teleport_on") as Texture2D;
        pad.disabledTeleportTexture = Resources.Load("Core/Teleport/teleport_off") as Texture2D;
        // the scene file's value of the pad's hidden effect
        typeof(TeleportTile).GetField("mFxObject", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pad, fx);
        return pad;
    }

    // a totem standing on a tile: it locks the tile and is pushed ahead by a character running into it
    public static GameObject Totem(int x, int y)
    {
        GameObject go = OnTile("Totem", x, y);
        go.layer = TotemLayer;
        go.AddComponent<AudioSource>();
        go.AddComponent<TotemController>().movementSpeed = 0.8f;   // the pushing character's pace (TotemMoving)
        go.AddComponent<TotemDynamicCollision>();
        return go;
    }

    // a sleeping monster on a tile with the components its prefab carries; it wakes for the two characters and
    // dies from a hit only when the character it attacks holds its bullet
    public static GameObject Monster(int x, int y, GameObject bullet)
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

    // a trigger that shows the level bubbles of a level story (MessageManager) when a character walks onto it
    public static BubbleLauncher BubbleLauncher(int x, int y, int storyIndex)
    {
        BubbleLauncher launcher = OnTile("BubbleLauncher", x, y).AddComponent<BubbleLauncher>();
        launcher.messageIndex = storyIndex;
        return launcher;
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

    // an object standing on a tile, felt by what comes onto the tile
    public static GameObject OnTile(string name, int x, int y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, y);
        Trigger(go, new Vector3(0.8f, 1, 0.8f), new Vector3(0, 0.5f, 0));
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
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

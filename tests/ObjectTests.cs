using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Jobs J28..J30 and J33: the level objects on small levels built in the test, played through the engine's pointer.
public class ObjectTests : LevelTest
{
    /// <summary>
    /// The heroine stands on (0,2), and the second character stands on (8,5).
    /// </summary>
    static readonly string[] Row = {
        "........2",
        ".........",
        ".........",
        "1........",
        ".........",
        "........." };

    // the trap highlights on the board: "x:y Green" or "x:y Red"
    static string Highlights()
    {
        // Each highlight hangs under a tile named "Tile_x_y"; Substring(5) cuts "Tile_", so
        // "Tile_1_2" gives "1:2". Any highlight whose name lacks "Green" counts as Red. The sort
        // keeps the string independent of the order the highlights were made in.
        return string.Join(", ", Engine.Objects.Where(o => o.name.StartsWith("Blocked")).Select(o => o.transform.parent.name.Substring(5).Replace('_', ':')
            + " " + (o.name.Contains("Green") ? "Green" : "Red")).OrderBy(h => h));
    }

    // water (1,2), fire (2,2) and lightning (3,2) in a row from the heroine: the drawn path follows the traps' rules
    // with its highlights, which go when she runs; running onto a trap ends as the path showed
    [Theory]
    [InlineData(new[] { 0, 2, 1, 2, 2, 2, 3, 2, 4, 2 }, "1:2 Green, 2:2 Green, 3:2 Green", 5, "Idle")]           // wet over fire, dry over lightning
    [InlineData(new[] { 0, 2, 0, 3, 1, 3, 2, 3, 2, 2, 2, 1 }, "1:2 Green, 2:2 Red", 6, "DeathFromFire")]         // dry onto fire, water shown
    [InlineData(new[] { 0, 2, 1, 2, 1, 1, 2, 1, 3, 1, 3, 2, 4, 2 }, "1:2 Green, 2:2 Green, 3:2 Red", 6, "DeathFromElectric")] // wet onto lightning: refused beyond
    public void J28_APathAcrossFireLightningAndWaterFollowsTheirRulesAndRunningOntoThemEndsAsShown(int[] path, string highlights, int length, string state)
    {
        StartLevel(Row, () => { StandInLevel.Trap("WaterTrap", 1, 2); StandInLevel.Trap("FireTrap", 2, 2); StandInLevel.Trap("LightingTrap", 3, 2); });
        GameObject heroine = Player(1);
        // The drag ends without a release, so these checks see the path and highlights before the
        // run starts.
        Vector2 end = PressAndDrag(path);
        Assert.Equal(highlights, Highlights());
        // In the third case, seven points are dragged, but the step beyond the red lightning tile
        // is refused, so the path keeps 6.
        Assert.Equal(length, heroine.GetComponent<PathManager>().path.Count);

        // Releasing the pointer starts the run, and the highlights must go at once.
        Engine.PointerUp(end.x, end.y);
        Assert.Equal("", Highlights());
        Engine.Wait(2);
        Assert.Equal(state, heroine.GetComponent<MainPlayerFSM>().state);
        Engine.Wait(2);
        Assert.Equal(state == "Idle", heroine.activeSelf);   // a death ends the level
    }

    // a tile's highlights stack up: taking the top one off shows the one below again
    [Fact]
    public void RemovingATileHighlightShowsTheOneBelow()
    {
        StartLevel(Row);
        // Board rows run y = 0..5, so (5,5) is a tile on this level.
        LoaderLightingTile loader = GameObject.Find("Tile_5_5").AddComponent<LoaderLightingTile>();
        loader.loadLightingTileForObject("Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
        loader.loadLightingTileForObject("Core/prefabs/LightingTile/BlockedRedLightingTileWithArrow");
        // This takes off the red highlight added last, which leaves the green one below it.
        loader.deleteObjectLightingTile();
        // The highlights are read only after a frame has run.
        Engine.Frames(1);
        Assert.Equal("5:5 Green", Highlights());
    }

    // an item trap over a pit (2,2): the key picked up on (1,2) is taken and she runs on, the pit falling behind her;
    // without the key the trap stops her on the pit, which drops her after its delay: the level is lost
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J28_AnItemTrapTakesTheKeyOrStopsHerOnAPitThatDropsHer(bool withKey)
    {
        GameObject key = null;
        StartLevel(Row, () =>
        {
            // Without the key, a bare "Key" object stands in, which never lies on the board, so
            // she can't pick it up.
            key = withKey ? StandInLevel.Key(1, 2) : new GameObject("Key");
            StandInLevel.ItemTrap(2, 2, key);
            StandInLevel.Pit(2, 2);
        });
        GameObject heroine = Player(1);
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2);
        Engine.Wait(1.2f);
        Assert.False(heroine.GetComponent<Backpack>().hasItem(key));
        // With the key, she has run on to (4,2) by now; without it, she stands on the pit at x =
        // 2, not yet fallen.
        Assert.Equal(withKey ? 4 : 2, heroine.transform.position.x);
        Assert.Equal(0, heroine.transform.position.y);

        Engine.Wait(0.5f);   // the pit's delay after she stepped on it
        Assert.True(GameObject.Find("Tile_2_2").transform.position.y < 0);
        // With the key, she is past the pit when it drops, so she stays at height 0.
        Assert.Equal(withKey, heroine.transform.position.y == 0);
        Engine.Wait(2);
        Assert.Equal(withKey, heroine.activeSelf);
    }

    // the wooden bridge on (1,2) breaks behind her; with magic on, touching the tile under it rebuilds it for money
    [Fact]
    public void J29_ABridgeCollapsesBehindHerAndMagicRebuildsItForMoney()
    {
        StartLevel(Row, () => StandInLevel.Bridge(1, 2));
        BridgeTrap bridge = GameObject.Find("Bridge").GetComponent<BridgeTrap>();
        Tile under = GameObject.Find("Tile_1_2").GetComponent<Tile>();
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2);
        Engine.Wait(1);
        Assert.True(bridge.getIsBridgeDestroyed());
        Assert.True(under.impassable);

        // The rebuild costs exactly these 100, which is why the money ends at 0.
        StatisticManager.sharedInstance.increaseMoney(100);
        // The magic toggle appears only after a GUI frame, and it must be the only toggle on
        // screen.
        Engine.Frames(1);
        GuiControl magic = Engine.Controls.Single(c => c.Kind == "Toggle");
        Engine.Click(magic.Rect.center.x, magic.Rect.center.y);
        Vector2 p = OnScreen(1, 2);
        Engine.PointerDown(p.x, p.y);
        Engine.PointerUp(p.x, p.y);
        Assert.False(bridge.getIsBridgeDestroyed());
        Assert.Equal(0, StatisticManager.sharedInstance.getMoney());
        // Magic is switched off again after one use.
        Assert.False(GameController.sharedInstance().isMagicItemActivated);
        Engine.Wait(1.1f);   // the rebuilding animation
        Assert.False(under.impassable);
        Assert.NotNull(GameObject.Find("1_brige_wood_anim(Clone)"));
    }

    // she stops on a bridge of two tiles ((1,2) and (2,2); a path's last step onto a bridge is not taken): it breaks
    // under her and she falls, unless a monster stands on its other tile
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J29_ABridgeCollapsesUnderHerWhenSheStandsStillUnlessAMonsterIsOnIt(bool monster)
    {
        StartLevel(Row, () =>
        {
            // The bridge is stretched over two tiles along x, (1,2) and (2,2).
            BridgeTrap trap = StandInLevel.Bridge(1, 2);
            trap.tilesCount = 2;
            trap.isHorizontalBridge = true;
            BoxCollider box = trap.GetComponent<BoxCollider>();
            // The collider's centre moves half a tile toward +x, and with a length of 1.8 it
            // reaches from -0.4 to 1.4 in the bridge's space, over both tiles.
            box.center = new Vector3(0.5f, 0, 0);
            box.size = new Vector3(1.8f, 1, 0.8f);
            if (monster)
            {
                GameObject mob = new GameObject("Monster");
                mob.transform.position = new Vector3(2, 0, 2);
                // Unity reports a contact between two colliders only if one of them has a
                // Rigidbody; making it kinematic keeps physics from moving the monster.
                mob.AddComponent<Rigidbody>().isKinematic = true;
                mob.AddComponent<BoxCollider>();
                mob.AddComponent<MonsterBridgeFSM>();
            }
        });
        GameObject heroine = Player(1);
        // The last step onto (2,2) is not taken, so she stops on (1,2).
        DrawPath(0, 2, 1, 2, 2, 2);
        Engine.Wait(3.5f);
        Assert.Equal(monster ? "Idle" : "FallingOnTheBridge", heroine.GetComponent<MainPlayerFSM>().state);
        Assert.Equal(monster, heroine.transform.position.y == 0);
        Assert.Equal(!monster, GameObject.Find("Bridge").GetComponent<BridgeTrap>().getIsBridgeDestroyed());
        Engine.Wait(2);
        Assert.Equal(monster, heroine.activeSelf);
    }

    // the key on (1,2) opens the door between (3,2) and (4,2) when she reaches it and is used up; a closed door
    // stops her run
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J30_AKeyOpensItsDoorAndIsUsedUpAClosedDoorStopsTheRun(bool withKey)
    {
        GameObject key = null;
        DoorFSM door = null;
        // Without the key, a bare "KeyItem" object stands in, and it is never on the board.
        StartLevel(Row, () => { key = withKey ? StandInLevel.Key(1, 2) : new GameObject("KeyItem"); door = StandInLevel.Door(3, 4, 2, key); });
        GameObject heroine = Player(1);
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2, 5, 2);
        Engine.Wait(2);
        // A closed door stops her on (3,2), the tile before it.
        Assert.Equal(withKey ? 5 : 3, heroine.transform.position.x);
        Assert.Equal(withKey ? "Opened" : "Closed", door.state);
        // Either way, the backpack ends without the key, because it is used up or was never picked
        // up.
        Assert.False(heroine.GetComponent<Backpack>().hasItem(key));
    }

    // the companion holds the plate on (2,2) down: the door between (4,2) and (5,2) stays open while she is on it and
    // the heroine goes through, onto a rotating plate that turns its parent; the companion leaves: the door closes
    [Fact]
    public void J30_APressurePlateHoldsItsDoorOpenAndARotatingPlateTurnsItsParent()
    {
        DoorFSM door = null;
        GameObject rotor = null;
        // The heroine stands on (3,3), and the companion on (0,2); the first path moves the
        // companion onto the plate at (2,2).
        StartLevel(new[] { ".........", ".........", "...1.....", "2........", ".........", "........." }, () =>
        {
            door = StandInLevel.Door(4, 5, 2, null);
            StandInLevel.Plate(2, 2, door.gameObject);
            rotor = StandInLevel.RotatingPlate(6, 2);
        });
        Tile before = GameObject.Find("Tile_4_2").GetComponent<Tile>(), after = GameObject.Find("Tile_5_2").GetComponent<Tile>();
        // While the door is closed, its two tiles can't reach each other.
        Assert.False(before.isAccessibleTile(after));
        DrawPath(0, 2, 1, 2, 2, 2);
        Engine.Wait(1);
        Assert.Equal("TemporaryOpened", door.state);

        DrawPath(3, 3, 3, 2, 4, 2, 5, 2, 6, 2);
        Engine.Wait(2);
        Assert.Equal(new Vector3(6, 0, 2), Player(1).transform.position);
        // The angle is compared to three decimal places.
        Assert.Equal(270, rotor.transform.eulerAngles.y, 3);

        // The companion leaves the plate, so the door must close again.
        DrawPath(2, 2, 2, 3, 2, 4);
        Engine.Wait(1);
        Assert.Equal("Closed", door.state);
        Assert.False(before.isAccessibleTile(after));
    }

    // on her way: the key (1,2) goes into her own backpack; a jewel (2,2) flies up to the HUD into the shared one;
    // a rating (3,2) scores; a scroll (4,2) opens its window and stops time until OK, which scores too
    [Fact]
    public void J33_LootGoesIntoTheBackpacksRatingsScoreAndAScrollStopsTimeUntilOk()
    {
        GameObject key = null, jewel = null;
        StartLevel(Row, () =>
        {
            key = StandInLevel.Key(1, 2);
            jewel = StandInLevel.Jewel(2, 2);
            StandInLevel.Rating(3, 2, 10);
            StandInLevel.Scroll(4, 2, 5);
        });
        GameObject heroine = Player(1);
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2, 5, 2, 6, 2);
        // After 0.6 s, the key is in her backpack and the jewel's flight to the HUD is showing.
        Engine.Wait(0.6f);
        Assert.True(heroine.GetComponent<Backpack>().hasItem(key));
        Assert.True(GameObject.Find("FX").activeSelf);
        Engine.Wait(0.4f);
        Assert.True(GameController.sharedInstance().GetComponent<Backpack>().hasItem(jewel));
        // The jewel is counted 1 time, not once per GUI call.
        Assert.Equal(1u, GameController.sharedInstance().GetComponent<Backpack>().getItemMap()[jewel]);   // once, not on every GUI call
        Assert.Equal(604, Engine.Find("Items/jewel").Rect.x);     // the HUD's shared slot
        Assert.Equal(10, ScoresManager.instance.levelScore);

        Engine.Wait(0.2f);
        Assert.NotNull(Engine.Find("History"));
        // The scroll window sets the time scale to 0, so a wait of 1 s must leave her where she
        // stopped.
        Assert.Equal(0, Time.timeScale);
        Vector3 stopped = heroine.transform.position;
        Engine.Wait(1);
        Assert.Equal(stopped, heroine.transform.position);
        Engine.ClickControl("OK");
        Assert.Equal(1, Time.timeScale);
        // The score is 15: 10 from the rating and 5 from the scroll once OK is pressed.
        Assert.Equal(15, ScoresManager.instance.levelScore);
        Engine.Wait(1);
        // After OK, she goes on to the end of the path at (6,2).
        Assert.Equal(new Vector3(6, 0, 2), heroine.transform.position);
    }
}

using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Jobs J31 (teleports), J32 (totems) and J34 (monsters), on small levels built in the test.
public class MoverTests : LevelTest
{
    static readonly string[] Row = {
        "........2",
        ".........",
        ".........",
        ".........",
        "1........",
        "........." };

    static Tile TileAt(int x, int y) { return TileMap.getSingleton().getTileAt((uint)x, (uint)y); }

    static void SetHidden(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // an object standing on a tile, felt by what comes onto the tile
    static GameObject OnTile(string name, int x, int y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, y);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.8f, 1, 0.8f);
        box.center = new Vector3(0, 0.5f, 0);
        return go;
    }

    // a teleport pad on a tile: a trigger with its own texture and an effect the pad switches
    static TeleportTile Pad(int x, int y)
    {
        GameObject go = OnTile("Teleport_" + x + "_" + y, x, y);
        go.AddComponent<MeshRenderer>();
        GameObject fx = new GameObject("TeleportFX");
        fx.transform.parent = go.transform;
        TeleportTile pad = go.AddComponent<TeleportTile>();
        pad.enabledTeleportTexture = Resources.Load("Core/Teleport/teleport_on") as Texture2D;
        pad.disabledTeleportTexture = Resources.Load("Core/Teleport/teleport_off") as Texture2D;
        SetHidden(pad, "mFxObject", fx);
        return pad;
    }

    static void Pads(int x1, int y1, int x2, int y2)
    {
        TeleportTile a = Pad(x1, y1), b = Pad(x2, y2);
        a.destination = b.transform;
        b.destination = a.transform;
    }

    static bool IsOn(string pad)
    {
        GameObject go = GameObject.Find(pad);
        return go.transform.Find("TeleportFX").gameObject.activeSelf
            && go.GetComponent<Renderer>().material.mainTexture.name.EndsWith("teleport_on");
    }

    // a totem standing on a tile: it locks the tile and is pushed by a character running into it
    static GameObject Totem(int x, int y)
    {
        GameObject go = OnTile("Totem", x, y);
        go.layer = StandInLevel.TotemLayer;
        go.AddComponent<AudioSource>();
        go.AddComponent<TotemController>().movementSpeed = 0.8f;   // the pushing character's pace (TotemMoving)
        go.AddComponent<TotemDynamicCollision>();
        return go;
    }

    [Fact]
    public void J31_ACharacterOnAPadArrivesOnItsPartnersTileAndGoesOnFromThere()
    {
        StartLevel(Row, () => Pads(2, 1, 6, 1));
        Engine.Wait(0.5f);
        Assert.True(IsOn("Teleport_2_1"));
        DrawPath(0, 1, 1, 1, 2, 1);
        Engine.Wait(1);
        Assert.Equal(new Vector3(6, 0, 1), Player(1).transform.position);
        Assert.Equal("Idle", Player(1).GetComponent<MainPlayerFSM>().state);

        DrawPath(6, 1, 7, 1, 8, 1);
        Engine.Wait(1);
        Assert.Equal(new Vector3(8, 0, 1), Player(1).transform.position);
    }

    [Fact]
    public void APadWhosePartnersTileIsBlockedStaysOffAndKeepsTheCharacter()
    {
        StartLevel(Row, () => { Pads(2, 1, 6, 1); Totem(6, 1); });
        DrawPath(0, 1, 1, 1, 2, 1);
        Engine.Wait(1);
        Assert.Equal(new Vector3(2, 0, 1), Player(1).transform.position);
        Assert.False(IsOn("Teleport_2_1"));
        Assert.False(IsOn("Teleport_6_1"));
    }

    [Fact]
    public void J32_RunningIntoATotemPushesItAheadOverLockedTilesUntilABlockedTile()
    {
        StartLevel(new[] {
            ".........",
            ".........",
            ".........",
            ".........",
            "1....2...",
            "........." }, () => Totem(2, 1));
        DrawPath(0, 1, 1, 1, 2, 1, 3, 1, 4, 1, 5, 1, 6, 1);   // on through the second character's tile
        Engine.Wait(4);
        Assert.Equal(new Vector3(4, 0, 1), GameObject.Find("Totem").transform.position);
        Assert.Equal(new Vector3(3, 0, 1), Player(1).transform.position);
        Assert.Equal(new[] { false, false, false, true },   // the tiles it left are free again
                     new[] { 1, 2, 3, 4 }.Select(x => TileAt(x, 1).totemLocked));
        Assert.True(TileAt(4, 1).locked);
    }

    static GameObject Spear()
    {
        GameObject spear = new GameObject("Spear");
        spear.AddComponent<Item>().itemTexture = Resources.Load("Core/UI/Items/spear") as Texture2D;
        return spear;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J34_ASleepingMonsterWakesNextToTheHeroineChasesHerRoundARockAndAttacks(bool holdsItsBullet)
    {
        GameObject spear = null, monster = null;
        StartLevel(new[] {
            "........2",
            ".........",
            "...#.....",
            "1........",
            ".........",
            "........." }, () => monster = Monster(2, 3, spear = Spear()));
        if (holdsItsBullet)
            Player(1).SendMessage("pickUpItem", spear);
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2);   // past the monster's side
        Engine.Wait(3);
        Assert.Equal(new Vector3(3, 0, 2), monster.transform.position);   // round the rock, next to her
        Engine.Wait(2);
        if (holdsItsBullet)
        {
            Assert.False(monster);
            Assert.Equal("Idle", Player(1).GetComponent<MainPlayerFSM>().state);
            Assert.False(TileAt(3, 2).locked);
        }
        else
        {
            Assert.Null(Player(1));
            Assert.Contains(Services.Analytics.Events, e => e.Name.StartsWith("level_lose"));
        }
    }

    [Fact]
    public void AMonsterWhoseTargetGetsOutOfReachWalksHomeAndSleepsAgain()
    {
        GameObject monster = null;
        StartLevel(new[] {
            "........2",
            ".........",
            ".........",
            "1........",
            ".........",
            "......F.." }, () => monster = Monster(1, 3, null));
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2, 5, 2, 6, 2, 7, 2, 8, 2, 8, 1, 8, 0, 7, 0, 6, 0);   // past it, on to the exit
        Engine.Wait(5);
        Assert.Equal("FollowBack", monster.GetComponent<MobAI>().state);
        Assert.NotNull(GameObject.Find("temporaryStarMarker(Clone)"));
        Engine.Wait(3);
        Assert.Equal(new Vector3(1, 0, 3), monster.transform.position);
        Assert.Equal("SeekingTarget", monster.GetComponent<MobAI>().state);
        Assert.Null(GameObject.Find("temporaryStarMarker(Clone)"));
    }

    [Fact]
    public void AMonsterStruckByLightningDiesAndFreesItsTile()
    {
        GameObject monster = null;
        StartLevel(Row, () => monster = Monster(4, 3, null));
        FSMUtil.fireEvent(monster, "OnLighting");   // the event of the scene's lightning: nothing in the scripts sends it
        Assert.True(monster.transform.Find("Lightning").GetComponent<Renderer>().enabled);
        Engine.Wait(2);
        Assert.False(monster);
        Assert.False(TileAt(4, 3).locked);
    }

    [Fact]
    public void TheMonstersSearchTakesTheShortestWayRoundBlockedTiles()
    {
        StandInLevel.Board(
            ".........",
            "..#......",
            "..#......",
            "..#......",
            "..#......",
            ".........");
        var path = new GameObject("Monster").AddComponent<SearchPathComponent>().StartSearch(TileAt(1, 2), TileAt(3, 2));
        Assert.Equal(new[] { "3:2", "3:1", "3:0", "2:0", "1:0", "1:1" },   // from the goal back to the first step
                     path.Select(node => node.SelectedTile.locationX + ":" + node.SelectedTile.locationY));
    }
}

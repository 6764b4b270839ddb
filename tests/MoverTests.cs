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
                     new[] { 1, 2, 3, 4 }.Select(x => GameObject.Find("Tile_" + x + "_1").GetComponent<Tile>().totemLocked));
        Assert.True(GameObject.Find("Tile_4_1").GetComponent<Tile>().locked);
    }
}

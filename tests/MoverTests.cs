/*
 * Builds small boards from rows of characters, lets the heroine run along paths drawn with
 * DrawPath, and checks where she, her partner and the moving objects end up. Teleport pads, totems
 * and monsters are placed by the StandInLevel callback passed to StartLevel. Helpers read tiles by
 * coordinate and a pad's lit state from its effect child and texture. The last test calls the
 * monster's path search directly on a walled board.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Jobs J31 (teleports), J32 (totems) and J34 (monsters), on small levels built in the test.
public class MoverTests : LevelTest
{
    /// <summary>
    /// Strings run from top to bottom, so this fifth string is y = 1: the heroine ('1') starts on
    /// (0,1) and the second character ('2') on (8,5).
    /// </summary>
    static readonly string[] Row = {
        "........2",
        ".........",
        ".........",
        ".........",
        "1........",
        "........." };

    /// <summary>
    /// The board is read through TileMap with unsigned coordinates, so tests pass only in-range
    /// values.
    /// </summary>
    static Tile TileAt(int x, int y) { return TileMap.getSingleton().getTileAt((uint)x, (uint)y); }

    static bool IsOn(string pad)
    {
        GameObject go = GameObject.Find(pad);
        // A pad counts as on only if its effect child is active and its texture is the teleport_on
        // one.
        return go.transform.Find("TeleportFX").gameObject.activeSelf
            && go.GetComponent<Renderer>().material.mainTexture.name.EndsWith("teleport_on");
    }

    [Fact]
    public void J31_ACharacterOnAPadArrivesOnItsPartnersTileAndGoesOnFromThere()
    {
        StartLevel(Row, () => StandInLevel.Pads(2, 1, 6, 1));
        Engine.Wait(0.5f);
        Assert.True(IsOn("Teleport_2_1"));
        DrawPath(0, 1, 1, 1, 2, 1);
        Engine.Wait(1);
        // Positions are (x, 0, y). She leaves pad (2,1) on its partner (6,1) and stands there
        // idle.
        Assert.Equal(new Vector3(6, 0, 1), Player(1).transform.position);
        Assert.Equal("Idle", Player(1).GetComponent<MainPlayerFSM>().state);

        // The next path starts from the partner's tile, which shows she really is there.
        DrawPath(6, 1, 7, 1, 8, 1);
        Engine.Wait(1);
        Assert.Equal(new Vector3(8, 0, 1), Player(1).transform.position);
    }

    [Fact]
    public void APadWhosePartnersTileIsBlockedStaysOffAndKeepsTheCharacter()
    {
        // A totem on the partner tile blocks the jump, so she stays on (2,1) and neither pad
        // lights.
        StartLevel(Row, () => { StandInLevel.Pads(2, 1, 6, 1); StandInLevel.Totem(6, 1); });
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
            "........." }, () => StandInLevel.Totem(2, 1));
        // The totem on (2,1) is pushed ahead of her until the second character on (5,1) blocks it
        // at (4,1), and she stops right behind it on (3,1).
        DrawPath(0, 1, 1, 1, 2, 1, 3, 1, 4, 1, 5, 1, 6, 1);   // on through the second character's tile
        Engine.Wait(4);
        Assert.Equal(new Vector3(4, 0, 1), GameObject.Find("Totem").transform.position);
        Assert.Equal(new Vector3(3, 0, 1), Player(1).transform.position);
        Assert.Equal(new[] { false, false, false, true },   // the tiles it left are free again
                     new[] { 1, 2, 3, 4 }.Select(x => TileAt(x, 1).totemLocked));
        Assert.True(TileAt(4, 1).locked);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J34_ASleepingMonsterWakesNextToTheHeroineChasesHerRoundARockAndAttacks(bool holdsItsBullet)
    {
        GameObject monster = null;
        StartLevel(new[] {
            "........2",
            ".........",
            "...#.....",
            "1........",
            ".........",
            "........." }, () => {
                // The rock ('#') sits on (3,3). The monster starts on (2,3), beside her row y = 2.
                monster = StandInLevel.Monster(2, 3, StandInLevel.Loot("Spear", "spear", 1, holdsItsBullet ? 2 : 0));   // on her way or not
                Player(1).animation.clip.length = 3;   // her default clip is longer than the shoot clip (1 s), which times her shot
            });
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2);   // past the monster's side
        Engine.Wait(3);
        // The rock blocks the monster's direct way, so it reaches her side by going round it to
        // (3,2).
        Assert.Equal(new Vector3(3, 0, 2), monster.transform.position);   // round the rock, next to her
        Engine.Wait(2);
        if (holdsItsBullet)
        {
            // Unity's overloaded bool is false for a destroyed object: she shot the monster and
            // its tile is freed.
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

    // the heroine's way along row 2 passes a monster on (1,3)
    static readonly string[] PastAMonster = {
        "........2",
        ".........",
        ".........",
        "1........",
        ".........",
        "......F.." };

    [Fact]
    public void AMonsterWhoseTargetGetsOutOfReachWalksHomeAndSleepsAgain()
    {
        GameObject monster = null;
        StartLevel(PastAMonster, () => monster = StandInLevel.Monster(1, 3, null));
        // She runs away along row 2 and up column 8 to (6,0), far from the monster's start.
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2, 5, 2, 6, 2, 7, 2, 8, 2, 8, 1, 8, 0, 7, 0, 6, 0);   // past it, on to the exit
        Engine.Wait(5);
        Assert.Equal("FollowBack", monster.GetComponent<MobAI>().state);
        Assert.NotNull(GameObject.Find("temporaryStarMarker(Clone)"));
        Engine.Wait(3);
        // It returns to its starting tile (1,3) and goes back to seeking, and its star marker is
        // removed.
        Assert.Equal(new Vector3(1, 0, 3), monster.transform.position);
        Assert.Equal("SeekingTarget", monster.GetComponent<MobAI>().state);
        Assert.Null(GameObject.Find("temporaryStarMarker(Clone)"));
    }

    // she crosses a lightning trap dry; the monster that follows her onto it is struck and dies, freeing its tile
    [Fact]
    public void J34_AMonsterFollowingHerOntoALightningTrapIsStruckAndDies()
    {
        GameObject monster = null;
        StartLevel(PastAMonster, () => { monster = StandInLevel.Monster(1, 3, null); StandInLevel.Trap("LightingTrap", 3, 2); });
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2, 5, 2, 6, 2);
        Engine.Wait(3.5f);
        // The monster steps onto the trap on (3,2) behind her and is struck.
        Assert.Equal("LightingAttack", monster.GetComponent<MobAI>().state);
        Engine.Wait(2);
        Assert.False(monster);
        Assert.False(TileAt(3, 2).locked);
        Assert.Equal("Idle", Player(1).GetComponent<MainPlayerFSM>().state);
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
        // The wall at x = 2 covers y = 1 to 4. Going round it below takes 6 steps, while going
        // round above would take 8.
        var path = new GameObject("Monster").AddComponent<SearchPathComponent>().StartSearch(TileAt(1, 2), TileAt(3, 2));
        // The start tile (1,2) is not part of the result.
        Assert.Equal(new[] { "3:2", "3:1", "3:0", "2:0", "1:0", "1:1" },   // from the goal back to the first step
                     path.Select(node => node.SelectedTile.locationX + ":" + node.SelectedTile.locationY));
    }
}

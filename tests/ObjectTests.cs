using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Jobs J28..J30 and J33: the level objects on small levels built in the test, played through the engine's pointer.
public class ObjectTests : LevelTest
{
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
        return string.Join(", ", Engine.Objects.Where(o => o.name.StartsWith("Blocked")).Select(o => o.transform.parent.GetComponent<Tile>())
            .OrderBy(t => t.locationX).Select(t => t.locationX + ":" + t.locationY + " " + (t.GetComponentInChildren<MeshRenderer>().name.Contains("Green") ? "Green" : "Red")));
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
        Vector2 end = PressAndDrag(path);
        Assert.Equal(highlights, Highlights());
        Assert.Equal(length, heroine.GetComponent<PathManager>().path.Count);

        Engine.PointerUp(end.x, end.y);
        Assert.Equal("", Highlights());
        Engine.Wait(2);
        Assert.Equal(state, heroine.GetComponent<MainPlayerFSM>().state);
        Engine.Wait(2);
        Assert.Equal(state == "Idle", heroine.activeSelf);   // a death ends the level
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
            key = withKey ? StandInLevel.Key(1, 2) : new GameObject("Key");
            GameObject trap = new GameObject("ItemTrap");
            trap.transform.position = new Vector3(2, 0, 2);
            trap.AddComponent<BoxCollider>().isTrigger = true;
            trap.AddComponent<ItemTrap>().key = key;
            GameObject.Find("Tile_2_2").AddComponent<PitTrap>();
        });
        GameObject heroine = Player(1);
        DrawPath(0, 2, 1, 2, 2, 2, 3, 2, 4, 2);
        Engine.Wait(1.2f);
        Assert.False(heroine.GetComponent<Backpack>().hasItem(key));
        Assert.Equal(withKey ? 4 : 2, heroine.transform.position.x);
        Assert.Equal(0, heroine.transform.position.y);

        Engine.Wait(0.5f);   // the pit's delay after she stepped on it
        Assert.True(GameObject.Find("Tile_2_2").transform.position.y < 0);
        Assert.Equal(withKey, heroine.transform.position.y == 0);
        Engine.Wait(2);
        Assert.Equal(withKey, heroine.activeSelf);
    }
}

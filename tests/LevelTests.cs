using System;
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Jobs J21..J27: the level core, on small levels built in the test, played through the engine's pointer.
public class LevelTests : LevelTest
{
    /// <summary>
    /// Row 0 is y = 5, so character 2 stands at (0,3), the rock at (3,3), the heroine at (1,1) and
    /// the exit at (2,1).
    /// </summary>
    static readonly string[] Field = {
        ".........",
        ".........",
        "2..#.....",
        ".........",
        ".1F......",
        "........." };

    [Fact]
    public void J21_TheLevelStartsItsInterfaceReportsAndShowsItsStoryWithTimeStopped()
    {
        // Entered from the map, the flag under which the level's story is expected.
        SharedPreferences.setProperty("enter_from_map", true);
        StartLevel(Field);
        Assert.NotNull(Interface.GetComponent<GameModeUI>());
        // Only the first start of the level reports the _UNIQUE name. The restart below reports
        // plain level_started.
        Assert.Equal("level_started_UNIQUE", Analytics.Events.Single().Name);
        Assert.True(AdNetwork.BannerVisible);

        Engine.Wait(2);   // the camera comes down, then the story starts
        ReadTwoBubblesWithTimeStopped("Welcome to the temple", "Draw a path from Lara");

        Engine.LoadScene(Scene);
        Engine.Frames(3);
        Assert.Equal("level_started", Analytics.Events.Last().Name);
    }

    [Fact]
    public void J22_ADrawnPathGetsStepMarkersStopsAtARockAndRunsWhenLongEnough()
    {
        StartLevel(Field);
        GameObject heroine = Player(1);
        // The drag ends on the rock at (3,3), which is never added, so the path keeps four tiles.
        // The markers are sorted by name, since their creation order is not asserted.
        Vector2 p = PressAndDrag(1, 1, 1, 2, 2, 2, 3, 2, 3, 3);
        Assert.Equal(new[] { "1:1", "1:2", "2:2", "3:2" }, heroine.GetComponent<PathManager>().path.Select(t => t.locationX + ":" + t.locationY));
        Assert.Equal(new[] { "TYPE_BOTTOM_RIGHT(Clone)", "TYPE_CENTER_TOP(Clone)", "TYPE_LEFT_CENTER(Clone)", "TYPE_LEFT_RIGHT(Clone)" },
                     Engine.Objects.Where(o => o.name.StartsWith("TYPE_")).Select(o => o.name).OrderBy(n => n));
        Engine.PointerUp(p.x, p.y);
        Assert.Equal("Run", heroine.GetComponent<MainPlayerFSM>().state);
        Engine.Wait(1);
        // Grid (3,2) is world (3, 0, 2).
        Assert.Equal(new Vector3(3, 0, 2), heroine.transform.position);
        Assert.Equal("Idle", heroine.GetComponent<MainPlayerFSM>().state);
        Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("TYPE_"));

        // A path of only two tiles is too short: it is cleared and she stays idle.
        DrawPath(3, 2, 4, 2);
        Assert.Empty(heroine.GetComponent<PathManager>().path);
        Assert.Equal("Idle", heroine.GetComponent<MainPlayerFSM>().state);
    }

    // both characters walk to the exit, one after the other
    // the bubbles of a two-message story, one by one with time stopped, closed with Next; time runs again after
    static void ReadTwoBubblesWithTimeStopped(string first, string second)
    {
        // Time stays stopped while any bubble of the story is up.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Engine.Find(first));
        Engine.ClickControl("Next");
        Engine.Frames(1);
        Assert.Null(Engine.Find(first));
        Assert.NotNull(Engine.Find(second));
        Assert.Equal(0, Time.timeScale);
        Engine.ClickControl("Next");
        // No frame is run before this check: time resumes on the last click itself.
        Assert.Equal(1, Time.timeScale);
    }

    static void WinLevel()
    {
        // A direct step onto the exit would be too short to run (see J22), so the heroine goes
        // round by (1,2) and (2,2) to the exit at (2,1).
        DrawPath(1, 1, 1, 2, 2, 2, 2, 1);
        Engine.Wait(4);
        // Character 2 walks from (0,3) down to (0,0), across to (2,0) and up onto the exit.
        DrawPath(0, 3, 0, 2, 0, 1, 0, 0, 1, 0, 2, 0, 2, 1);
        Engine.Wait(5);
    }

    // a level entered from the main menu (the main game mode), with no idols left when the button has to buy one
    static void StartMainModeLevel(int idolsAfter, Action more = null)
    {
        SharedPreferences.setProperty("PrimaryGameMode", true);
        // A full bank holds 8 (the 8 of the cases), so this many uses leaves none and a restart
        // that costs an idol has to open the bank.
        if (idolsAfter == 0)
            for (int i = 0; i < IdolsManager.MAX_IDOLS_COUNT; i++)
                IdolsManager.sharedInstance.useIdol();
        StartLevel(Field, more);
    }

    // a window's button leads to the scene (after the loader) or opens the idol bank, and spends what it costs
    static void AssertButtonLeadsTo(string button, string scene, int idolsAfter)
    {
        Engine.ClickControl(button);
        Engine.Wait(2);
        if (scene == "IdolsBankWindow")
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(IdolsBankWindow)));
        else
            Assert.Equal(scene, Application.loadedLevelName);
        // Floored because the count is fractional while an idol refills.
        Assert.Equal(idolsAfter, Mathf.FloorToInt(IdolsManager.sharedInstance.idolsCount));
    }

    /// <summary>
    /// Active level index 1 is Level_1_2, so Next loads Level_1_3. Next and map cost nothing (8
    /// stay), restart costs one (7), and the idol restart with none left opens the bank.
    /// </summary>
    [Theory]
    [InlineData("btn_next", 8, "Level_1_3")]
    [InlineData("btn_map", 8, "MainMenu")]
    [InlineData("btn_restart", 7, Scene)]
    [InlineData("btn_restart_idol", 0, "IdolsBankWindow")]
    public void J23_BothCharactersAtTheExitWinTheLevelAndTheFinishWindowLeadsOn(string button, int idolsAfter, string scene)
    {
        MapManager.sharedInstance.setLevelActive(1);
        StartMainModeLevel(idolsAfter);
        GameObject treasure = new GameObject("Jewel");
        treasure.AddComponent<Item>().itemTexture = Resources.Load("Core/UI/Items/jewel") as Texture2D;
        // Picked up through the controller, the jewel goes to the shared items and counts as the
        // level's treasure (1).
        GameController.sharedInstance().SendMessage("pickUpItem", treasure);

        WinLevel();
        Assert.True(Interface.GetComponent<FinishWindow>().enabled);
        // The walks take 4 + 5 = 9 s, so the time reads 00:0x; the last digit is left open.
        Assert.NotNull(Engine.Find("Time: 00:0"));
        Assert.NotNull(Engine.Find("Core/UI/Items/jewel"));
        Assert.Equal(LevelState.Finished, MapManager.sharedInstance.stateForLevel(1));
        Assert.Equal(LevelState.Opened, MapManager.sharedInstance.stateForLevel(2));
        Assert.Equal(1, MapManager.sharedInstance.getTreasureForLevel(1));
        Assert.Single(Analytics.Events, e => e.Name.StartsWith("level_finish"));

        AssertButtonLeadsTo("FinishWindow/" + button, scene, idolsAfter);
    }

    // Next after the episode's last level (20) reports the "hard way" achievement and leads to the menu
    [Fact]
    public void J23_NextAfterTheEpisodesLastLevelReportsTheHardWay()
    {
        // Achievements are set up first so that finishing the episode can report one.
        AchivementManager.Instance.Initialize();
        // Index 19 is level 20, counted from zero just as index 1 is Level_1_2.
        MapManager.sharedInstance.setLevelActive(19);
        StartMainModeLevel(8);
        WinLevel();
        AssertButtonLeadsTo("FinishWindow/btn_next", "MainMenu", 8);
        Assert.Contains("Leaderboard: achievement hard_way", Engine.Log);
    }

    [Theory]
    [InlineData("btn_map", 8, "MainMenu")]
    [InlineData("btn_restart", 7, Scene)]
    [InlineData("btn_restart_idol", 0, "IdolsBankWindow")]
    public void J24_AFallIntoAPitLosesTheLevelAndTheDamageWindowLeadsOn(string button, int idolsAfter, string scene)
    {
        // The pit goes on (2,2), a tile of the heroine's path.
        StartMainModeLevel(idolsAfter, () => GameObject.Find("Tile_2_2").AddComponent<PitTrap>());
        DrawPath(1, 1, 1, 2, 2, 2);
        Engine.Wait(4);
        Assert.Null(Player(1));
        Assert.True(Interface.GetComponent<DamageWindow>().enabled);
        Assert.Contains(Analytics.Events, e => e.Name == "level_lose_UNIQUE");

        AssertButtonLeadsTo("DamageWindow/" + button, scene, idolsAfter);
    }

    /// <summary>
    /// Close resumes for free. Map and restart from the pause cost an idol, but map still leads to
    /// the menu with none left.
    /// </summary>
    [Theory]
    [InlineData("btn_close", 8, Scene)]
    [InlineData("PauseWindow/btn_map", 7, "MainMenu")]
    [InlineData("PauseWindow/btn_map", 0, "MainMenu")]
    [InlineData("PauseWindow/btn_restart", 7, Scene)]
    [InlineData("btn_restart_idol", 0, "IdolsBankWindow")]
    public void J25_ThePauseButtonStopsTheLevelAndThePauseWindowLeadsOn(string button, int idolsAfter, string scene)
    {
        StartMainModeLevel(idolsAfter);
        // Pausing at once stops her partway along the four tiles up to (1,4).
        DrawPath(1, 1, 1, 2, 1, 3, 1, 4);
        Engine.ClickControl("btn_pause");
        // Read after the pause, so an unchanged position after a second shows she is frozen.
        Vector3 stopped = Player(1).transform.position;
        Engine.Wait(1);
        Assert.True(Interface.GetComponent<PauseWindow>().enabled);
        Assert.Equal(stopped, Player(1).transform.position);

        AssertButtonLeadsTo(button, scene, idolsAfter);
        // Every button leaves time running again.
        Assert.Equal(1, Time.timeScale);
        // After close she finishes the path that was drawn before the pause.
        if (button == "btn_close")
            Assert.Equal(new Vector3(1, 0, 4), Player(1).transform.position);
    }

    static GameObject ItemWith(string texture)
    {
        GameObject item = new GameObject(texture);
        item.AddComponent<Item>().itemTexture = Resources.Load("Core/UI/Items/" + texture) as Texture2D;
        return item;
    }

    [Fact]
    public void J26_TheHudShowsMoneyPetsItemsFireTimerAndTurnsMagicOnForADestroyedBridge()
    {
        // The bridge lies at (1,2), on the path from (1,1) to (1,3).
        StartLevel(Field, () => StandInLevel.Bridge(1, 2));
        Player(1).SendMessage("pickUpItem", ItemWith("key"));
        GameController.sharedInstance().SendMessage("pickUpItem", ItemWith("jewel"));
        Player(1).SendMessage("isFireEnabled", true);
        DrawPath(1, 1, 1, 2, 1, 3);   // over the bridge, which breaks behind the heroine
        Engine.Wait(2);

        Assert.NotNull(Engine.Find("Player1_icon"));
        Assert.NotNull(Engine.Find("Player2_icon"));
        Assert.Equal(959, Engine.Find("Items/key").Rect.x);        // the heroine's own slot on the right
        Assert.Equal(604, Engine.Find("Items/jewel").Rect.x);      // the shared slots at the bottom
        Assert.Equal("00:03", Engine.Controls.Single(c => c.Kind == "Label" && c.Text.StartsWith("00:")).Text);
        GuiControl magic = Engine.Controls.Single(c => c.Kind == "Toggle");
        Assert.Equal("Core/UI/GameMode/magic_gray", magic.Texture);

        StatisticManager.sharedInstance.increaseMoney(80);   // below the 100 that magic takes: the grey toggle opens the bank
        Engine.Frames(1);
        Engine.Click(magic.Rect.center.x, magic.Rect.center.y);
        Assert.False(GameController.sharedInstance().isMagicItemActivated);
        Assert.Equal(80, StatisticManager.sharedInstance.getMoney());
        Assert.NotNull(GameObject.Find("BankWindow"));
        UnityEngine.Object.Destroy(GameObject.Find("BankWindow"));
        // 80 + 20 = 100, exactly the price: the toggle turns from grey to off and the click then
        // activates magic.
        StatisticManager.sharedInstance.increaseMoney(20);
        Engine.Frames(1);
        Assert.NotNull(Engine.Find("100"));
        Assert.NotNull(Engine.Find("Core/UI/GameMode/magic_off"));
        Engine.Click(magic.Rect.center.x, magic.Rect.center.y);
        Assert.True(GameController.sharedInstance().isMagicItemActivated);
        Assert.True(GameObject.Find("Glow").GetComponent<MeshRenderer>().enabled);
        Assert.True(GameObject.Find("Bridge").GetComponent<MagicItemForBridge>().enabled);
    }

    // the level's story up to message 30001's arrow over the tiles
    static void StoryToThePathArrow()
    {
        SharedPreferences.setProperty("enter_from_map", true);
        StartLevel(Field);
        Engine.Wait(2);
        Assert.Null(Engine.Find("Tutorial/arrow"));
        Engine.ClickControl("Next");   // message 10001 shows its arrow on the screen
        Engine.Frames(1);
        Assert.Equal(930, Engine.Find("Tutorial/arrow").Rect.x);
        Engine.ClickControl("Next");   // its end starts message 30001: an arrow over the tiles
        Engine.Frames(1);
        Assert.Null(Engine.Find("Tutorial/arrow"));
        // World z 2 places the arrow over tile row y = 2.
        Assert.Equal(2, GameObject.Find("TutorialArrow").transform.position.z);
    }

    [Fact]
    public void J27_TheStoryShowsTheTutorialArrowsAndDrawingAPathRemovesThePathArrow()
    {
        StoryToThePathArrow();
        // Pressing on a tile is enough; the path need not be finished.
        PressAndDrag(1, 1);
        Assert.Null(GameObject.Find("TutorialArrow"));
    }

    // the level restarted while the path arrow is up: the arrow goes with the level and paths start as before
    [Fact]
    public void APathStartsAsUsualAfterALevelLeftWithItsPathArrowUp()
    {
        StoryToThePathArrow();
        // Reloading the scene while the path arrow is up.
        Engine.LoadScene(Scene);
        Engine.Frames(3);
        // Three tiles, long enough to run; she ends at (2,2).
        DrawPath(1, 1, 1, 2, 2, 2);
        Engine.Wait(1);
        Assert.Equal(new Vector3(2, 0, 2), Player(1).transform.position);
    }

    // a character walking onto the launcher (2,2) of the teleports' level shows its story's bubbles one by one with
    // time stopped; after the last she runs on to the pad, which sends her beyond the wall
    [Fact]
    public void J21_ABubbleLauncherShowsEveryBubbleOfItsStoryWithTimeStopped()
    {
        Engine.LoadScene("Level_1_4");
        Engine.Wait(3);
        // The path crosses the launcher at (2,2) and ends on the pad at (3,2). Half a second
        // brings her onto the launcher.
        DrawPath(1, 2, 2, 2, 3, 2);
        Engine.Wait(0.5f);
        ReadTwoBubblesWithTimeStopped("A wall of stone", "Step onto the pad");
        Engine.Wait(1);
        Assert.Equal(new Vector3(6, 0, 2), Player(1).transform.position);
    }

    // the path grows only onto a neighbour of its end and shrinks when the finger goes back
    [Theory]
    [InlineData(new[] { 1, 1, 1, 2, 1, 3, 1, 2 })]   // back over the last tile
    [InlineData(new[] { 1, 1, 1, 2, 3, 2 })]         // a jump over a tile
    public void APathOnlyGrowsOntoTheNeighboursOfItsEnd(int[] xy)
    {
        // Both cases must leave only (1,1) and (1,2).
        StartLevel(Field);
        PressAndDrag(xy);
        Assert.Equal(new[] { "1:1", "1:2" }, Player(1).GetComponent<PathManager>().path.Select(t => t.locationX + ":" + t.locationY));
    }

    [Fact]
    public void CharactersReachingTheExitTogetherWinOnce()
    {
        // Both characters stand beside the exit at (2,1). Their four-tile paths, one through (2,2)
        // and one through (2,0), have equal length and arrive together.
        StartLevel(new[] {
            ".........",
            ".........",
            ".........",
            ".........",
            ".1F2.....",
            "........." });
        DrawPath(1, 1, 1, 2, 2, 2, 2, 1);
        DrawPath(3, 1, 3, 0, 2, 0, 2, 1);
        Engine.Wait(5);
        Assert.True(Interface.GetComponent<FinishWindow>().enabled);
        // Arriving together must report the finish only once.
        Assert.Single(Analytics.Events, e => e.Name.StartsWith("level_finish"));
    }
}

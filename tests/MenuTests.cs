/*
 * Drives the menu scene through the engine's simulated clicks and waits, and after each step
 * checks stored preferences, manager singletons and which windows exist. OpenMenu and ClickEpisode
 * wrap the recurring scene load and map click. ActivateEpisode sets up the paid jigsaw screen,
 * which SolvePuzzle then completes by dragging pieces. Two tests call ResetSingletons and then
 * OpenMenu again, to see which settings carry over into the second run. Gold balances start at 150
 * unless startEarnedMoney is set first: nothing is added before the 150 read in two tests, while
 * ActivateEpisode(600) leaves 100 after a 500 price.
 */
using System.Linq;
using JigsawPuzzle;
using Services;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Issue 3: main menu, settings, top bar, episode map, episode activation, level chooser, game mode 2 (J7..J13).
public class MenuTests : GameTest
{
    // the MainMenu scene on the screen of a MainMenuMode ("Episode", "MainMenu" = level chooser, null = main menu)
    static void OpenMenu(string mode)
    {
        // A null mode leaves whatever MainMenuMode is already stored, so the scene opens on the
        // main menu only when nothing was set before.
        if (mode != null)
            SharedPreferences.setProperty("MainMenuMode", mode);
        Engine.LoadScene("MainMenu");
        // The two frames let the loaded scene start up before the test looks for its controls.
        Engine.Frames(2);
    }

    static void ClickEpisode(int episode)
    {
        // Episodes are zero-based here but the map's controls are one-based, so episode 0 clicks
        // "episode_1".
        Engine.ClickControl("LevelMap/episode_" + (episode + 1));
        // One second covers the transition to the next screen.
        Engine.Wait(1);
    }

    [Fact]
    public void J7_play_sets_the_main_mode_and_shows_story_1000_only_the_first_time_around_the_ads()
    {
        OpenMenu(null);
        Assert.False(AdNetwork.BannerVisible);
        // The interstitial is checked after four seconds on the main menu, and no banner appears
        // there yet.
        Engine.Wait(4);
        Assert.Equal(1, AdNetwork.InterstitialsShown);
        Engine.ClickControl("MainMenu/btn_play");
        Engine.Wait(1);
        Assert.Equal(true, SharedPreferences.getProperty("PrimaryGameMode"));
        Assert.Null(GameObject.Find("MainMenu"));
        // The main menu is gone and the first story (1000) is on screen before any episode is
        // chosen.
        Assert.Equal(1000, Object.FindObjectOfType<DialogueScreen>().storyIndex);
        Engine.ClickControl("DialogueScreen/btn_close");
        Engine.Wait(1);
        Assert.NotNull(GameObject.Find("ChooseEpisode"));
        // The banner shows only once the episode map is reached.
        Assert.True(AdNetwork.BannerVisible);

        ResetSingletons();
        // Second run: the flag written by the first Play keeps story 1000 from showing, so Play
        // leads straight to the episode map.
        OpenMenu(null);
        Engine.ClickControl("MainMenu/btn_play");
        Engine.Wait(1);
        Assert.Null(Object.FindObjectOfType<DialogueScreen>());
        Assert.NotNull(GameObject.Find("ChooseEpisode"));
    }

    [Fact]
    public void J8_music_and_sound_stay_off_after_a_restart_and_the_facebook_switch_logs_in_and_out()
    {
        // A test account has to exist before the switch can log in.
        Facebook.SetAccount("1", "Ann");
        OpenMenu("Episode");
        // Each switch is named after its current state, so clicking "music_on" turns music off and
        // removes the music object.
        Engine.ClickControl("music_on");
        Engine.ClickControl("sound_on");
        Assert.False(SettingsManager.sharedInstance.isMusicOn);
        Assert.False(SettingsManager.sharedInstance.isSoundOn);
        Assert.Null(GameObject.Find("Ambient/Music"));

        // Clicking the off switch logs in, and clicking it again (now "facebook_on") logs out on
        // the service as well.
        Engine.ClickControl("facebook_off");
        Assert.True(FacebookManager.sharedInstance.fbIsLogged);
        Engine.ClickControl("facebook_on");
        Assert.False(FacebookManager.sharedInstance.fbIsLogged);
        Assert.False(Facebook.IsLoggedIn);

        ResetSingletons();
        OpenMenu(null);
        // After the reset both switches show off, and no ambient sound object is created.
        Assert.NotNull(Engine.Find("music_off"));
        Assert.NotNull(Engine.Find("sound_off"));
        Assert.Null(GameObject.Find("Ambient/AmbientSound"));
        Engine.ClickControl("music_off");
        // One frame is enough for the music object to come back.
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Ambient/Music"));
    }

    [Fact]
    public void J9_the_top_bar_shows_gold_idols_the_next_idol_and_rubins_and_opens_both_banks()
    {
        PlayerPrefs.SetInt("startEarnedMoney", 1);
        // startEarnedMoney is set first, so the balance shown is exactly the 420 added, with no
        // starting 150.
        StatisticManager.sharedInstance.increaseMoney(420);
        PlayerPrefs.SetInt("MapManager_RubinCount", 7);
        PlayerPrefs.SetFloat("IdolsManager_IdolsCount", 3.4163f);   // 3 idols, 750 s into the 4th (1050 s to go)
        PlayerPrefs.SetString("IdolsManager_lastSaveTime", System.DateTime.Now.ToString());
        OpenMenu("Episode");

        Assert.NotNull(Engine.Find("420"));
        Assert.Equal(3, Engine.Controls.Count(c => c.Texture == "Core/UI/TopMenu/idol"));
        GuiControl part = Engine.Find("TopMenu/idol_part");
        // The partial idol is drawn after the three whole ones, which are 28 px apart from x =
        // 689, so it sits at 689 + 84 = 773.
        Assert.Equal(689 + 3 * 28, part.Rect.x);
        Assert.InRange(part.Rect.height, 11, 12);
        // The 1050 s left until the next idol are 17.5 minutes and are shown as 17.
        Assert.NotNull(Engine.Find("Next idol in 17min"));
        Assert.NotNull(Engine.Find("TopMenu/rubin"));
        Assert.Contains(Engine.Controls, c => c.Owner == "TopMainMenuElements" && c.Text == "7");

        Engine.ClickControl("btn_bank");
        Assert.NotNull(GameObject.Find("BankWindow"));
        // The bank window is destroyed directly rather than through a close control, and two
        // frames pass because Unity destroys objects only at the end of the frame.
        Object.Destroy(GameObject.Find("BankWindow"));
        Engine.Frames(2);
        Engine.ClickControl("LevelMap/btn_exit");
        Engine.Wait(1);
        Engine.ClickControl("btn_idol_plus");
        Assert.NotNull(GameObject.Find("IdolsBankWindow"));
    }

    [Fact]
    public void J10_an_open_episode_opens_its_levels_and_a_bought_one_is_paid_in_gold_and_opened()
    {
        // 150 at the start plus 450 gives 600, enough for the 500 price and leaving the 100
        // checked after the unlock.
        StatisticManager.sharedInstance.increaseMoney(450);
        PlayerPrefs.SetInt("level_0_start", 1);   // the level chooser's first story seen
        OpenMenu("Episode");
        ClickEpisode(0);
        Assert.Null(GameObject.Find("ChooseEpisode"));
        Assert.NotNull(GameObject.Find("ChooseLevel"));

        Engine.ClickControl("ChooseLevel/btn_exit");
        Engine.Wait(1);
        ClickEpisode(1);
        Assert.NotNull(Engine.Find("Open this episode for 500 gold?"));
        Engine.ClickControl("btn_unlock");
        Engine.Wait(1);
        // 600 − 500 = 100.
        Assert.Equal(100, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(EpizodeState.OPENED, MapManager.sharedInstance.stateEpizode(1));
        Assert.Equal(LevelState.Opened, MapManager.sharedInstance.stateForLevel(0));
        // Buying an episode also makes it the active one and moves on to its level chooser.
        Assert.Equal(1, MapManager.sharedInstance.getActiveEpizode());
        Assert.NotNull(GameObject.Find("ChooseLevel"));
    }

    [Fact]
    public void A_locked_episode_only_sounds_and_one_without_the_gold_stays_for_sale()
    {
        OpenMenu("Episode");
        // Episode index 2 is locked: clicking it only plays a sound and opens no unlock window.
        ClickEpisode(2);
        Assert.Contains("Core/Sound/episode_locked", Engine.SoundsPlayed);
        Assert.Null(GameObject.Find("UnlockEpizodeWindow(Clone)"));

        ClickEpisode(1);
        // With only the starting 150 gold, the 500 price gets the no-money message instead of the
        // unlock offer.
        Assert.NotNull(Engine.Find(LocalizationText.GetText("noMoneyText")));
        Engine.ClickControl("btn_ok");
        Engine.Wait(1);
        Assert.Null(Engine.Find("btn_unlock"));
        // OK closes the message without charging, and the episode keeps its VOLNO state.
        Assert.Equal(150, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(EpizodeState.VOLNO, MapManager.sharedInstance.stateEpizode(1));
        Assert.NotNull(GameObject.Find("ChooseEpisode"));
    }

    [Fact]
    public void With_the_rubins_an_episode_for_sale_opens_at_once_and_the_one_before_counts_as_finished()
    {
        // Thirty rubins are enough to open episode index 1 with no dialog and no gold spent.
        PlayerPrefs.SetInt("MapManager_RubinCount", 30);
        OpenMenu("Episode");
        ClickEpisode(1);
        Assert.Null(GameObject.Find("UnlockEpizodeWindow(Clone)"));
        Assert.Equal(EpizodeState.OPENED, MapManager.sharedInstance.stateEpizode(1));
        // Opening the next episode this way marks episode 0 as FINISHED.
        Assert.Equal(EpizodeState.FINISHED, MapManager.sharedInstance.stateEpizode(0));
        Assert.Equal(150, StatisticManager.sharedInstance.getMoney());
        Assert.NotNull(GameObject.Find("ChooseLevel"));
    }

    // the episode activation screen in the menus' scene (in place of the episode map), for episode 2 (500 gold),
    // paid for with Start and Yes
    static void ActivateEpisode(int gold)
    {
        // Index 1 is the second episode, the one priced at 500.
        MapManager.sharedInstance.setActiveEpizode(1);
        // With startEarnedMoney set the balance is exactly the gold passed in, so 600 leaves 100
        // and 500 leaves 0.
        PlayerPrefs.SetInt("startEarnedMoney", 1);
        StatisticManager.sharedInstance.increaseMoney(gold);
        OpenMenu("Episode");
        // The episode map is removed and the activation prefab is loaded in its place, rather than
        // reached through the menus.
        Object.Destroy(GameObject.Find("ChooseEpisode"));
        Object.Instantiate(Resources.Load("Core/prefabs/ActivationOfTheEpisode"));
        Engine.Frame();
        Engine.ClickControl("Start");
        Engine.Frame();
        // Start asks for confirmation, and Yes takes the gold.
        Assert.NotNull(Engine.Find(LocalizationText.GetText("currencyIrreversiblyNowMsg")));
        Engine.ClickControl("Yes");
        Engine.Wait(1);
    }

    // each piece, topmost first, dragged onto its place in the picture
    static void SolvePuzzle(Board board)
    {
        Vector2 scale = board.ScaleFactorNormalized;
        // At most 50 drags are tried, so the loop ends even if a drag fails to place its piece.
        for (int n = 0; n < 50 && board.Pieces.Any(p => !p.InPlace); n++) {
            Piece piece = board.Pieces.Where(p => !p.InPlace).OrderBy(p => p.Depth).Last();
            Vector2 from = piece.CurrentRect.center, to = piece.Origin.center;
            // The piece's home is in board units, so it is scaled and offset by the board's
            // position. For example, origin centre (10, 20), scale (2, 2) and board at (100, 50)
            // give a target of (120, 90).
            Engine.Drag(from.x, from.y, board.X + to.x * scale.x, board.Y + to.y * scale.y);
        }
    }

    [Fact]
    public void J11_the_paid_jigsaw_once_put_together_lets_go_open_the_episode()
    {
        ActivateEpisode(600);
        // 600 − 500 = 100 remains after paying.
        Assert.Equal(100, StatisticManager.sharedInstance.getMoney());
        // Once paid, Start is disabled while the puzzle is being solved.
        Assert.False(Engine.Find("Start").Enabled);
        SolvePuzzle(Object.FindObjectOfType<Board>());
        // The wait lets the last piece settle before the congratulation window opens.
        Engine.Wait(1.5f);
        Assert.NotNull(Engine.Find(LocalizationText.GetText("congratulationWindowMsg")));
        // Go stays disabled until the congratulation window has been closed with OK.
        Assert.False(Engine.Find("btn_go").Enabled);

        Engine.ClickControl("Windows/btn_ok");
        Assert.NotNull(Engine.Find(LocalizationText.GetText("puzzleText2")));
        Engine.ClickControl("btn_go");
        Engine.Frame();
        Assert.Equal(EpizodeState.OPENED, MapManager.sharedInstance.stateEpizode(1));
        Assert.NotNull(GameObject.Find("ChooseLevel"));
        // Go opens the episode, moves on to its level chooser and removes the activation screen.
        Assert.Null(Object.FindObjectOfType<ActivationOfTheEpisode>());
    }

    [Fact]
    public void Leaving_the_paid_jigsaw_warns_that_the_gold_is_not_returned()
    {
        ActivateEpisode(500);
        Engine.ClickControl("btn_back");
        Engine.Frame();
        // Leaving the paid puzzle warns that the gold is not refunded.
        Assert.NotNull(Engine.Find(LocalizationText.GetText("currencyNotRefundedMsg")));
        Engine.ClickControl("Yes");
        Engine.Frame();
        // The 500 paid is kept (500 − 500 = 0) and the episode stays VOLNO.
        Assert.Equal(0, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(EpizodeState.VOLNO, MapManager.sharedInstance.stateEpizode(1));
        Assert.NotNull(GameObject.Find("ChooseEpisode"));
        Assert.Null(GameObject.FindGameObjectWithTag("JigsawPuzzleBoard"));
    }

    static GuiControl[] LevelButtons()
    {
        // The 110 px width keeps only the chooser's level buttons and leaves out its other
        // buttons.
        return Engine.Controls.Where(c => c.Owner == "ChooseLevelItem" && c.Kind == "Button" && c.Rect.width == 110).ToArray();
    }

    [Fact]
    public void J12_the_level_chooser_shows_states_and_stars_and_an_open_level_loads_with_enter_from_map()
    {
        ScoresManager.instance.setTreasure(2);
        // Finishing the active level with a treasure count of 2 leaves level 1 with two of three
        // stars.
        MapManager.sharedInstance.finishActiveLevel(false);   // level 1 finished with 2 jewels, level 2 open
        OpenMenu("MainMenu");
        Assert.Equal(1001, Object.FindObjectOfType<DialogueScreen>().storyIndex);
        Engine.ClickControl("DialogueScreen/btn_close");
        Engine.Wait(1);

        GuiControl[] levels = LevelButtons();
        // Substring(20) drops the 20-character "Core/UI/ChooseLevel/" prefix and compares only the
        // texture name.
        Assert.Equal(new[] { "level_story", "level_open" }, levels.Take(2).Select(c => c.Texture.Substring(20)));
        Assert.All(levels.Skip(2), c => Assert.Equal("Core/UI/ChooseLevel/level_locked", c.Texture));
        Assert.Equal(2, Engine.Controls.Count(c => c.Texture == "Core/UI/ChooseLevel/star_on"));
        Assert.Equal(1, Engine.Controls.Count(c => c.Texture == "Core/UI/ChooseLevel/star_off"));
        // The magic marker is centred over the open level, the second button.
        Assert.Equal(levels[1].Rect.center.x, Engine.Find("ChooseLevel/magic").Rect.center.x);

        Engine.ClickControl("ChooseLevel/btn_exit");
        Engine.Wait(1);
        Assert.NotNull(GameObject.Find("ChooseEpisode"));

        ClickEpisode(0);
        // Story 1001 has already been seen, so the second visit shows no dialogue.
        Assert.Null(Object.FindObjectOfType<DialogueScreen>());   // story 1001 only the first time
        Engine.Click(LevelButtons()[1].Rect.center.x, LevelButtons()[1].Rect.center.y);
        Engine.Wait(3);
        Assert.Equal("Level_1_2", Application.loadedLevelName);
        // Loading a level from the chooser sets enter_from_map, and the active level becomes index
        // 1.
        Assert.Equal(true, SharedPreferences.getProperty("enter_from_map"));
        Assert.Equal(1, MapManager.sharedInstance.getActiveLevel());
    }

    [Fact]
    public void The_cinema_button_opens_the_levels_story_and_its_end_goes_on_to_the_next_level()
    {
        PlayerPrefs.SetInt("level_0_start", 1);
        OpenMenu("MainMenu");
        Engine.ClickControl("btn_cinema");
        Engine.Wait(1);
        // The cinema button shows story 0, and closing that story loads Level_1_2.
        Assert.Equal(0, Object.FindObjectOfType<DialogueScreen>().storyIndex);
        Engine.ClickControl("DialogueScreen/btn_close");
        Engine.Wait(3);
        Assert.Equal("Level_1_2", Application.loadedLevelName);
    }

    [Fact]
    public void Without_an_idol_an_open_level_opens_the_idol_bank()
    {
        // With no idols, and saved just now so none have been earned since, clicking a level opens
        // the idol bank.
        PlayerPrefs.SetFloat("IdolsManager_IdolsCount", 0);
        PlayerPrefs.SetString("IdolsManager_lastSaveTime", System.DateTime.Now.ToString());
        PlayerPrefs.SetInt("level_0_start", 1);
        OpenMenu("MainMenu");
        Engine.ClickControl("level_story");
        Engine.Wait(3);
        Assert.NotNull(GameObject.Find("IdolsBankWindow"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // The scene stays MainMenu and enter_from_map is never set, so the level never started.
        Assert.Null(SharedPreferences.getProperty("enter_from_map"));
    }
}

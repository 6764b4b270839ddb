using System.Linq;
using Services;
using Soomla.Store;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Issue 5: the idol bank, the gold bank, asking friends for idols, friend requests, the leaderboard and the
// debug menu (J16..J20).
public class WalletTests : GameTest
{
    // clicks the button or toggle of the last frame with exactly this text (Find also matches labels containing it)
    static void Tap(string text)
    {
        // First throws if no non-label control carries the text, so a missing button fails the
        // test at the tap, not at a later assertion.
        GuiControl control = Engine.Controls.First(c => c.Text == text && c.Kind != "Label");
        Engine.Click(control.Rect.center.x, control.Rect.center.y);
    }

    /// <summary>
    /// Texts keeps the order the controls were drawn in, so the array comparisons below also check
    /// layout order.
    /// </summary>
    static string[] Texts(string kind)
    {
        return Engine.Controls.Where(c => c.Kind == kind).Select(c => c.Text).ToArray();
    }

    /// <summary>
    /// Each useIdol call spends one idol, and a count of zero spends none.
    /// </summary>
    static void LoseIdols(int count)
    {
        for (int i = 0; i < count; i++)
            IdolsManager.sharedInstance.useIdol();
    }

    /// <summary>
    /// The counts imply a full set of 8: losing 4 leaves 4, and buying 3 gives the 7 asserted
    /// below. At 150 gold the 3-pack leaves 200 - 150 = 50.
    /// </summary>
    [Fact]
    public void J16_the_idol_bank_sells_the_packs_that_fit_the_missing_idols_for_gold()
    {
        StatisticManager.sharedInstance.increaseMoney(200);
        LoseIdols(4);
        LoadingPrefabsUtil.instantiateIdolsBankWindow();
        Engine.Frame();
        // Pack toggles are told apart by their two leading spaces. Only packs no bigger than the 4
        // missing idols are enabled.
        Assert.Equal(new[] { "  1", "  3" }, Engine.Controls.Where(c => c.Kind == "Toggle" && c.Enabled && c.Text.StartsWith("  ")).Select(c => c.Text));
        Assert.Contains("Buy for 150", Texts("Label"));

        Tap("  3");
        Tap("Buy");

        Assert.Equal(50, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(7, (int)IdolsManager.sharedInstance.idolsCount);
        Assert.Equal("3", Analytics.Events.Single(e => e.Name == "Purchase_idols").Parameters["count"]);
        Assert.Null(GameObject.Find("IdolsBankWindow"));
        ResetSingletons();   // a new start keeps both the gold paid and the idols bought
        Assert.Equal(50, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(7, (int)IdolsManager.sharedInstance.idolsCount);
    }

    [Fact]
    public void J16_without_the_gold_nothing_is_spent_and_a_full_set_is_told()
    {
        StatisticManager.sharedInstance.increaseMoney(100);
        LoadingPrefabsUtil.instantiateIdolsBankWindow();
        Engine.Frame();
        // With no idol lost, the window shows the full-set notice and enables no pack.
        Assert.NotNull(Engine.Find("полный набор"));
        Assert.DoesNotContain(Engine.Controls, c => c.Kind == "Toggle" && c.Enabled && c.Text.StartsWith("  "));
        Tap("OK");
        Assert.Equal(100, StatisticManager.sharedInstance.getMoney());

        LoseIdols(4);
        LoadingPrefabsUtil.instantiateIdolsBankWindow();
        Engine.Frame();
        Tap("  3");
        Tap("Buy");
        // 100 gold is below the 150 price of the 3-pack, so Buy changes neither gold nor idols and
        // logs no Purchase_idols event.
        Assert.Equal(100, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(4, (int)IdolsManager.sharedInstance.idolsCount);
        Assert.Empty(Analytics.Events.Where(e => e.Name == "Purchase_idols"));
    }

    [Fact]
    public void J16_an_idol_bought_after_a_failed_level_restarts_the_level()
    {
        // The level's controller is kept so the test can tell whether the restart destroyed it.
        Engine.LoadScene(MapManager.sharedInstance.getSceneForLevel(0));
        GameObject level = GameObject.FindWithTag("GameController");
        StatisticManager.sharedInstance.increaseMoney(50);
        LoseIdols(8);
        // isRestartLevel must be set before the frame so the window's Buy path restarts the level.
        // No pack is tapped, so Buy uses the one already selected; gold falling from 50 to 0 shows
        // it costs 50.
        LoadingPrefabsUtil.instantiateIdolsBankWindow().GetComponent<IdolsBankWindow>().isRestartLevel = true;
        Engine.Frame();

        Tap("Buy");

        // Unity's overloaded == reports a destroyed object as null, which Assert.Null on the C#
        // reference would not see.
        Assert.True(level == null);
        Assert.NotNull(GameObject.FindWithTag("GameController"));
        Assert.Equal(0, StatisticManager.sharedInstance.getMoney());
        Assert.False(IdolsManager.sharedInstance.canUseIdol);
    }

    [Theory]
    [InlineData(false, new[] { "f1", "f2" })]
    [InlineData(true, new[] { "f1", "f2", "f3" })]
    public void J16_ask_signs_in_then_sends_need_idol_to_the_chosen_friends(bool all, string[] sentTo)
    {
        Facebook.SetAccount("me", "Me");
        Facebook.AddFriend("f1", "Ann");
        Facebook.AddFriend("f2", "Bob");
        Facebook.AddFriend("f3", "Cid");
        LoadingPrefabsUtil.instantiateIdolsBankWindow();
        Engine.Frame();

        // The first tap only signs in and leaves the bank open. The second tap, now signed in,
        // replaces the bank with the friend chooser.
        Tap("Ask friends");
        Assert.Equal(1, Facebook.LoginAttempts);
        Assert.NotNull(GameObject.Find("IdolsBankWindow"));
        Tap("Ask friends");
        Assert.Null(GameObject.Find("IdolsBankWindow"));
        Engine.Frame();
        // Friend names are the only three-letter labels, so this picks them out in list order.
        Assert.Equal(new[] { "Ann", "Bob", "Cid" }, Texts("Label").Where(t => t.Length == 3));

        if (all)
            Tap("All");
        else {
            // The expected recipients f1 and f2 show that each click on toggle_off selects the
            // first friend not yet chosen.
            Engine.ClickControl("toggle_off");
            Engine.ClickControl("toggle_off");
        }
        Tap("Send");

        Assert.Equal(sentTo, Facebook.SentRequests.Select(r => r.To));
        Assert.All(Facebook.SentRequests, r => Assert.Equal("NEED_IDOL", r.Data));
        Assert.Null(GameObject.Find("AskFBFriendsWindow"));
    }

    [Fact]
    public void J17_the_bank_offers_the_gold_packs_and_an_unpaid_purchase_leaves_gold_and_pack()
    {
        LoadingPrefabsUtil.instantiateBankWindow();
        Engine.Frame();
        // Four gold packs are listed, largest first, followed by a fifth toggle reading Not enough
        // gold, and each pack has a matching price label.
        Assert.Equal(new[] { "10000", "4500", "2000", "500", "Not enough gold" }, Texts("Toggle"));
        Assert.Equal(new[] { "Buy for 19.99", "Buy for 9.99", "Buy for 4.99", "Buy for 1.99" }, Texts("Label").Where(t => t.StartsWith("Buy")));

        Tap("2000");
        Tap("Buy");

        Assert.Equal("com.templetreasure.goldpack2", StoreStandIn.Requests.Single());
        Assert.Equal(0, StatisticManager.sharedInstance.getMoney());
        Assert.Null(GameObject.Find("BankWindow"));
        LoadingPrefabsUtil.instantiateBankWindow();
        Engine.Frame();
        Assert.True(Engine.Controls.Single(c => c.Text == "2000").Enabled);
    }

    [Theory]
    [InlineData(false, new[] { "f1" })]
    [InlineData(true, new[] { "f1", "f2" })]
    public void J18_waiting_requests_open_the_window_and_the_chosen_friends_get_an_idol(bool all, string[] sentTo)
    {
        // Ann and Bob each ask for an idol, and Bob also has a TAKE_IDOL request waiting.
        Program.FacebookAccount("""
            {"id": "me", "name": "Me", "friends": [{"id": "f1", "name": "Ann"}, {"id": "f2", "name": "Bob"}],
             "requests": [{"from": "f1", "data": "NEED_IDOL"}, {"from": "f2", "data": "NEED_IDOL"}, {"from": "f2", "data": "TAKE_IDOL"}]}
            """);
        // Requests[0] is Ann's NEED_IDOL; after sending, its id must be among the deleted
        // requests.
        string annRequest = Facebook.Requests[0].Id;
        FacebookManager.sharedInstance.fbInit();
        Engine.LoadScene("MainMenu");
        // The wait gives the main menu time to fetch the waiting requests and open the requests
        // window by itself.
        Engine.Wait(4.5f);
        Assert.NotNull(GameObject.Find("FriendsRequestWindow"));
        Assert.NotNull(Engine.Find("idol_facebook"));
        // The close button sits 10 pixels below the window's top edge; the rating window below is
        // checked the same way.
        Assert.Equal(Engine.Controls.Single(c => c.Kind == "Window").Rect.y + 10, Engine.Find("Core/UI/Friends/btn_close").Rect.y);

        Engine.Frame();
        if (all)
            Tap("Select all");
        else
            Engine.ClickControl("toggle_off");
        Tap("Send");

        Assert.Equal(sentTo, Facebook.SentRequests.Select(r => r.To));
        Assert.All(Facebook.SentRequests, r => Assert.Equal("TAKE_IDOL", r.Data));
        Assert.Contains(annRequest, Facebook.DeletedRequests);
        // Answering only Ann leaves one request in the list, while answering both leaves none.
        Assert.Equal(all ? 0 : 1, FacebookManager.sharedInstance.getRequestList().Count);
    }

    [Fact]
    public void J19_the_leaderboard_ranks_the_players_and_frames_the_first_three()
    {
        string[] names = { "Ann", "Bob", "Cid", "Dan" };
        for (int i = 0; i < names.Length; i++)
            Leaderboard.Players.Add(new LeaderboardPlayer { Name = names[i], Rank = 4 - i, Value = 100 * i });
        Object.Instantiate(Resources.Load("Core/prefabs/UI/RatingWindow"));
        Engine.Frame();

        // Skip(1) drops the first label, which is not part of the ranking rows.
        Assert.Equal(new[] { "1", "Dan", "300", "2", "Cid", "200", "3", "Bob", "100", "4", "Ann", "0" }, Texts("Label").Skip(1));
        // Substring(15) strips the 15-character Core/UI/Rating/ prefix, leaving only the border
        // name.
        Assert.Equal(new[] { "border_gold", "border_silver", "border_cuprum", "border" },
                     Engine.Controls.Where(c => c.Texture != null && c.Texture.StartsWith("Core/UI/Rating/border")).Select(c => c.Texture.Substring(15)));
        Assert.Equal(Engine.Controls.Single(c => c.Kind == "Window").Rect.y + 10, Engine.Find("Core/UI/Rating/btn_close").Rect.y);
        Engine.ClickControl("Core/UI/Rating/btn_close");
        Assert.Null(Object.FindObjectOfType(typeof(RatingWindow)));
    }

    [Fact]
    public void J20_the_debug_menu_adds_money_unlocks_drops_the_data_and_opens_the_requests()
    {
        Engine.LoadScene("MainMenu");
        Engine.Frame();
        // The debug button is hidden until isDebugBuild is set, and the next frame draws it.
        Assert.Null(Engine.Find("Debug menu"));
        Debug.isDebugBuild = true;
        Engine.Frame();
        MapManager.sharedInstance.finishActiveLevel(false);

        Tap("Debug menu");
        Tap("Add 100 money");
        Assert.Equal(250, StatisticManager.sharedInstance.getMoney());   // the main menu's 150 and 100
        Tap("Unlock all levels");
        Assert.Equal(EpizodeState.FINISHED, MapManager.sharedInstance.stateEpizode(3));
        Tap("Debug menu");
        Tap("Drop all data");
        Assert.Equal(0, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(0, MapManager.sharedInstance.getRubinCount());
        Assert.Equal(EpizodeState.LOCKED, MapManager.sharedInstance.stateEpizode(3));
        // After the drop only the first level is open and the second is locked again.
        Assert.Equal(new[] { LevelState.Opened, LevelState.Locked }, new[] { 0, 1 }.Select(MapManager.sharedInstance.stateForLevel));
        // Dropping the data also resets the leaderboard achievements, once.
        Assert.Equal(1, Leaderboard.AchievementResets);
        Tap("Debug menu");
        Tap("Requests");
        Assert.NotNull(GameObject.Find("FriendsRequestWindow"));
    }
}

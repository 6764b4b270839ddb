using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Services;
using Soomla.Store;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Issue 2: start-up, intro, the MainMenu router, the language, idols and the gold shop (J1..J6).
public class BootTests : GameTest
{
    [Fact]
    public void J1_boot_counts_the_session_and_starts_the_services()
    {
        // The counter is seeded to 4, so one Intro load must leave it at 5 and report the
        // parameter as the string "5".
        PlayerPrefs.SetInt("Report_SESSION_STARTED", 4);
        Engine.LoadScene("Intro");

        Assert.Equal(5, PlayerPrefs.GetInt("Report_SESSION_STARTED"));
        AnalyticsEvent started = Analytics.Events.Single(e => e.Name == "Session_started");
        Assert.Equal("5", started.Parameters["start_count"]);
        Assert.Equal(4, StoreStandIn.Products.Count);
        Assert.True(AdNetwork.Started);
        Assert.True(LocalNotifications.Registered);
        Assert.True(Leaderboard.Authenticated);
    }

    [Fact]
    public void J2_intro_goes_through_the_loader_to_the_main_menu_and_restores_the_facebook_login()
    {
        PlayerPrefs.SetInt("UserLogged", 1);
        Facebook.SetAccount("1", "Ann");
        var scenes = new List<string>();
        // The engine is shared static state, so the handler is removed in finally even when a step
        // throws, and no later test records into this list.
        Engine.SceneLoaded += scenes.Add;
        try {
            Engine.LoadScene("Intro");
            // Twelve seconds of engine time covers the intro and the loader; the scene list must
            // then hold exactly these three loads, in this order.
            Engine.Wait(12);
        }
        finally {
            Engine.SceneLoaded -= scenes.Add;
        }

        Assert.Equal(new[] { "Intro", "Loader", "MainMenu" }, scenes);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(Facebook.IsLoggedIn);
    }

    [Theory]
    [InlineData(null, "MainMenu")]
    [InlineData("MainMenu", "ChooseLevel")]
    [InlineData("Episode", "ChooseEpisode")]
    public void J3_main_menu_opens_the_screen_of_its_mode_and_gives_150_gold_once(string mode, string screen)
    {
        // A null mode leaves the property unset, and that row expects the MainMenu screen itself.
        if (mode != null)
            SharedPreferences.setProperty("MainMenuMode", mode);
        Engine.LoadScene("MainMenu");
        Engine.Frame();
        Assert.NotNull(GameObject.Find(screen));
        Assert.Equal(150, StatisticManager.sharedInstance.getMoney());

        // A second load of the menu must not pay again: the money stays at 150 rather than
        // reaching 300.
        Engine.LoadScene("MainMenu");
        Engine.Frame();
        Assert.Equal(150, StatisticManager.sharedInstance.getMoney());
    }

    [Theory]
    [InlineData("ru-RU", "Загрузка")]
    [InlineData("de-DE", "Loading")]
    public void J4_the_system_language_picks_the_texts(string culture, string loading)
    {
        CultureInfo machine = CultureInfo.CurrentUICulture;
        // The culture is changed only around Engine.Reset, so the test relies on the reset reading
        // the language from CurrentUICulture; the finally restores the machine's culture for later
        // tests.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try {
            Engine.Reset();
        }
        finally {
            CultureInfo.CurrentUICulture = machine;
        }
        Engine.LoadScene("Intro");
        Engine.Frame();

        Assert.Equal(loading, LocalizationText.GetText("Loading"));
        // A key with no text comes back as the key itself.
        Assert.Equal("noSuchKey", LocalizationText.GetText("noSuchKey"));
    }

    [Fact]
    public void J5_idols_come_back_every_half_hour_up_to_eight_and_are_kept_across_starts()
    {
        PlayerPrefs.SetFloat("IdolsManager_IdolsCount", 3);
        // 2 × 1800 + 60 = 3660 s ago gives two whole half-hours, so the 3 saved idols become 5,
        // and 60 s of the next half-hour are already spent.
        PlayerPrefs.SetString("IdolsManager_lastSaveTime", DateTime.Now.AddSeconds(-2 * 1800 - 60).ToString());
        Assert.Equal(5, (int)IdolsManager.sharedInstance.idolsCount);

        IdolsManager.sharedInstance.useIdol();
        Assert.Equal(4, (int)IdolsManager.sharedInstance.idolsCount);
        LocalNotification reminder = LocalNotifications.Scheduled.Single();
        Assert.Equal(LocalizationText.GetText("NotificationIdolsRepair"), reminder.Text);
        // From 4 idols, four are missing up to 8: 4 × 1800 = 7200 s, less the 60 s already spent,
        // is 7140 s, which lies inside the 7080..7200 window.
        Assert.InRange((reminder.FireDate - DateTime.Now).TotalSeconds, 4 * 1800 - 120, 4 * 1800);
        int toRepair = IdolsManager.sharedInstance.secondsToRepair;
        // The update is given a zero delta, so a drop of at least 2 s proves the countdown follows
        // the wall clock and not the frame time.
        System.Threading.Thread.Sleep(2000);   // a frame that stalls two seconds counts both
        IdolsManager.sharedInstance.update(0);
        Assert.True(IdolsManager.sharedInstance.secondsToRepair <= toRepair - 2);

        Engine.Wait(31);                 // IdolsManager_Updater saves every 30 s
        // Dropping the singletons acts as a restart; the count must come back from what the
        // updater saved after 31 s.
        ResetSingletons();
        Assert.Equal(4, (int)IdolsManager.sharedInstance.idolsCount);

        // Ten hours is 20 half-hours, far past the limit, so the count must stop at 8.
        PlayerPrefs.SetString("IdolsManager_lastSaveTime", DateTime.Now.AddHours(-10).ToString());
        ResetSingletons();
        Assert.Equal(8f, IdolsManager.sharedInstance.idolsCount);
    }

    [Fact]
    public void J6_a_paid_gold_pack_is_credited_and_turns_the_ads_off()
    {
        Engine.LoadScene("Intro");
        ShopManager shop = ShopManager.sharedInstance;
        ShopItem pack = shop.itemList[2];
        StoreStandIn.PayNextPurchase();
        shop.buyItemWithItem(pack);
        Assert.Equal(2000, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(1, PlayerPrefs.GetInt("ADVERT_OFF"));
    }

    [Fact]
    public void J6_the_stores_answer_rebuilds_the_list_sorted_by_gold()
    {
        ShopManager shop = ShopManager.sharedInstance;
        // The store answers goldpack1 before goldpack3, yet the rebuilt list must run from most
        // gold (4500) to least (500), keeping the store's localized price strings.
        shop.receiveValidationResponse("[{\"productID\":\"goldpack1\",\"localizedPrice\":\"1,99 €\",\"localizedTitle\":\"Few gold\"},"
            + "{\"productID\":\"goldpack3\",\"localizedPrice\":\"9,99 €\",\"localizedTitle\":\"Much gold\"}]");

        Assert.Equal(new[] { "goldpack3", "goldpack1" }, shop.itemList.Select(i => i.id));
        Assert.Equal(new[] { 4500, 500 }, shop.itemList.Select(i => i.itemCount));
        Assert.Equal("1,99 €", shop.itemList[1].price);
    }
}

/*
 * Plays the home menu through the host and checks the screens it prints and the profile, player
 * prefs and item data it saves. Home boots and closes the rate-us popup a fresh profile opens at
 * start. Facts that reboot on a fresh data directory use the reboot to check what was saved. The
 * billing service's Paid switch is on only inside DoPaid, so store purchases made elsewhere go
 * unpaid. The facts start from 500 gold, 3 lives, 0 ad points and the Pistol equipped.
 */
using System;
using System.Diagnostics;
using System.IO;
using Plugins;
using UnityEngine;
using Xunit;
using ZendaRa;

/// <summary>
/// Jobs 2 to 15: what the home menu's buttons show and change, played through the host, and the
/// rules of gold, ad points, billing and sign-in they rest on.
/// </summary>
public class HomeJobTests
{
    /// <summary>
    /// Starts the game and closes the rate-us popup that opens on each start.
    /// </summary>
    static GameHost Home(string dataDir = null)
    {
        GameHost host = Play.Boot(dataDir);
        host.Run("click bg/cancel");
        return host;
    }

    /// <summary>
    /// Runs the lines with the billing stand-in answering paid.
    /// </summary>
    static string DoPaid(GameHost host, params string[] lines)
    {
        // The switch is reset in finally, so a failing command can't leave later facts paying;
        // facts in this assembly don't run in parallel, so no other fact sees it on.
        BillingService.Paid = true;
        try
        {
            return host.Do(lines);
        }
        finally
        {
            BillingService.Paid = false;
        }
    }

    static ProfileData Profile
    {
        get { return GameData.Instance.profileData; }
    }

    static int Yesterday
    {
        // Yesterday's date as an eight-digit yyyyMMdd number, the form written to the sign-in date
        // pref.
        get { return int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd")); }
    }

    [Fact]
    public void TabsArrowsAndDragShowTheCentredItemsStatsAndPrices()
    {
        GameHost host = Home();
        // The gun tab opens on the equipped Pistol and hides the character panel.
        string screen = host.Do("click bg/cosplaybutton/gun", "show");
        Assert.Contains("detal_gun/bg_down/power/Text: \"Pistol\"", screen);
        Assert.Contains("detal_gun/bg_down/button_choose/Text: \"Equipped\"", screen);
        Assert.DoesNotContain("detal_player/", screen);

        // The arrow moves to the Revolver: 30 damage, priced at 300 gold or 2 ad points, with 0
        // points held.
        screen = host.Do("click right_arrow", "wait 1", "show");
        Assert.Contains("power/Text: \"Revolver\"", screen);
        Assert.Contains("power/damage/value: \"30\"", screen);
        Assert.Contains("detal_gun/bg_down/button_coin/Text: \"300\"", screen);
        Assert.Contains("detal_gun/bg_down/button_ads/Text: \"0/2\"", screen);

        // Dragging by -300 moves one item further, to the Magnum, which shows a store button.
        screen = host.Do("drag bg_down/scrollrect -300", "wait 1", "show");
        Assert.Contains("power/Text: \"Magnum\"", screen);
        Assert.Contains("detal_gun/bg_down/button_iab [button]", screen);

        screen = host.Do("click bg/cosplaybutton/helmet", "show");
        Assert.Contains("detal_helmet/bg_down/describe/blood/value: \"10\"", screen);
        screen = host.Do("click bg/cosplaybutton/live", "show");
        Assert.Contains("detal_live/bg_down/button_coin/Text: \"100\"", screen);
        Assert.DoesNotContain("detal_helmet/", screen);

        // A drag past either end comes to rest on the last or first item.
        Assert.Contains("detal_live/bg_down/button_coin/Text: \"800\"", host.Do("drag bg_down/scrollrect -900", "wait 1", "show"));
        Assert.Contains("detal_live/bg_down/button_coin/Text: \"100\"", host.Do("drag bg_down/scrollrect 2000", "wait 1", "show"));
    }

    [Fact]
    public void EquippingABoughtCharacterSavesItAndTheMenuShowsHim()
    {
        string dataDir = Play.NewDataDir();
        GameHost host = Home(dataDir);
        // Buys the next character with gold and equips him. The choose button then disables, and
        // the menu's portrait, next HP of 112 and fighter all switch to player101.
        string screen = host.Do("click right_arrow", "wait 1", "click bg_down/button_coin", "click bg_down/button_choose",
            "wait 0.5", "show");

        Assert.Contains("detal_player/bg_down/button_choose [button, disabled]", screen);
        Assert.Contains("button_choose/Text: \"Equipped\"", screen);
        Assert.Contains("cosplaybutton/character/Image <Texture/character/character101>", screen);
        Assert.Contains("bg/detal/nextHp/value: \"112\"", screen);
        Assert.Contains("fighter player101(Clone) (Player)", screen);
        Assert.DoesNotContain("fighter player100", screen);

        // A reboot on the same data spawns player101 again, so the choice was saved.
        Assert.Contains("fighter player101(Clone) (Player)", Play.Boot(dataDir).Run("show"));
    }

    [Fact]
    public void BuyingAHelmetWithGoldPaysItsCostAndKeepsIt()
    {
        string dataDir = Play.NewDataDir();
        GameHost host = Home(dataDir);
        // Helmet 2 costs 200: gold falls from 500 to 300, the coin button gives way to Choose, and
        // a reboot still finds the helmet owned.
        string screen = host.Do("click bg/cosplaybutton/helmet", "click right_arrow", "wait 1", "click bg_down/button_coin",
            "wait 0.5", "show");

        Assert.Contains("HomeSceneMainMenuView/gold/Text: \"300\"", screen);
        Assert.Contains("detal_helmet/bg_down/button_choose/Text: \"Choose\"", screen);
        Assert.DoesNotContain("button_coin", screen);

        Play.Boot(dataDir);
        Assert.True(GameData.Instance.helmetDataDictionary["2"].Own);
        Assert.Equal(300, Profile.Gold);
    }

    [Fact]
    public void AdPointsBuyAGunOnceThereAreEnough()
    {
        GameHost host = Home();
        // Two videos give 2 ad points, the Revolver's price, so its ad button turns active; buying
        // spends both.
        string screen = host.Do("click bg/cosplaybutton/gun", "click right_arrow", "wait 1", "click watchVideo/Button",
            "click watchVideo/Button", "show");
        Assert.Contains("detal_gun/bg_down/button_ads [button]", screen);
        Assert.Contains("detal_gun/bg_down/button_ads/Text: \"2/2\"", screen);

        screen = host.Do("click bg_down/button_ads", "wait 0.5", "show");
        Assert.Equal(0, Profile.AdsCount);
        Assert.True(GameData.Instance.gunDataDictionary["2"].Own);
        Assert.Contains("watchVideo/Text: \"0\"", screen);
        Assert.Contains("detal_gun/bg_down/button_choose/Text: \"Choose\"", screen);
    }

    [Fact]
    public void APaidStorePurchaseUnlocksTheItemAndAddsLives()
    {
        GameHost host = Home();
        // Two arrows reach the third character, which is sold through the store.
        host.Do("click right_arrow", "wait 1", "click right_arrow", "wait 1");
        string screen = DoPaid(host, "click bg_down/button_iab", "wait 0.5", "show");
        Assert.True(GameData.Instance.characterDataDictionary["102"].Own);
        Assert.Contains("detal_player/bg_down/button_choose/Text: \"Choose\"", screen);

        // The paid lives pack adds 3 to the 3 lives and leaves gold at 500.
        screen = DoPaid(host, "click bg/cosplaybutton/live", "click bg_down/button_iab", "show");
        Assert.Equal(6, Profile.Lives);
        Assert.Contains("cosplaybutton/live/Text: \"6\"", screen);
        Assert.Equal(500, Profile.Gold);
    }

    [Fact]
    public void LivesBoughtWithGoldOrAdPointsShowOnTheMenu()
    {
        GameHost host = Home();
        // 100 gold buys 3 lives, taking lives from 3 to 6 and gold from 500 to 400; one ad point
        // buys 3 more, up to 9, and the label resets to 0/1.
        string screen = host.Do("click bg/cosplaybutton/live", "click bg_down/button_coin", "show");
        Assert.Contains("cosplaybutton/live/Text: \"6\"", screen);
        Assert.Contains("HomeSceneMainMenuView/gold/Text: \"400\"", screen);

        screen = host.Do("click watchVideo/Button", "click bg_down/button_ads", "show");
        Assert.Contains("cosplaybutton/live/Text: \"9\"", screen);
        Assert.Contains("detal_live/bg_down/button_ads/Text: \"0/1\"", screen);
        Assert.Equal(0, Profile.AdsCount);
    }

    [Fact]
    public void WatchingAVideoAddsAnAdPointAndRefreshesTheOpenPanel()
    {
        GameHost host = Home();
        // The second character costs one ad point, and with none held its label reads 0/1.
        Assert.Contains("button_ads/Text: \"0/1\"", host.Do("click right_arrow", "wait 1", "show"));

        // The video's point redraws the open panel at once and turns its ad button active.
        string screen = host.Do("click watchVideo/Button", "show");
        Assert.Equal(1, Profile.AdsCount);
        Assert.Contains("watchVideo/Text: \"1\"", screen);
        Assert.Contains("detal_player/bg_down/button_ads [button]", screen);
        Assert.Contains("detal_player/bg_down/button_ads/Text: \"1/1\"", screen);
    }

    [Fact]
    public void SignInGivesTodaysGoldOnce()
    {
        GameHost host = Home();
        Assert.Contains("SignInView/bg/claim/Text: \"Claim\"", host.Do("click bg/Dailysign", "show"));

        // Two claims pay 50 only once, 500 to 550; the day is marked as got, and the button
        // disables and reads Claimed.
        string screen = host.Do("click bg/claim", "click bg/claim", "show");
        Assert.Equal(550, Profile.Gold);
        Assert.Contains("SignInView/bg/days/day1/got <", screen);
        Assert.Contains("SignInView/bg/claim [button, disabled]", screen);
        Assert.Contains("SignInView/bg/claim/Text: \"Claimed\"", screen);

        Assert.Contains("view: HomeSceneMainMenuView", host.Do("click bg/close", "show"));
    }

    [Fact]
    public void SettingsToggleMusicAndSoundAndOpenAddresses()
    {
        GameHost host = Home();
        // Sound goes off first, then music; both save 0 to their prefs, the music track stops and
        // no tone plays.
        host.Do("click setup_button", "click bg/sound", "wait 0.2", "show");
        string screen = host.Do("click bg/music", "wait 0.5", "show");
        Assert.Contains("SettingView/bg/music/Text: \"Music:OFF\"", screen);
        Assert.Contains("SettingView/bg/sound/Text: \"Sound:OFF\"", screen);
        Assert.Contains("music: none", screen);
        Assert.DoesNotContain("tones:", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));

        // Turning music back on restarts a track from the music folder; rate-us and suggestion
        // open a store page and a mail address.
        screen = host.Do("click bg/music", "click bg/rateUs", "click bg/suggestion", "show");
        Assert.Contains("OpenURL market://", screen);
        Assert.Contains("OpenURL mailto:", screen);
        Assert.Contains("music: sound/music/", screen);

        Assert.Contains("view: HomeSceneMainMenuView", host.Do("click bg/close", "show"));
    }

    [Fact]
    public void APaidCoinPackAddsItsCoinsAndClosesTheShop()
    {
        GameHost host = Home();
        Assert.Contains("view: BuyCoinView", host.Do("click bg/shop", "show"));
        host.Run("click bg/close");

        // The shop lists packs from 1000 up to 40000 coins.
        string screen = host.Do("click gold/buycoin", "show");
        Assert.Contains("BuyCoinView/bg/Image/Text: \"1000\"", screen);
        Assert.Contains("BuyCoinView/bg/Image (4)/Text: \"40000\"", screen);

        // Paying for the second pack adds 3000, from 500 to 3500, and the shop closes back to the
        // menu.
        screen = DoPaid(host, "click bg/Image (1)/Button", "show");
        Assert.Equal(3500, Profile.Gold);
        Assert.Contains("view: HomeSceneMainMenuView", screen);
        Assert.Contains("HomeSceneMainMenuView/gold/Text: \"3500\"", screen);
    }

    [Fact]
    public void PaidRemoveAdsStopsInterstitials()
    {
        string dataDir = Play.NewDataDir();
        GameHost host = Home(dataDir);
        Assert.Contains("RemoveAdsView/bg/buy [button]", host.Do("click removeAds", "show"));
        DoPaid(host, "click bg/buy", "click bg/close");

        // With ads removed, a reboot on that data shows no interstitial.
        int shown = AdsService.InterstitialsShown;
        Play.Boot(dataDir);
        Assert.Equal(shown, AdsService.InterstitialsShown);
    }

    [Fact]
    public void RateUsTickIsKeptConfirmOpensTheStoreAndCancelCloses()
    {
        string dataDir = Play.NewDataDir();
        GameHost host = Play.Boot(dataDir);
        string popUp = host.Run("show");
        Assert.Contains("view: RateUsView", popUp);
        // The tick shows at first and its label says what it means.
        Assert.Contains("checkTick/duihao", popUp);
        Assert.Contains("checkTick/Text: \"Show again\"", popUp);

        // Unticking saves that the popup should not come back; confirm opens the store and leaves
        // the popup open until cancel.
        string screen = host.Do("click bg/checkTick", "click bg/confirm", "show");
        Assert.False(ZendaRaFramework.Instance.AllowRateusPopup);
        Assert.DoesNotContain("checkTick/duihao", screen);
        Assert.Contains("OpenURL market://", screen);
        Assert.Contains("view: RateUsView", screen);
        Assert.Contains("view: HomeSceneMainMenuView", host.Do("click bg/cancel", "show"));

        // A reboot on that data goes straight to the menu.
        Assert.Contains("view: HomeSceneMainMenuView", Play.Boot(dataDir).Run("show"));
    }

    [Fact]
    public void EscapeAsksToQuitCancelStaysAndConfirmEndsTheProgram()
    {
        // Confirming the quit ends the program, so the host runs as a separate process and is
        // watched from outside.
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + Play.NewDataDir() + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using (Process process = Process.Start(start))
        {
            // The commands go in as one block and input is then closed; the last show comes after
            // the confirm and prints nothing, since the program has ended.
            process.StandardInput.Write("click bg/cancel\nkey Escape\nshow\nclick bg/cancel\nshow\nkey Escape\nclick bg/confirm\nshow\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            // Fails if the program is still running after 60 seconds.
            Assert.True(process.WaitForExit(60000));

            Assert.Contains("view: QuitGameView", output);
            Assert.Contains("QuitGameView/bg/Text: \"Do you want to quit the game?\"", output);
            // Cancel leaves the menu in place.
            Assert.Contains("> show\nscene: HomeScene  view: HomeSceneMainMenuView", output);
            // Output stops at the echoed confirm, and the exit code is non-zero.
            Assert.EndsWith("> click bg/confirm\n", output);
            Assert.NotEqual(0, process.ExitCode);
        }
    }

    [Fact]
    public void ModeChoiceListsTheModesAndAModeLoadsTheFight()
    {
        GameHost host = Home();
        string screen = host.Do("click bg/strat", "show");
        foreach (string label in new[] { "Quick Play", "Ranking", "Birds Hunt", "Stage Mode", "Shaking Bottle", "Knife Shooting" })
        {
            Assert.Contains(": \"" + label + "\"", screen);
        }
        Assert.Contains("Leaderboard", host.Run("click bg/ranking"));

        screen = host.Do("click bg/stageMode", "show");
        // Choosing stage mode sets the endless game mode and loads the fight scene behind a
        // loading overlay.
        Assert.Equal(GameMode.EndlessGame, GameData.Instance.gameMode);
        Assert.Contains("scene: FightScene", screen);
        Assert.Contains("Loading(Clone)/Text: \"Loading\"", screen);
    }

    [Fact]
    public void GoldEqualToTheCostBuysAndLessOpensTheCoinShop()
    {
        GameHost host = Home();
        host.Do("click bg/cosplaybutton/gun", "click right_arrow", "wait 1");
        // One gold short of the Revolver's 300 opens the coin shop and takes nothing; exactly 300
        // buys it and leaves 0.
        Profile.Gold = 299;
        Assert.Contains("view: BuyCoinView", host.Do("click bg_down/button_coin", "show"));
        Assert.Equal(299, Profile.Gold);
        Assert.False(GameData.Instance.gunDataDictionary["2"].Own);

        host.Run("click bg/close");
        Profile.Gold = 300;
        host.Run("click bg_down/button_coin");
        Assert.Equal(0, Profile.Gold);
        Assert.True(GameData.Instance.gunDataDictionary["2"].Own);
    }

    [Fact]
    public void AdPointsShortOfTheCostLeaveTheButtonDisabled()
    {
        GameHost host = Home();
        // Helmet 3 needs 3 ad points, so two leave its button disabled at 2/3 and both points are
        // kept.
        host.Do("click bg/cosplaybutton/helmet", "click right_arrow", "wait 1", "click right_arrow", "wait 1",
            "click watchVideo/Button", "click watchVideo/Button");
        string screen = host.Do("click bg_down/button_ads", "show");
        Assert.Contains("button bg_down/button_ads is disabled", screen);
        Assert.Contains("detal_helmet/bg_down/button_ads/Text: \"2/3\"", screen);
        Assert.Equal(2, Profile.AdsCount);
        Assert.False(GameData.Instance.helmetDataDictionary["3"].Own);
    }

    [Fact]
    public void UnpaidPurchasesChangeNothing()
    {
        int interstitials = AdsService.InterstitialsShown;
        string dataDir = Play.NewDataDir();
        GameHost host = Home(dataDir);
        // Tries the store character, the lives pack and the first coin pack without paying:
        // nothing is bought, lives stay 3, gold stays 500, and the coin shop stays open.
        host.Do("click right_arrow", "wait 1", "click right_arrow", "wait 1", "click bg_down/button_iab",
            "click bg/cosplaybutton/live", "click bg_down/button_iab", "click gold/buycoin", "click bg/Image/Button");
        Assert.False(GameData.Instance.characterDataDictionary["102"].Own);
        Assert.Equal(3, Profile.Lives);
        Assert.Equal(500, Profile.Gold);
        Assert.Contains("view: BuyCoinView", host.Run("show"));

        // An unpaid remove-ads changes nothing either: each of the two boots in this fact shows an
        // interstitial.
        host.Do("click bg/close", "click removeAds", "click bg/buy", "click bg/close");
        Play.Boot(dataDir);
        Assert.Equal(interstitials + 2, AdsService.InterstitialsShown);
    }

    [Fact]
    public void SignInAfterYesterdaysClaimGivesTheNextDayAndTheLastDayHidesTheButton()
    {
        string dataDir = Play.NewDataDir();
        GameHost host = Home(dataDir);
        // After a claim yesterday on day 2, today is day 3, and it pays 150, taking gold from 500
        // to 650.
        PlayerPrefs.SetInt("signinday", 2);
        PlayerPrefs.SetInt("signindate", Yesterday);
        host.Do("click bg/Dailysign", "click bg/claim", "click bg/close");
        Assert.Equal(650, Profile.Gold);
        Assert.Equal(3, PlayerPrefs.GetInt("signinday"));

        // From day 6, the next claim is the last and pays 500, from 650 to 1150; the sign-in
        // button then disappears, and stays gone after a reboot.
        PlayerPrefs.SetInt("signinday", 6);
        PlayerPrefs.SetInt("signindate", Yesterday);
        string screen = host.Do("click bg/Dailysign", "click bg/claim", "click bg/close", "show");
        Assert.Equal(1150, Profile.Gold);
        Assert.DoesNotContain("bg/Dailysign", screen);
        Assert.DoesNotContain("bg/Dailysign", Play.Boot(dataDir).Run("show"));
    }
}

/*
 * Plays the game end to end through text commands: each test builds a Game, lets one engine frame
 * run, then drives it with game.Run strings such as a swipe, a wait in seconds or a script's
 * button name. Each test then checks the scene objects, PlayerPrefs and console output that
 * result. Console output is captured into a buffer in the constructor and restored in Dispose.
 * Said drains that buffer, so each assertion sees only what was printed since the previous drain.
 * Passing a prefs file path to Launch lets a later Launch in the same test read what the earlier
 * game saved.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's one scene, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the game does, played through the scene that the start builds.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Receives everything written to Console while a test runs; messages such as "interstitial ad
    /// shown" land here.
    /// </summary>
    readonly StringWriter heard = new StringWriter();
    /// <summary>
    /// Kept so Dispose can put the real console back; Console.SetOut is process-wide, so leaving
    /// the buffer in place would swallow later output.
    /// </summary>
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// GetTempFileName creates an empty file with a unique name; the constructor deletes it at
    /// once, so the first Launch with this path finds no saved prefs.
    /// </summary>
    readonly string prefsFile = Path.GetTempFileName();
    /// <summary>
    /// Set by Launch; the helpers below read the most recent game, so after a relaunch they look at
    /// the new scene.
    /// </summary>
    Game game;

    public GameTests()
    {
        Console.SetOut(heard);
        File.Delete(prefsFile);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // Removes whatever the game saved to the path during the test.
        File.Delete(prefsFile);
    }

    /// <summary>Launches the game; before runs first, as the phone stood when it was opened.</summary>
    Game Launch(string prefs = null, Action before = null)
    {
        game = new Game(prefs);
        // Runs after construction but before the first frame, so the first frame already sees the
        // prefs or URL it sets.
        before?.Invoke();
        // One frame lets start-up work happen before the test acts; after this, time moves on
        // through "wait" commands.
        Engine.Frame();
        return game;
    }

    /// <summary>
    /// Each helper looks up a scene object by the dotted name the tests use and reads its
    /// TextMeshPro text, its active flag, or the animDownward bool that marks a lowered panel.
    /// </summary>
    string Text(string name) => game.Find(name).GetComponent<TextMeshProUGUI>().text;
    bool Shown(string name) => game.Find(name).activeSelf;
    bool Down(string panel) => game.Find(panel).GetComponent<Animator>().GetBool("animDownward");

    /// <summary>What the stand-ins printed since the last call.</summary>
    string Said()
    {
        string said = heard.ToString();
        // Clearing the builder instead of swapping writers keeps Console pointed at the same
        // object, so no output is lost between calls.
        heard.GetStringBuilder().Clear();
        return said;
    }

    [Fact]
    public void A_swipe_spins_the_spinner_and_its_turns_pay_when_it_stops()
    {
        Launch();
        game.Run("swipe 600 0");
        Assert.Equal("329", Text("spin.speedText"));
        game.Run("wait 10");

        // After 10 seconds the spinner has stopped; this swipe gave 3 turns, which paid 3 coins
        // and set totalSpins to 3.
        Assert.Equal("0", Text("spin.speedText"));
        Assert.Equal(3, spin.Instance.spinNormalize);
        Assert.Equal("3", Text("spin.spinCountText"));
        Assert.Equal(3, spin.Instance.coinValue);
        Assert.Equal(3, PlayerPrefs.GetInt("totalSpins"));
        Assert.Equal(330, PlayerPrefs.GetInt("maxSpeed"));
        Assert.Contains("plays soundManager.bestSpinSound", Said());

        game.Run("swipe 600 0");
        game.Run("wait 10");
        // spinNormalize holds the turns of the latest spin, not a running total: it stays 3 while
        // totalSpins adds the second 3 to reach 6.
        Assert.Equal(3, spin.Instance.spinNormalize);
        Assert.Equal(6, PlayerPrefs.GetInt("totalSpins"));
    }

    [Fact]
    public void A_swipe_while_a_panel_is_down_does_nothing_and_more_grease_gives_more_turns()
    {
        Launch();
        // While a panel is down swiping is disabled, so the swipe below adds no turns.
        game.Run("OnClickanimation.DownwardGreaseTrigger");
        game.Run("swipe 600 0");
        game.Run("wait 10");
        Assert.Equal(0, PlayerPrefs.GetInt("totalSpins"));

        game.Run("OnClickanimation.UpwardGreaseTrigger");
        // Raising currGrease from 1 to 2 doubles the turns of the same swipe: 3 at grease 1 in the
        // first test, 6 here, with the wait doubled as well.
        PlayerPrefs.SetInt("currGrease", 2);
        game.Run("swipe 600 0");
        game.Run("wait 20");
        Assert.Equal(6, PlayerPrefs.GetInt("totalSpins"));
    }

    [Fact]
    public void The_fourth_game_shows_the_interstitial()
    {
        Launch();
        // Three short games end without an ad; the fourth game since launch brings the
        // interstitial.
        for (int i = 0; i < 3; i++)
        {
            game.Run("swipe 100 0");
            game.Run("wait 2");
        }
        Assert.DoesNotContain("interstitial ad shown", Said());

        game.Run("swipe 100 0");
        game.Run("wait 2");
        Assert.Contains("interstitial ad shown", Said());
    }

    [Fact]
    public void Coins_count_to_the_new_balance_and_are_kept_across_launches()
    {
        // The count runs from 0 to 100; at 0.5 s it is strictly between, and by 1.1 s it has
        // reached 100.
        Launch(prefsFile);
        game.Run("spin.coinLerpIncrement 0 100");
        game.Run("wait 0.5");
        Assert.InRange(int.Parse(Text("spin.coinText")), 1, 99);
        game.Run("wait 0.6");
        Assert.Equal("100", Text("spin.coinText"));

        // Quitting before relaunching on the same path lets the new Game read back the saved
        // balance of 100.
        Engine.Quit();
        Launch(prefsFile);
        Assert.Equal(100, spin.Instance.coinValue);
        Assert.Equal("100", Text("spin.coinText"));
    }

    [Fact]
    public void Each_panel_comes_down_on_its_button_and_goes_up_again()
    {
        Launch();
        string[] panels = { "Fidget", "FidgetSpeed", "Grease", "Timer", "Settings" };
        foreach (string panel in panels)
        {
            // Lower-cases the first letter, so "FidgetSpeed" becomes
            // "OnClickanimation.fidgetSpeed", to which "Panel" or "Button" is appended.
            string name = "OnClickanimation." + char.ToLower(panel[0]) + panel.Substring(1);
            game.Run("OnClickanimation.Downward" + panel + "Trigger");
            Assert.True(Down(name + "Panel"));
            Assert.True(game.Find(name + "Button").GetComponent<Image>().enabled);
            Assert.True(spin.Instance.isSwipeDisabled);
            // Lowering one panel sends every other panel up.
            foreach (string other in panels.Where(p => p != panel))
            {
                Assert.True(game.Find("OnClickanimation." + char.ToLower(other[0]) + other.Substring(1) + "Panel").GetComponent<Animator>().GetBool("animUpward"));
            }

            game.Run("OnClickanimation.Upward" + panel + "Trigger");
            Assert.False(Down(name + "Panel"));
            Assert.False(spin.Instance.isSwipeDisabled);
        }
        // After the loop the panels show their level-1 texts: grease level 1, and an offline rate
        // of 1 coin a minute capped at 12 hours.
        Assert.Equal("[1]", Text("greaseController.greaseLevel"));
        Assert.Equal("EARNING 1 COINS/MIN WHEN OFFLINE.\nMAX 12 HOURS", Text("offlineEarnerController.DescriptionCurrentState"));
    }

    [Theory]
    [InlineData("FidgetSpeed", "speederController", "speedUpgradeBtn", "speedLevel", "currSpeed", 5)]
    [InlineData("Grease", "greaseController", "greaseUpgradeBtn", "greaseLevel", "currGrease", 4)]
    [InlineData("Timer", "offlineEarnerController", "OfflinePanelUpgradeBtn", "offlineLevel", "currState", 12)]
    public void An_upgrade_is_enabled_when_affordable_and_buying_it_raises_the_level_and_takes_the_coins(
        string panel, string controller, string buy, string levelKey, string valueKey, int cost)
    {
        Launch();
        game.Run("OnClickanimation.Downward" + panel + "Trigger");
        Assert.False(game.Find(controller + ".UpgradeBtnState").GetComponent<Button>().interactable);

        // cost + 1 coins leaves exactly 1 after buying, for example 6 - 5 = 1 for speed, and with
        // 1 coin the button is disabled again.
        game.Run("spin.coinLerpIncrement 0 " + (cost + 1));
        // Lowering the panel again is what makes its button reflect the new balance in this test.
        game.Run("OnClickanimation.Downward" + panel + "Trigger");
        Assert.True(game.Find(controller + ".UpgradeBtnState").GetComponent<Button>().interactable);
        Assert.Equal("" + cost, Text(controller + ".coinRequired"));
        // Substring(4) drops "curr": "currSpeed" gives nextSpeedAfterUpgrade and "currState" gives
        // nextStateAfterUpgrade; each preview reads 2.
        Assert.Equal("2", Text(controller + ".next" + valueKey.Substring(4) + "AfterUpgrade"));

        game.Run(controller + "." + buy);
        Assert.Equal(2, PlayerPrefs.GetInt(levelKey));
        Assert.Equal(2, PlayerPrefs.GetInt(valueKey));
        Assert.Equal(1, spin.Instance.coinValue);
        Assert.False(game.Find(controller + ".UpgradeBtnState").GetComponent<Button>().interactable);
    }

    [Theory]
    [InlineData(90.5, 3, "270", 270)]
    [InlineData(800, 2, "1.44K", 1440)]
    public void Offline_earnings_pay_minutes_away_times_the_rate_up_to_720_minutes(double minutes, int rate, string shown, int paid)
    {
        Launch(null, () =>
        {
            PlayerPrefs.SetInt("currState", rate);
            // The last save time is stored as DateTime.ToBinary text, set before the first frame
            // so the first check already sees the absence.
            PlayerPrefs.SetString("oldDT", DateTime.Now.AddMinutes(-minutes).ToBinary().ToString());
        });
        // The panel appears between 0.9 and 1.1 seconds after launch.
        game.Run("wait 0.9");
        Assert.False(Shown("offlineEarnerController.offlineEarnerPanel"));
        game.Run("wait 0.2");
        Assert.True(Shown("offlineEarnerController.offlineEarnerPanel"));
        // 90.5 minutes at rate 3 pays 270, so only whole minutes count (90 × 3); 800 minutes at
        // rate 2 is capped at 720 and pays 1440, shown as "1.44K".
        Assert.Equal(shown, Text("offlineEarnerController.offlineCoinEarned"));

        game.Run("offlineEarnerController.collectButtonPressOfflineEarnerPanel");
        Assert.False(Shown("offlineEarnerController.offlineEarnerPanel"));
        Assert.Equal(paid, spin.Instance.coinValue);
        // Collecting stores the current time in oldDT; five seconds of slack covers the test's own
        // run time.
        Assert.InRange(DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("oldDT"))), TimeSpan.Zero, TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void Every_loop_saves_the_time_and_schedules_the_coin_reminders_anew()
    {
        Launch(null, () => PlayerPrefs.SetInt("currState", 2));
        // The first save of the time comes between 29 and 35 seconds after launch.
        game.Run("wait 29");
        Assert.False(PlayerPrefs.HasKey("oldDT"));
        game.Run("wait 6");
        Assert.True(PlayerPrefs.HasKey("oldDT"));
        string said = Said();
        // The first loop cancels none, then schedules reminders at 4, 8 and 11 hours quoting rate
        // × minutes: 2 × 240 = 480, and 2 × 660 = 1320 shown as "1.32K".
        Assert.Contains("notifications cancelled: 0", said);
        Assert.Contains("notification 1 in 04:00:00", said);
        Assert.Contains("Collect your 480 coins", said);
        Assert.Contains("notification 2 in 08:00:00", said);
        Assert.Contains("notification 3 in 11:00:00", said);
        Assert.Contains("Collect your 1.32K coins", said);

        game.Run("wait 34");
        // 34 seconds later the next loop cancels those three before scheduling anew.
        Assert.Contains("notifications cancelled: 3", Said());
    }

    [Fact]
    public void The_settings_panel_shows_a_reward_toggles_sounds_and_opens_links()
    {
        Launch();
        game.Run("OnClickanimation.DownwardSettingsTrigger");
        int reward = settingsManager.Instance.rewardValue;
        // The reward is one of eight amounts divided by 1.1 and truncated: 500 / 1.1f ≈ 454.5
        // gives 454.
        Assert.Contains(reward, new[] { 500, 450, 400, 350, 300, 250, 200, 150 }.Select(r => (int)(r / 1.1f)));
        Assert.Equal("Get " + reward + " Coins", Text("settingsManager.settingRewardText"));
        Assert.Equal("Sounds ON", Text("settingsManager.settingSoundText"));

        game.Run("settingsManager.soundBtn");
        Assert.Equal("OFF", PlayerPrefs.GetString("sounds"));
        Assert.Equal("Sounds OFF", Text("settingsManager.settingSoundText"));
        // The sound image switches to the sprite named for the OFF state; a second press restores
        // ON.
        Assert.Equal("settingsManager.SoundOFF_Img", game.Find("settingsManager.settingSoundImg").GetComponent<Image>().sprite.name);
        game.Run("settingsManager.soundBtn");
        Assert.Equal("Sounds ON", Text("settingsManager.settingSoundText"));

        game.Run("settingsManager.rateBtn");
        game.Run("settingsManager.privacyPolicy");
        string said = Said();
        Assert.Contains("opens market://details", said);
        Assert.Contains("opens http://", said);
    }

    [Fact]
    public void A_rewarded_ad_pays_its_reward_once_from_the_settings_and_from_the_offer()
    {
        Launch();
        game.Run("OnClickanimation.DownwardSettingsTrigger");
        game.Run("settingsManager.rewardBtn");
        Assert.Contains("rewarded ad shown", Said());
        // The reward is paid as soon as the ad is shown; one second later the balance is
        // unchanged, so it is paid once.
        Assert.Equal(settingsManager.Instance.rewardValue, spin.Instance.coinValue);
        game.Run("wait 1");
        Assert.Equal(settingsManager.Instance.rewardValue, spin.Instance.coinValue);

        game.Run("wait 8");
        // The on-screen offer is still hidden at 9 s after launch and shown by 13 s.
        Assert.False(Shown("settingsManager.onScreenRewardBtn"));
        game.Run("wait 4");
        // Each offer pays the amount its button shows (three offers, as the amounts are random).
        for (int offer = 0; offer < 3; offer++)
        {
            Assert.True(Shown("settingsManager.onScreenRewardBtn"));
            // Takes the fourth word of the offer text, splitting on spaces and newlines, as the
            // amount offered.
            int coins = spin.Instance.coinValue, offered = int.Parse(Text("settingsManager.onScreenRewardText").Split(' ', '\n')[3]);
            game.Run("settingsManager.onScreenRewardBtnClick");
            Assert.False(Shown("settingsManager.onScreenRewardBtn"));
            Assert.Equal(coins + offered, spin.Instance.coinValue);
            game.Run("wait 6");
        }
    }

    [Fact]
    public void The_interstitial_shows_when_loaded_and_reloads_8_seconds_later_and_the_banner_shows_on_request()
    {
        Launch();
        // With the count at 4, the next ShowIntersistial call shows the ad and resets the count to
        // 0.
        adManager.Instance.adAfterGameCount = 4;
        game.Run("adManager.ShowIntersistial");
        Assert.Contains("interstitial ad shown", Said());
        Assert.Equal(0, adManager.Instance.adAfterGameCount);
        game.Run("adManager.ShowIntersistial");
        game.Run("wait 7.5");
        game.Run("adManager.ShowIntersistial");
        // Said was not drained between the calls at 0 and 7.5 seconds, so this check covers both.
        Assert.DoesNotContain("interstitial ad shown", Said());
        // The call at 15.6 seconds shows the ad again.
        game.Run("wait 8.1");
        game.Run("adManager.ShowIntersistial");
        Assert.Contains("interstitial ad shown", Said());

        game.Run("adManager.ShowBanner");
        Assert.Contains("banner ad shown", Said());
        game.Run("adManager.HideBanner");
        Assert.Contains("banner ad hidden", Said());
    }

    [Fact]
    public void A_player_who_logged_out_is_not_signed_in_at_the_next_launch()
    {
        Launch(prefsFile);
        Assert.True(Social.localUser.authenticated);
        // Logging out is kept in the prefs file, so the relaunch starts signed out until login.
        game.Run("GPServices.logout");
        Assert.False(Social.localUser.authenticated);

        Launch(prefsFile);
        Assert.False(Social.localUser.authenticated);
        game.Run("GPServices.login");
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void Scores_sent_and_speeds_reached_show_on_the_leaderboard_and_achievements_signing_in_first()
    {
        // GPLoginChoice "false" keeps the first frame from signing in, so the first sendData
        // reports nothing and showLeaderBoard signs in first, then lists no scores.
        Launch(null, () => PlayerPrefs.SetString("GPLoginChoice", "false"));
        PlayerPrefs.SetInt("maxSpeed", 1600);
        PlayerPrefs.SetInt("totalSpins", 40);
        game.Run("GPServices.sendData");
        game.Run("GPServices.showLeaderBoard");
        Assert.Contains("Play Games: signed in\nPlay Games leaderboards:\n", Said());

        game.Run("GPServices.sendData");
        game.Run("GPServices.showLeaderBoard");
        // Once signed in, sendData reports the max speed, total spins and total coins.
        Assert.Contains("Play Games leaderboards: LEADERBOARD_MAX_SPEED_ID 1600 LEADERBOARD_TOTAL_SPINS_ID 40 LEADERBOARD_TOTAL_COINS_ID 0\n", Said());

        game.Run("GPServices.showAchievement");
        // A max speed of 1600 unlocks the 500, 1000 and 1500 speed achievements.
        Assert.Contains("Play Games achievements: ACHIEVEMENT_SPEED_500_ID ACHIEVEMENT_SPEED_1000_ID ACHIEVEMENT_SPEED_1500_ID\n", Said());
    }

    [Fact]
    public void Sharing_sends_the_last_spin_count_and_the_screenshot_saved_after_launch()
    {
        Launch();
        game.Run("settingsManager.shareBtnGameOverPanel");
        // The game-over share goes out at once with the last spin count, 0 here.
        Assert.Contains("shares \"Hey Friends, 0 was my last spin count. It's Fun!\" with ", Said());

        game.Run("settingsManager.shareBtn");
        // The plain share button sends nothing right after launch; after 3 seconds it sends with
        // the path of a screenshot file that exists.
        Assert.DoesNotContain("shares", Said());
        game.Run("wait 3");
        game.Run("settingsManager.shareBtn");
        // The text after the first " with " is the file path.
        string path = Said().Split(" with ")[1].Trim();
        Assert.True(File.Exists(path));
    }

    [Fact]
    public void The_back_key_opens_the_exit_prompt_no_closes_it_and_yes_saves_the_time_and_quits()
    {
        Launch(prefsFile);
        game.Run("back");
        Assert.True(Shown("settingsManager.gameExitPanel"));
        game.Run("settingsManager.gameExitBtnNO");
        Assert.False(Shown("settingsManager.gameExitPanel"));

        game.Run("back");
        game.Run("settingsManager.gameExitBtnYES");
        Assert.True(Engine.quit);
        // YES ends the app and leaves oldDT written in the prefs file.
        Assert.Contains("oldDT", File.ReadAllText(prefsFile));
    }

    [Theory]
    [InlineData("1.1", true)]
    [InlineData("1.0", false)]
    public void The_update_prompt_shows_once_when_another_version_is_offered(string version, bool shown)
    {
        string info = Path.GetTempFileName();
        // The C# literal puts \\n in the JSON, which decodes to a backslash and n; the prompt
        // shows a real line break, so the game turns that pair into a newline.
        File.WriteAllText(info, "{\"updateAvailable\": true, \"updateAppVersion\": \"" + version + "\", \"updateText\": \"New colours.\\\\nUpdate now!\"}");
        Launch(null, () => game.Script<gameStats>().updateInfoUrl = new Uri(info).AbsoluteUri);
        game.Run("wait 0.1");
        // SendWebRequest finishes its read before returning, so the file is no longer needed here.
        File.Delete(info);

        // Version 1.1 prompts and 1.0 does not, so a matching version counts as no update.
        Assert.Equal(shown, Shown("gameStats.updateAvailablePanel"));
        if (shown)
        {
            Assert.Equal("New colours.\nUpdate now!", Text("gameStats.updateTxt"));
            Assert.Equal("Version 1.1", Text("gameStats.updateAppVer"));
            game.Run("gameStats.laterBtn");
            game.Run("gameStats.showUpdatePanel");
            // After Later, asking for the panel again leaves it hidden: the prompt appears once.
            Assert.False(Shown("gameStats.updateAvailablePanel"));
        }
    }

    [Fact]
    public void The_update_prompt_stays_hidden_when_the_information_cannot_be_had()
    {
        // A missing file makes the request set error; the game then shows no prompt and leaves
        // updateAvailable false.
        Launch(null, () => game.Script<gameStats>().updateInfoUrl = new Uri(Path.Combine(Path.GetTempPath(), "missing.json")).AbsoluteUri);
        game.Run("wait 0.1");
        Assert.False(Shown("gameStats.updateAvailablePanel"));
        Assert.False(gameStats.Instance.updateAvailable);
    }

    [Fact]
    public void Sounds_play_only_while_sounds_are_on()
    {
        Launch();
        game.Run("soundManager.gameBtnSound");
        Assert.Contains("plays soundManager.btnSound", Said());
        game.Run("settingsManager.soundBtn");
        game.Run("soundManager.gameBtnSound");
        // With sounds off, nothing plays at all.
        Assert.DoesNotContain("plays", Said());
    }

    [Fact]
    public void The_background_holds_a_random_colour_then_fades_to_the_next()
    {
        Launch();
        background_color_change background = game.Script<background_color_change>();
        Color first = background.color1, next = background.color2;
        Color[] palette = { new Color32(46, 204, 113, 255), new Color32(142, 68, 173, 255), new Color32(231, 76, 60, 255), new Color32(52, 152, 219, 255) };
        Assert.Contains(first, palette);

        // The first colour holds through 8.5 s, is mid-fade at 10.5 s and equals the saved next
        // colour by 12.5 s.
        game.Run("wait 8.5");
        Assert.Equal(first, game.Find("background_color_change.obj1").GetComponent<Image>().color);
        game.Run("wait 2");
        Assert.NotEqual(first, game.Find("background_color_change.obj1").GetComponent<Image>().color);
        game.Run("wait 2");
        Assert.Equal(next, game.Find("background_color_change.obj1").GetComponent<Image>().color);
        // color2 is read again and may have moved on, but stays within the palette.
        Assert.Contains(background.color2, palette);
    }

    [Fact]
    public void The_first_launch_seeds_counters_and_levels_at_60_fps_in_portrait_with_sounds_on()
    {
        Launch();
        foreach (string key in new[] { "totalCoins", "totalSpins", "maxSpeed" }) Assert.True(PlayerPrefs.HasKey(key));
        foreach (string key in new[] { "speedLevel", "currSpeed", "greaseLevel", "currGrease", "offlineLevel", "currState" }) Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.Equal("ON", PlayerPrefs.GetString("sounds"));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(ScreenOrientation.Portrait, UnityEngine.Screen.orientation);
    }

    [Fact]
    public void The_device_tells_its_milliseconds_since_boot()
    {
        // Arguments are evaluated left to right, so ElapsedTime is read first;
        // Environment.TickCount64 counts milliseconds since system start, and the result must lie
        // within one second below the later reading.
        Assert.InRange(offlineEarnerController.ElapsedTime(), Environment.TickCount64 - 1000, Environment.TickCount64);
    }
}

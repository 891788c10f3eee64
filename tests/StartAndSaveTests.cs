/*
 * Tests for starting and resuming, the saving of player data and the table, offline and online
 * coin regeneration, the title screen and two helper classes. Most tests prepare saved values
 * through Play's beforeStart hook, which opens the prefs, runs InitSaves, applies the changes and
 * saves before the game starts. The game then reads those values as if an earlier session had left
 * them. away builds such a hook for the regeneration tests, and noVisitStamp keeps the daily
 * stamp's coins out of the counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartAndSaveTests
{
    // ------------------------------------------------------------------ job 1: start and resume

    [Fact]
    public void StartAndResume_LoadsSavedProgressOnTheMainScreen()
    {
        using (Play play = new Play(1))
        {
            // A fresh start lands on the main screen with the notice and the first tutorial
            // showing.
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);
            Assert.Equal("Notice", play.Label("notice_root/notice_title"));
            Assert.Equal("tutorial_title_TapToDropCoin", play.Label("tutorial_panel/tutorial_title"));
            // A new save starts with 100 coins, shown as eight zero-padded digits.
            Assert.Equal("00000100", play.Label("uiMain/label_coins"));

            // A dropper tap spends one coin, and pausing and resuming leaves the state unchanged.
            play.Run("tap Dropper", "pause", "resume");
            Assert.Equal("00000099", play.Label("uiMain/label_coins"));
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);

            // The restart shows 99, so the spent coin was saved.
            play.Restart();
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);
            Assert.Equal("00000099", play.Label("uiMain/label_coins"));
        }
    }

    [Fact]
    public void PlayerData_RoundTripsUnderTheInstallId_AndAnotherKeyDoesNotReadBack()
    {
        // The hook stores level 3 and 42 coins before the first start.
        using (Play play = new Play(1, p => { PlayerData.playerLevel = 3; PlayerData.coinsAvailable = 42; }))
        {
            Assert.Equal("LV03", play.Label("uiMain/label_level"));
            Assert.Equal("00000042", play.Label("uiMain/label_coins"));

            // The same prefs on another install: its id is the save key.
            play.Restart(p => PlayerPrefs.SetString("muneris_install_id", "another-install"));
            // Under another install id the saved coins can no longer be read, and the getter
            // throws.
            Assert.ThrowsAny<Exception>(() => PlayerData.coinsAvailable);
        }
    }

    [Fact]
    public void WarningNotice_OncePerInstall_VisitStamp_OncePerDay()
    {
        using (Play play = new Play(1))
        {
            // The first start shows the warning and stamp day 1.
            Assert.Equal("game_start_warning", play.Label("notice_root/notice_desc"));
            Assert.Equal("event_desc_GetOneStamp 1", play.Label("event_root/event_desc"));

            // A restart on the same day shows neither.
            play.Restart();
            Assert.Null(play.Label("notice_root/notice_desc"));
            Assert.Null(play.Label("event_root/event_desc"));

            // The stamp date was saved yesterday (its setter always stores today).
            play.Restart(p => PlayerPrefs.SetString("dailystamp_date",
                new TEA().Encrypt(DateTime.Today.AddDays(-1).ToString(), PlayerPrefs.GetString("muneris_install_id"))));
            // The warning stays gone, and the stamp from a day earlier lets the count reach 2.
            Assert.Null(play.Label("notice_root/notice_desc"));
            Assert.Equal("event_desc_GetOneStamp 2", play.Label("event_root/event_desc"));

            // Started again the same day without a clean quit, as after a crash.
            play.Start();
            // Start without Restart skips PlayerLoop.Quit, as after a crash, and still gives no
            // second stamp that day.
            Assert.Null(play.Label("event_root/event_desc"));
        }
    }

    [Fact]
    public void SecondDayLogin_IsReported()
    {
        // The hook stores a first login a day and a half ago. The output then reports app event 1
        // and not 2.
        using (Play play = new Play(1, p => PlayerData.firstTimeLoginDate = DateTime.Now.AddDays(-1.5).ToString()))
        {
            Assert.Contains("Muneris app event: 1", play.output.ToString());
            Assert.DoesNotContain("Muneris app event: 2", play.output.ToString());
        }
    }

    // ------------------------------------------------------------------ job 6: coin regeneration

    // Today's visit stamp is already given, so its coin reward stays out of the count.
    static void noVisitStamp(Play p)
    {
        // Any value will do here, since the setter stores today's date.
        PlayerData.dailyStamp_Date = "today";
        PlayerData.dailyStamp_Visit = true;
    }

    /// <summary>
    /// Returns a start hook that stores the coin count, a last-played time the given seconds back
    /// and the purchase flag, then marks the daily stamp as given.
    /// </summary>
    static Action<Play> away(int coins, double seconds, bool boughtRegen = false)
    {
        return p =>
        {
            PlayerData.coinsAvailable = coins;
            PlayerData.lastDateTimePlayed = DateTime.Now.AddSeconds(-seconds);
            PlayerData.hasBoughtReduceGenCoinTime = boughtRegen;
            noVisitStamp(p);
        };
    }

    [Fact]
    public void OfflineRegen_FillsOnlyUpToTheCap()
    {
        // The cap is 10, the offline interval 660 s.
        using (Play play = new Play(1, away(7, 5 * 660 + 10)))
        {
            // With 7 coins, five whole intervals would give 5, but the cap of 10 allows only 3.
            Assert.Equal("3", play.Label("offline_root/offline_coins"));
            Assert.Equal("00000010", play.Label("uiMain/label_coins"));
            // The waits let the pop-up finish opening before OK closes it.
            play.Run("wait 1", "click offline_ok", "wait 1");
            Assert.Null(play.Label("offline_root/offline_coins"));

            // At the cap, nothing is added and no pop-up shows.
            play.Restart(away(10, 5 * 660 + 10));
            Assert.Null(play.Label("offline_root/offline_coins"));
            Assert.Equal("00000010", play.Label("uiMain/label_coins"));

            // At 30, above the cap, the coins stay as they are and no pop-up shows.
            play.Restart(away(30, 5 * 660 + 10));
            Assert.Null(play.Label("offline_root/offline_coins"));
            Assert.Equal("00000030", play.Label("uiMain/label_coins"));
        }
    }

    [Fact]
    public void OfflineRegen_WholeIntervals_HalvedAfterTheRegenPurchase()
    {
        // 1000 s away: one whole 660 s interval, or three of 330 s after the purchase.
        using (Play play = new Play(1, away(2, 1000)))
        {
            // 1000 s over 660 s is one whole interval, so 1 coin; the playing interval is 30 s.
            Assert.Equal("1", play.Label("offline_root/offline_coins"));
            Assert.Equal("While Playing: 30 Seconds", play.Label("offline_root/offline_playingGen"));

            // After the purchase the interval is 330 s, and 1000 s holds three of them (990 s);
            // the playing interval halves to 15 s.
            play.Restart(away(2, 1000, true));
            Assert.Equal("3", play.Label("offline_root/offline_coins"));
            Assert.Equal("While Playing: 15 Seconds", play.Label("offline_root/offline_playingGen"));
            // The pop-up names the offline interval in minutes: 660 s halved is 5.5 minutes.
            Assert.Equal("While Offline: " + 5.5f + " Minutes", play.Label("offline_root/offline_offlineGen"));
        }
    }

    [Fact]
    public void OfflineRegen_OnResume_CountsTheTimeAway()
    {
        // The hook leaves no time away at start, so no offline coins are given then.
        using (Play play = new Play(1, away(4, 0)))
        {
            play.Run("pause");
            // While paused, the last-played time is moved 2*660+10 seconds back, two whole
            // intervals.
            PlayerData.lastDateTimePlayed = DateTime.Now.AddSeconds(-2 * 660 - 10);
            play.Run("resume");
            // Resuming counts that time and offers 2 coins.
            Assert.Equal("2", play.Label("offline_root/offline_coins"));
        }
    }

    [Fact]
    public void OfflineRegen_OkDuringTheOpeningThenOkAgainClosesThePopUp()
    {
        // 1400 s is two whole 660 s intervals, so a pop-up opens on start.
        using (Play play = new Play(1, away(4, 1400)))
        {
            // OK pressed while the pop-up is still opening leaves it open.
            play.Run("click offline_ok", "wait 1");
            Assert.NotNull(play.Label("offline_root/offline_coins"));
            play.Run("click offline_ok", "wait 1");
            Assert.Null(play.Label("offline_root/offline_coins"));
            // The notice waiting behind the pop-up is closed next, then Options opens.
            play.Run("click notice_ok", "wait 0.5", "click btn_options");
            Assert.Equal(GameController.GameState.Options, play.game.gameState);
        }
    }

    [Fact]
    public void OnlineRegen_OneCoinPerIntervalBelowTheCap_HalvedAfterThePurchase()
    {
        // The regen timer starts at 0, so the first frame already adds a coin: 5 becomes 6.
        using (Play play = new Play(1, away(5, 0)))
        {
            // The first frame has already added a coin, 5 to 6.
            Assert.Equal(6, play.game.coinsAvailable);
            // At 29 seconds the 30-second interval has not passed.
            play.Run("wait 29");
            Assert.Equal(6, play.game.coinsAvailable);
            // At 30.5 seconds a second coin arrives: 7.
            play.Run("wait 1.5");
            Assert.Equal(7, play.game.coinsAvailable);
            // Ninety more seconds add three coins and reach the cap of 10.
            play.Run("wait 90");
            Assert.Equal("00000010", play.Label("uiMain/label_coins"));
            // A further 31 seconds add nothing at the cap.
            play.Run("wait 31");
            Assert.Equal("00000010", play.Label("uiMain/label_coins"));

            // With the purchase, 15.5 seconds cover the first frame's coin and one 15-second
            // interval: 5 to 7.
            play.Restart(away(5, 0, true));
            play.Run("wait 15.5");
            Assert.Equal(7, play.game.coinsAvailable);
        }
    }

    [Fact]
    public void Leaving_SchedulesTheFullCoinsReminder_UnlessNotificationsAreOff()
    {
        // 5 coins, 6 after the first frame: 4 below the cap of 10, 660 s each.
        using (Play play = new Play(1, away(5, 0)))
        {
            // 4 intervals of 660 s give 2640 seconds until the coins are full.
            Assert.Contains("Seconds left to have remaingin offline coins: 2640", play.Run("pause"));
            play.Run("resume");
            // With notifications off, the next pause reports that and no reminder time.
            NotificationController.ToggleNotification();
            Assert.Contains("Notification is turned off", play.Run("pause"));
        }
    }

    // ------------------------------------------------------------------ job 15: save and restore

    [Fact]
    public void SaveAndRestore_QuitFromTheDialogKeepsCoinsMissionsAndTable()
    {
        using (Play play = new Play(1))
        {
            // A 50-coin goal keeps the easy mission open, so its progress of 1 can be checked
            // after the restart.
            play.game.missions.missionEasy = new MissionInfo { coinType = CoinController.CoinType.Coin_1, goal = 50, reward = GameNotificationController.notificationType.mission_wall1 };
            // The tap drops a coin, a Coin_1 is collected, and the game quits through the dialog's
            // Quit.
            play.Run("tap Dropper", "fall collector Coin_1", "key escape", "alert Quit");
            int coins = play.game.coinsAvailable;
            play.Restart();
            Assert.Equal(coins, play.game.coinsAvailable);
            Assert.Equal(1, play.game.missions.missionEasy.progress);
            // The one dropper tap was saved in the total of coins dropped.
            Assert.Equal(1, PlayerData.coinsDroppedTotal);
            string table = play.Run("show");
            // The show command prints the rebuilt table.
            Assert.Contains("table: 20 Coin_1, 3 Coin_2", table);
        }
    }

    [Fact]
    public void RegularSave_KeepsCoinsEveryFiveSeconds()
    {
        // The hook keeps the stamp's coins out, so the saved count moves only by the tap.
        using (Play play = new Play(1, noVisitStamp))
        {
            play.Run("tap Dropper");
            // Right after the tap the saved value is still 100.
            Assert.Equal(100, PlayerData.coinsAvailable);
            play.Run("wait 5.5");
            // After 5.5 seconds the regular save has stored 99.
            Assert.Equal(99, PlayerData.coinsAvailable);
        }
    }

    [Fact]
    public void TableState_SavedOnPause_RebuiltOnTheNextStart()
    {
        using (Play play = new Play(1))
        {
            // tableItem picks a Coin_2 on the table, and moving it gives a known position to
            // restore.
            DropPoolProfile coin2 = play.session.tableItem(CoinController.CoinType.Coin_2, false);
            coin2.transform.position = new Vector3(3, -5, 7);
            // One Coin_1 leaves the table, and the pause saves the table state.
            play.Run("fall collector Coin_1", "pause");

            List<TableState.coinData> saved = (List<TableState.coinData>)Serializer.XMLToObject(
                PlayerPrefs.GetString("TABLE_STATE"), typeof(List<TableState.coinData>));
            // 22 items are saved, matching the 19 Coin_1 and 3 Coin_2 of the rebuilt table below.
            Assert.Equal(22, saved.Count);

            play.Run("resume");
            play.Restart();
            Assert.Contains("table: 19 Coin_1, 3 Coin_2", play.Run("show"));
            Vector3 restored = play.session.tableItem(CoinController.CoinType.Coin_2, false).transform.position;
            // The moved coin comes back at exactly the position it was saved at.
            Assert.Equal(new Vector3(3, -5, 7), restored);
        }
    }

    // ------------------------------------------------------------------ job 16: title screen

    [Fact]
    public void TitleScreen_TapOnStartOpensTheMainScreen()
    {
        using (Play play = new Play(1))
        {
            // The state is forced to Title, and the wait shows it stays there without input.
            play.game.setGameState(GameController.GameState.Title);
            play.Run("wait 0.1");
            Assert.Equal(GameController.GameState.Title, play.game.gameState);
            // Tapping the start button opens the main screen, which shows the saved coins.
            play.Run("tap StartButton");
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);
            Assert.Equal("00000100", play.Label("uiMain/label_coins"));

            // The pointer still rests on the button; without a press the title stays.
            play.game.setGameState(GameController.GameState.Title);
            play.Run("wait 1");
            // A second stay on Title without a new press does not leave it.
            Assert.Equal(GameController.GameState.Title, play.game.gameState);
        }
    }

    // ------------------------------------------------------------------ job 19: helpers

    [Fact]
    public void ArrayHelper_ComparesResizesAndRemoves()
    {
        // 1 and "1" count as equal, so the elements are not compared by type.
        Assert.True(ArrayHelper.AreEqual(new object[] { 1, "a" }, new object[] { "1", "a" }));
        Assert.False(ArrayHelper.AreEqual(new object[] { 1, 2 }, new object[] { 1, 3 }));
        // Arrays of different lengths are unequal.
        Assert.False(ArrayHelper.AreEqual(new object[] { 1 }, new object[] { 1, 2 }));

        // Growing pads the new slots with zeros and keeps the existing elements.
        int[] grown = (int[])ArrayHelper.ReDimPreserve(new[] { 1, 2 }, 4);
        Assert.Equal(new[] { 1, 2, 0, 0 }, grown);
        // Shrinking keeps only the leading elements.
        Assert.Equal(new[] { 1 }, (int[])ArrayHelper.ReDimPreserve(new[] { 1, 2 }, 1));

        // RemoveElement drops the element at the given index and closes the gap.
        Assert.Equal(new[] { "a", "c" }, (string[])ArrayHelper.RemoveElement(new[] { "a", "b", "c" }, 1));
        Assert.Equal(new[] { "a", "b" }, (string[])ArrayHelper.RemoveElement(new[] { "a", "b", "c" }, 2));
    }

    [Fact]
    public void TimeManager_WholeSecondsLeft_AndSecondsSince1970()
    {
        // The remaining time rounds down: 2.7 s ahead gives 2 and 0.3 s past gives -1, so it does
        // not truncate toward zero.
        Assert.Equal(2f, TimeManager.GetRemainingTime(DateTime.Now.AddSeconds(2.7)));
        Assert.Equal(-1f, TimeManager.GetRemainingTime(DateTime.Now.AddSeconds(-0.3)));
        // One day after the epoch start gives 86400 seconds.
        Assert.Equal(86400.0, TimeManager.GetSecSince1970(new DateTime(1970, 1, 2)));
        double ahead = (TimeManager.GetTargetDateTime(60) - DateTime.Now).TotalSeconds;
        // The range allows for the time that passes between the two reads of the clock.
        Assert.InRange(ahead, 59, 60);
    }
}

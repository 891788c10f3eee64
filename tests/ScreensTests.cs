/*
 * Tests for the mission, puzzle, screen and back-key, options, pop-up and editor-tool behaviour of
 * the game. Each test opens a Play with its own seed and drives it through text commands such as
 * click, wait, fall, key, alert, tap and menu. It then checks the labels Play.Label finds on
 * screen, the controllers' fields, or the static queries of the pop-up controllers. A few tests
 * reach private fields by reflection to force a state that normal play would take long to reach.
 * Restart reuses the same PlayerPrefs file, so whatever holds after it shows what was saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using CT = CoinController.CoinType;
using NT = GameNotificationController.notificationType;
using State = GameController.GameState;

// Jobs 10 (missions), 11 (puzzles), 12 (screens, back key), 13 (options), 14 (pop-ups), 18 (editor tools).
public class ScreensTests
{
    /// <summary>
    /// Instance members of any visibility, so reflection can read and write private fields such as
    /// _missionEndTime and _isInCollectionSubPanel.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Builds a mission from its coin type, goal and reward only; progress and completed are left
    /// out of the initializer. Tests assign the result over a drawn mission to get a goal they
    /// control.
    /// </summary>
    static MissionInfo mission(CT type, int goal, NT reward)
    {
        return new MissionInfo { coinType = type, goal = goal, reward = reward };
    }

    /// <summary>
    /// Unity's GameObject.Find returns null when no object matches, so a missing label fails here
    /// with an exception rather than with a wrong font name.
    /// </summary>
    static string font(string label)
    {
        return GameObject.Find(label).GetComponent<UILabel>().font.name;
    }

    /// <summary>
    /// Counts the enabled piece sprites, which show the pieces of the displayed puzzle. The save
    /// test compares these sprites against nine-flag patterns, so there are nine of them.
    /// </summary>
    static int pieces(PuzzleController puzzles)
    {
        return puzzles.pieceSprites.Count(s => s.enabled);
    }


    // ------------------------------------------------------------------ 10 Missions

    [Fact]
    public void Missions_CountDownCountCollectedItemsAndPayTheReward()
    {
        // Seed 10 fixes the random draws, so the missions and the table start the same on every
        // run.
        using (Play play = new Play(10))
        {
            // The countdown starts just under 24 hours, and its seconds move as the session runs,
            // so only the prefix is compared.
            Assert.StartsWith("23:59:", play.Label("uiMain/label_missionTimeLeft"));
            // A goal of 2 means two collector falls finish this mission.
            play.game.missions.missionEasy = mission(CT.Coin_1, 2, NT.mission_wall1);
            int walls = play.game.inventoryController.powerUpCount_Wall_1Min;

            // The start-up notice has to be closed first, since buttons wait while a notice shows
            // (see the pop-up test). Only a fall into the collector counts as collected.
            play.Run("click notice_ok", "wait 0.5", "click btn_missions", "fall collector Coin_1");
            Assert.Equal("mission_collect 2 Coin_1", play.Label("uiMissions/mission_easy"));
            // The progress label reads progress over goal: one Coin_1 of 2 gives "1/2".
            Assert.Equal("1/2", play.Label("uiMissions/mission_easy_progress"));
            Assert.NotNull(play.Label("uiMissions/mission_extreme_progress"));
            // The wait gives the reward banner time to appear.
            play.Run("fall collector Coin_1", "wait 0.2");
            // Once progress reaches the goal of 2, the label switches from the count to
            // "completed".
            Assert.Equal("completed", play.Label("uiMissions/mission_easy_progress"));
            // The mission_wall1 reward adds exactly one Wall_1Min power-up to the inventory.
            Assert.Equal(walls + 1, play.game.inventoryController.powerUpCount_Wall_1Min);
            Assert.Equal("mission completed!", play.Label("NotificationBanner/banner_type"));
        }
    }

    [Fact]
    public void Missions_ProgressCountsOnlyTheirOwnKindCollectedUntilDone()
    {
        // Easy and hard both count Coin_1, but hard's goal is 1. The second Coin_1 therefore shows
        // whether a finished mission keeps counting.
        using (Play play = new Play(11))
        {
            MissionController missions = play.game.missions;
            missions.missionEasy = mission(CT.Coin_1, 50, NT.mission_wall1);
            missions.missionNormal = mission(CT.Coin_2, 40, NT.mission_spare1);
            missions.missionHard = mission(CT.Coin_1, 1, NT.mission_wall3);
            int walls3 = play.game.inventoryController.powerUpCount_Wall_3Min;

            // Lost in a side hole or a slot hole: not collected.
            play.Run("click notice_ok", "fall side_left Coin_1", "fall slot_right Coin_1");
            // Both sums at zero show that a coin lost through a side hole or a slot hole advances
            // neither Coin_1 mission.
            Assert.Equal(0, missions.missionEasy.progress + missions.missionHard.progress);
            // Coin_2 is collected before any Coin_1, so it can move only the normal mission.
            play.Run("fall collector Coin_2");
            Assert.Equal(0, missions.missionEasy.progress);
            Assert.Equal(1, missions.missionNormal.progress);
            // After two Coin_1 falls the easy mission stands at 2, and the normal (Coin_2) mission
            // stays at 1.
            play.Run("fall collector Coin_1", "fall collector Coin_1");
            Assert.Equal(2, missions.missionEasy.progress);
            Assert.Equal(1, missions.missionNormal.progress);
            // A completed mission counts no further and pays once.
            Assert.True(missions.missionHard.completed);
            // Hard stays at 1 although two Coin_1 fell, so counting stops once the goal is met.
            Assert.Equal(1, missions.missionHard.progress);
            // Exactly one more Wall_3Min: the reward is paid once, not on every later Coin_1.
            Assert.Equal(walls3 + 1, play.game.inventoryController.powerUpCount_Wall_3Min);
        }
    }

    [Fact]
    public void Missions_AreKeptWhileTimeLeftAndRenewedWhenTimeIsUp()
    {
        // Seed 12 fixes the random draws, so the mission sets drawn on start are the same on every
        // run.
        using (Play play = new Play(12))
        {
            play.game.missions.missionEasy = mission(CT.Coin_1, 50, NT.mission_wall1);
            // One Coin_1 is collected before the restart, so the restored progress can be checked
            // at 1.
            play.Run("click notice_ok", "fall collector Coin_1");

            // The checks below show that the mission set and its progress come back after a quit
            // and a start on the same prefs while time is left.
            play.Restart();
            MissionController missions = play.game.missions;
            Assert.Equal(CT.Coin_1, missions.missionEasy.coinType);
            Assert.Equal(1, missions.missionEasy.progress);

            // Time up while playing: a new set with a new 24-hour countdown.
            MissionInfo old = missions.missionEasy;
            // A private end time one second in the past makes the next update find the time up
            // while the game runs.
            typeof(MissionController).GetField("_missionEndTime", Any).SetValue(missions, DateTime.Now.AddSeconds(-1));
            play.Run("wait 0.1");
            // NotSame checks for a newly drawn MissionInfo object, not just a reset of the old
            // one.
            Assert.NotSame(old, missions.missionEasy);
            foreach (MissionInfo m in new[] { missions.missionEasy, missions.missionNormal, missions.missionHard, missions.missionExtreme })
                Assert.True(m.progress == 0 && !m.completed && m.goal > 0);
            // The new countdown starts again from just under 24 hours.
            Assert.StartsWith("23:59:", play.Label("uiMain/label_missionTimeLeft"));

            // Time up while away: drawn anew on start.
            missions.missionEasy.progress = 7;
            // Progress 7 would come back if the set were kept. The hook moves the saved end time a
            // minute into the past before the game starts.
            play.Restart(p => PlayerData.missionEndTime = DateTime.Now.AddMinutes(-1));
            Assert.Equal(0, play.game.missions.missionEasy.progress);
            // The new end time lies more than 23 hours ahead, so a fresh 24-hour period was saved
            // on start.
            Assert.True(PlayerData.missionEndTime > DateTime.Now.AddHours(23));
        }
    }

    // ------------------------------------------------------------------ 11 Puzzle collection

    [Fact]
    public void Puzzles_EggsGivePiecesBrowseAndSellAFinishedOne()
    {
        // Seed 20 fixes the random draws for this session.
        using (Play play = new Play(20))
        {
            PuzzleController puzzles = play.game.puzzleController;
            play.Run("click notice_ok", "wait 0.5");
            // The egg is spawned directly, and its collector fall then counts as collecting it.
            play.game.bonusDropper.Spawn(CT.Egg);
            play.Run("fall collector Egg", "wait 0.2");
            // The egg added one piece to the displayed puzzle, which starts at the first of the
            // three.
            Assert.Equal(1, pieces(puzzles));
            Assert.Equal("puzzle capsule!", play.Label("NotificationBanner/banner_type"));

            // Left on the first puzzle keeps the index at 0: browsing does not wrap below the
            // first.
            play.Run("click btn_collections", "click puzzle_left");
            Assert.Equal(0, puzzles.DisplayedPuzzleIndex);
            // Three rights from 0 end at 2, the last of the three puzzles, so browsing stops there
            // as well.
            play.Run("click puzzle_right", "click puzzle_right", "click puzzle_right");
            Assert.Equal(2, puzzles.DisplayedPuzzleIndex);
            // The piece sprites switch to the atlas of the displayed puzzle.
            Assert.Same(puzzles.puzzleAtlases[2], puzzles.pieceSprites[0].atlas);
            // Puzzle 2 has no pieces yet, so no sprite is enabled.
            Assert.Equal(0, pieces(puzzles));

            // Unfinished: selling does nothing.
            int coins = play.game.coinsAvailable;
            // Two lefts return to puzzle 0, which holds one piece and is unfinished.
            play.Run("click puzzle_left", "click puzzle_left", "click puzzle_sell");
            Assert.Equal(coins, play.game.coinsAvailable);
            // The sell click changed neither the coins nor the piece.
            Assert.Equal(1, pieces(puzzles));

            // All nine flags are set on every puzzle, so each one counts as finished and no piece
            // is left for an egg to give.
            foreach (PuzzleData p in puzzles.puzzles)
                p.hasBL = p.hasBM = p.hasBR = p.hasML = p.hasMM = p.hasMR = p.hasTL = p.hasTM = p.hasTR = true;
            // Every puzzle finished: an egg gives nothing. Selling pays and empties the shown one only.
            play.game.bonusDropper.Spawn(CT.Egg);
            // Sell acts on the displayed puzzle, still puzzle 0.
            play.Run("fall collector Egg", "click puzzle_sell");
            // The sale pays sellPrice exactly once, and the egg added no coins.
            Assert.Equal(coins + puzzles.sellPrice, play.game.coinsAvailable);
            // The sold puzzle loses all of its pieces.
            Assert.Equal(0, pieces(puzzles));
            // Puzzle 1 keeps its flags: only the shown puzzle is emptied.
            Assert.True(puzzles.puzzles[1].hasBL);
        }
    }

    [Fact]
    public void Puzzles_SaveStringRoundTripKeepsEveryPieceInPlace()
    {
        // Seed 21 fixes the random draws for this session.
        using (Play play = new Play(21))
        {
            PuzzleController puzzles = play.game.puzzleController;
            // The loops below assume exactly three puzzles, before the restart and after it.
            Assert.Equal(3, puzzles.puzzles.Count);
            // A different pattern in each puzzle, so any shifted flag shows.
            bool[][] patterns = {
                new[] { true, false, false, false, false, true, false, true, false },
                new[] { false, true, false, false, false, false, false, false, true },
                new[] { true, true, true, true, true, false, false, true, true } };
            // The flags are written in the order BL, BM, BR, ML, MM, MR, TL, TM, TR. The same
            // order is used in the check and matches the order of the nine piece sprites compared
            // below.
            for (int p = 0; p < 3; p++)
            {
                PuzzleData d = puzzles.puzzles[p];
                bool[] f = patterns[p];
                d.hasBL = f[0]; d.hasBM = f[1]; d.hasBR = f[2]; d.hasML = f[3]; d.hasMM = f[4];
                d.hasMR = f[5]; d.hasTL = f[6]; d.hasTM = f[7]; d.hasTR = f[8];
            }
            // The flags are written to the prefs explicitly, so the restart reads this save.
            PlayerData.savePuzzleData(puzzles);

            play.Restart();
            puzzles = play.game.puzzleController;
            Assert.Equal(3, puzzles.puzzles.Count);
            for (int p = 0; p < 3; p++)
            {
                PuzzleData d = puzzles.puzzles[p];
                // After loading, each puzzle gets back the atlas at its own index.
                Assert.Same(puzzles.puzzleAtlases[p], d.puzzleAtlas);
                Assert.Equal(patterns[p], new[] { d.hasBL, d.hasBM, d.hasBR, d.hasML, d.hasMM, d.hasMR, d.hasTL, d.hasTM, d.hasTR });
                // Setting DisplayedPuzzleIndex refreshes the piece sprites, and the next assertion
                // relies on that refresh.
                puzzles.DisplayedPuzzleIndex = p;
                // The enabled sprites mirror the restored flags in the same nine-piece order.
                Assert.Equal(patterns[p], puzzles.pieceSprites.Select(s => s.enabled).ToArray());
            }
        }
    }

    // ------------------------------------------------------------------ 12 Screens and back key

    [Fact]
    public void Screens_EveryScreenOpensAndGoesBackToMain()
    {
        // Seed 30 fixes the random draws for this session.
        using (Play play = new Play(30))
        {
            play.Run("click notice_ok", "wait 0.5");
            // Each entry is "button name:state name". The first part builds the names btn_ and
            // back_, and the second is compared with the name of gameState.
            foreach (string screen in new[] { "missions:Missions", "dolls:Dolls", "shop:Store", "collections:Collections", "stamps:Stamps", "options:Options" })
            {
                string[] s = screen.Split(':');
                play.Run("click btn_" + s[0]);
                Assert.Equal(s[1], play.game.gameState.ToString());
                // Play.Label returns null for a label that is not on screen, so the main coin
                // label is hidden while another screen is open.
                Assert.Null(play.Label("uiMain/label_coins"));
                play.Run("click back_" + s[0]);
                Assert.Equal(State.MainScreen, play.game.gameState);
                Assert.NotNull(play.Label("uiMain/label_coins"));
            }

            // Dress-up, from the dolls screen, goes through a scene transition both ways.
            play.Run("click btn_dolls", "click btn_dressup", "wait 1.5");
            Assert.Equal(State.DressUp, play.game.gameState);
            // After the transition the dress-up UI object is active.
            Assert.True(play.game.uiDressup.activeSelf);
            play.Run("click back_dressup", "wait 1.5");
            Assert.Equal(State.MainScreen, play.game.gameState);
            Assert.True(play.game.uiMain.activeSelf);

            // Torn down, as on a scene reload: nothing destroyed stays on the static events.
            Transform scene = play.game.transform;
            while (scene.parent != null) scene = scene.parent;
            UnityEngine.Object.Destroy(scene.gameObject);
            // The character controller's object is destroyed on its own, since it is not under
            // that root.
            UnityEngine.Object.Destroy(play.game.characterController.gameObject);
            // The wait lets the destruction take effect before the static events are read.
            play.Run("wait 0.1");
            // GameStateChanged is a private static event, read by reflection. Null means every
            // destroyed subscriber removed its handler.
            Assert.Null(typeof(GameController).GetField("GameStateChanged", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            Assert.Null(DropPoolProfile.CoinKilled);
        }
    }

    [Fact]
    public void BackKey_ClosesTheTopOverlayFirstThenLeavesTheScreen()
    {
        // Seed 31 fixes the random draws for this session.
        using (Play play = new Play(31))
        {
            // The help page is opened over the options screen.
            play.Run("click notice_ok", "wait 0.5", "click btn_options", "click opt_help", "wait 0.5");
            // Two more pop-ups are stacked on top: promotion, then offline regen.
            PromotionViewController.ShowPromotionPopUp(ShopButtonController.enShopButtonFunction.Coin_900);
            OfflineRegenViewController.ShowOfflineRegenPopUp(3);
            // The back key closes the offline pop-up first. The next presses close help and then
            // the promotion, which is not the order they opened in, since help came first.
            play.Run("wait 0.5", "key escape", "wait 0.5");
            Assert.False(OfflineRegenViewController.IsOfflineRegenPopUp());
            Assert.True(HelpPageController.IsInHelpPage());
            play.Run("key escape", "wait 0.5");
            Assert.False(HelpPageController.IsInHelpPage());
            Assert.True(PromotionViewController.IsPromotionPopUp());
            play.Run("key escape", "wait 0.5");
            Assert.False(PromotionViewController.IsPromotionPopUp());
            Assert.Equal(State.Options, play.game.gameState);
            // With no overlay left, the back key leaves Options for the main screen.
            play.Run("key escape");
            Assert.Equal(State.MainScreen, play.game.gameState);
            // No alert is open, so that press did not also bring up the quit dialog.
            Assert.Null(EtceteraAndroid.OpenAlertText);

            // The chest panel closes before the collections screen does.
            play.Run("click btn_collections", "click chest_open", "key escape");
            Assert.Equal(State.Collections, play.game.gameState);
            // The private sub-panel flag is read by reflection; it is cleared while the state
            // stays Collections.
            Assert.False((bool)typeof(GameController).GetField("_isInCollectionSubPanel", Any).GetValue(play.game));
            play.Run("key escape");
            Assert.Equal(State.MainScreen, play.game.gameState);
            // On the main screen the back key opens the quit alert, and Run returns the printed
            // text that shows it.
            Assert.Contains("Alert: Quit Game", play.Run("key escape"));
        }
    }

    [Fact]
    public void QuitDialog_CancelStaysAndQuitEnds()
    {
        // Seed 32 fixes the random draws for this session.
        using (Play play = new Play(32))
        {
            play.Run("click notice_ok", "key escape");
            Assert.True(QuitGameDialogController.IsInQuitDialog());
            // "alert Cancel" answers the open alert with its Cancel button.
            play.Run("alert Cancel", "wait 0.5");
            Assert.False(PlayerLoop.HasQuit);
            Assert.False(QuitGameDialogController.IsInQuitDialog());
            // Buttons work again and the back key opens the dialog anew.
            play.Run("click btn_missions");
            Assert.Equal(State.Missions, play.game.gameState);
            // The first escape leaves Missions and the second opens the quit alert again.
            Assert.Contains("Alert: Quit Game", play.Run("key escape", "key escape"));

            // Answering Quit prints the quit message and ends the session, as HasQuit shows.
            Assert.Contains("! Prepare to quit game", play.Run("alert Quit"));
            Assert.True(PlayerLoop.HasQuit);
        }
    }

    [Fact]
    public void QuitDialog_BackKeyCancelsItAndButtonsAnswerAgain()
    {
        // Seed 33 fixes the random draws for this session.
        using (Play play = new Play(33))
        {
            play.Run("click notice_ok", "wait 0.5", "key escape");
            Assert.True(QuitGameDialogController.IsInQuitDialog());
            // The back key pressed while the quit dialog is open cancels the dialog.
            play.Run("key escape", "wait 0.5");
            Assert.False(QuitGameDialogController.IsInQuitDialog());
            // The alert itself is gone too, not only the dialog's flag.
            Assert.Null(EtceteraAndroid.OpenAlertText);
            // Buttons answer again after the cancel.
            play.Run("click btn_missions");
            Assert.Equal(State.Missions, play.game.gameState);
        }
    }

    // ------------------------------------------------------------------ 13 Options

    [Fact]
    public void Options_TogglesVersionHelpLinksAndLanguage()
    {
        // Seed 40 fixes the random draws for this session.
        using (Play play = new Play(40))
        {
            play.Run("click notice_ok", "wait 0.5", "click btn_options");
            Assert.Equal("v1.0.0", play.Label("uiOptions/label_version"));
            Assert.Equal("ON", play.Label("uiOptions/label_music"));
            // Each switch starts ON, and one click turns it OFF.
            play.Run("click opt_music", "click opt_sound", "click opt_notification");
            Assert.Equal("OFF", play.Label("uiOptions/label_music"));
            Assert.Equal("OFF", play.Label("uiOptions/label_sound"));
            Assert.Equal("OFF", play.Label("uiOptions/label_notification"));
            // The notification switch also turns the notification controller off.
            Assert.False(NotificationController.IsNotificationOnline());

            // The support button raises an app event that shows in the output.
            Assert.Contains("Muneris app event: customersupport", play.Run("click opt_support"));
            // The privacy button opens its link, and the call shows in the output.
            Assert.Contains("Application.OpenURL: https://www.example.com/privacy", play.Run("click opt_privacy"));

            // back_options pressed while help is open does not leave Options, and help stays on
            // screen.
            play.Run("click opt_help", "wait 0.5", "click back_options");
            Assert.Equal("help_text", play.Label("help_root/help_text"));
            Assert.Equal(State.Options, play.game.gameState);
            play.Run("click help_close", "wait 0.5");
            Assert.Null(play.Label("help_root/help_text"));

            // Label fonts follow the language, also on screens opened later.
            Assert.Equal("Font_English", font("title_options"));
            // Switching the language changes the font of a label already on screen.
            play.Run("click lang_Chinese");
            Assert.Equal("Font_Chinese", font("title_options"));
            // A screen opened after the switch gets the new font as well.
            play.Run("click back_options", "click btn_missions");
            Assert.Equal("Font_Chinese", font("title_missions"));

            // The language is kept for the next start.
            play.Restart();
            // No notice_ok is needed after the restart, since the start-up warning shows once per
            // install.
            play.Run("click btn_options");
            Assert.Equal("Font_Chinese", font("title_options"));
        }
    }

    [Fact]
    public void Options_SwitchesAreSavedAndMusicAndSoundFollowThem()
    {
        // Seed 41 fixes the random draws for this session.
        using (Play play = new Play(41))
        {
            // The SFX source is found before playing, so the sound it last played can be read
            // after the drop.
            AudioSource sfx = GameObject.Find("SFX").GetComponent<AudioSource>();
            // With sound off, tapping the dropper must not play the drop sound.
            play.Run("click notice_ok", "wait 0.5", "click btn_options", "click opt_music", "click opt_sound", "click back_options", "tap Dropper");
            Assert.NotEqual("audio_dropCoin", sfx.lastOneShot == null ? null : sfx.lastOneShot.name);
            // The wait lets the music fade down to volume 0.
            play.Run("wait 1");
            Assert.Equal(0f, play.game.musicController.as_BGM.volume);

            // After the restart both switches still read OFF, so they were saved.
            play.Restart();
            play.Run("click btn_options");
            Assert.Equal("OFF", play.Label("uiOptions/label_music"));
            Assert.Equal("OFF", play.Label("uiOptions/label_sound"));
            Assert.Equal(0f, play.game.musicController.as_BGM.volume);

            // With both switches on again, the 5-second wait covers the drop and the music's fade.
            play.Run("click opt_music", "click opt_sound", "click back_options", "tap Dropper", "wait 5");
            // SFX is looked up again, since the restart built new scene objects.
            Assert.Equal("audio_dropCoin", GameObject.Find("SFX").GetComponent<AudioSource>().lastOneShot.name);
            // The music fades in (after fading out the silence before it).
            Assert.True(play.game.musicController.as_BGM.isPlaying && play.game.musicController.as_BGM.volume > 0.3f);
        }
    }

    [Fact]
    public void Options_CrossPromotionOpensTheLinkFromTheRemoteSettingsOnly()
    {
        // Seed 42 fixes the random draws for this session.
        using (Play play = new Play(42))
        {
            play.Run("click notice_ok", "wait 0.5", "click btn_options");
            // Without a remote settings file the button opens no link.
            Assert.DoesNotContain("OpenURL", play.Run("click opt_crosspromo"));
            // The remote settings sit beside the prefs file.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(play.prefsPath), "cargo.json"), "{\"crosspromotion1\": \"https://www.example.com/more-games\"}");
            // A file written during the session is read on the next click, with no restart needed.
            Assert.Contains("Application.OpenURL: https://www.example.com/more-games", play.Run("click opt_crosspromo"));
        }
    }

    // ------------------------------------------------------------------ 14 Pop-ups

    [Fact]
    public void PopUps_NoticesEventsBannerAndCoinPopUps()
    {
        // Seed 50 fixes the random draws for this session.
        using (Play play = new Play(50))
        {
            // The start-up warning; a store message queues behind it and buttons wait.
            GameController.ShowMunerisMSG("Store", "thanks");
            // The start-up notice still shows, and the store message waits behind it.
            Assert.Equal("Notice", play.Label("notice_root/notice_title"));
            // A button pressed while a notice is open is ignored, so the state stays MainScreen.
            play.Run("click btn_missions");
            Assert.Equal(State.MainScreen, play.game.gameState);
            play.Run("click notice_ok", "wait 0.5");
            // Closing the first notice brings up the queued store message with its title and text.
            Assert.Equal("Store", play.Label("notice_root/notice_title"));
            Assert.Equal("thanks", play.Label("notice_root/notice_desc"));
            play.Run("click notice_ok", "wait 0.5");
            // With the queue empty, no notice is left on screen.
            Assert.Null(play.Label("notice_root/notice_title"));

            // The daily visit stamp's event pop-up closes by itself; event pop-ups wait for the main screen.
            Assert.Equal("event_title_GetOneStamp", play.Label("event_root/event_title"));
            // After 2.5 seconds the stamp pop-up has closed without a click, and the missions
            // screen opens.
            play.Run("wait 2.5", "click btn_missions");
            Assert.Null(play.Label("event_root/event_title"));
            // An event pop-up requested while Missions is open stays hidden until the main screen
            // returns.
            EventPopUpController.ShowEventPopUp(new EventPopUpClass(EventPopUpType.GetCostume));
            play.Run("wait 0.5");
            Assert.Null(play.Label("event_root/event_title"));
            play.Run("click back_missions", "wait 0.5");
            Assert.Equal("event_title_GetCostume", play.Label("event_root/event_title"));

            // The coin pop-up sprite is found under getCoin_1 before any coin falls.
            UISprite coinPopUp = GameObject.Find("getCoin_1").GetComponentInChildren<UISprite>();
            // The wait lets the event pop-up close first. Collecting Coin_1 then shows the coin
            // pop-up, which is off again a second later.
            play.Run("wait 2.5", "fall collector Coin_1");
            Assert.True(coinPopUp.enabled);
            play.Run("wait 1");
            Assert.False(coinPopUp.enabled);

            // The banner slides in and out again.
            play.game.gameNotifications.addNotification(NT.levelUp);
            play.Run("wait 1");
            Assert.Equal("level up!", play.Label("NotificationBanner/banner_type"));
            // Shown, the banner sits above y 200; three seconds later it is below y -100.
            Assert.True(play.game.gameNotifications.transform.localPosition.y > 200);
            play.Run("wait 3");
            Assert.True(play.game.gameNotifications.transform.localPosition.y < -100);

            // A second OK while a notice closes skips none of those queued.
            GameController.ShowMunerisMSG("Store", "thanks");
            GameController.ShowMunerisMSG("Bank", "more");
            // Two OKs in quick succession close only the store notice, and the bank notice follows
            // rather than being skipped.
            play.Run("wait 0.5", "click notice_ok", "click notice_ok", "wait 0.5");
            Assert.Equal("Bank", play.Label("notice_root/notice_title"));
        }
    }

    [Fact]
    public void Tutorials_StepThroughAndOnceFinishedAreNotShownAgain()
    {
        // Seed 52 fixes the random draws for this session.
        using (Play play = new Play(52))
        {
            // The tap-to-drop tutorial shows from the start, together with the notice.
            Assert.Equal("tutorial_title_TapToDropCoin", play.Label("tutorial_panel/tutorial_title"));
            // After the notice closes and 5 seconds pass, that tutorial is gone and its step
            // counts as finished.
            play.Run("click notice_ok", "wait 5");
            Assert.Null(play.Label("tutorial_panel/tutorial_title"));
            Assert.True(TutorialController.IsFinishTutorStep("TapToDropCoin"));

            // The Stamp tutorial given a second step; a tap before a step has opened is ignored.
            TutorialInfo first = TutorialController.TutorialMaps["Stamp"].tutorialInfo[0];
            TutorialController.TutorialMaps["Stamp"].tutorialInfo.Add(new TutorialInfo {
                title = "second_title", desc = "second_desc", spriteName = "", root = first.root, ts_root = first.ts_root });
            // chest_open starts the Stamp tutorial. The immediate tutorial_close comes before the
            // step has opened and is ignored, and back_collections does not leave the screen while
            // the tutorial shows.
            play.Run("click btn_collections", "click chest_open", "click tutorial_close", "wait 0.5", "click back_collections");
            Assert.Equal("tutorial_title_Stamp", play.Label("tutorial_panel/tutorial_title"));
            Assert.Equal(State.Collections, play.game.gameState);
            // The 0.7-second wait lets the second step open after the first closes.
            play.Run("click tutorial_close", "wait 0.7");
            Assert.Equal("second_title", play.Label("tutorial_panel/tutorial_title"));
            // The tutorial is not finished until its last step is closed.
            Assert.False(TutorialController.IsFinishTutorStep("Stamp"));
            play.Run("click tutorial_close", "wait 0.5");
            Assert.Null(play.Label("tutorial_panel/tutorial_title"));
            // Reopening the chest shows no tutorial, because a finished one is not shown again.
            play.Run("click chest_close", "click chest_open", "wait 0.5");
            Assert.Null(play.Label("tutorial_panel/tutorial_title"));

            play.Restart();
            play.Run("wait 0.5");
            Assert.Null(play.Label("tutorial_panel/tutorial_title"));
            // After the restart no tutorial shows and the game is not in one.
            Assert.False(TutorialController.IsInTutorial(false));
        }
    }

    [Fact]
    public void Rating_AskedEveryFifthLevelAndYesIsRemembered()
    {
        // The hook sets level 4 with XP at 4*25-1, one point short, so a single collected coin
        // lifts the level to 5.
        using (Play play = new Play(53, p => { PlayerData.playerLevel = 4; PlayerData.playerXP = 4 * 25 - 1; }))
        {
            play.Run("click notice_ok", "fall collector Coin_1");
            Assert.Equal("LV05", play.Label("uiMain/label_level"));
            // Six seconds give the rating pop-up time to appear at level 5.
            play.Run("wait 6");
            Assert.Equal("rating_ask_for_review", play.Label("rating_root/rating_text"));
            // Yes opens the review link, shown in the output, and closes the pop-up.
            Assert.Contains("Application.OpenURL: https://store.example.com/review", play.Run("click rating_yes", "wait 0.5"));
            Assert.Null(play.Label("rating_root/rating_text"));

            // Level 10 is also a multiple of five, but after yes the rating is not asked again.
            play.Restart(p => { PlayerData.playerLevel = 9; PlayerData.playerXP = 9 * 25 - 1; });
            play.Run("fall collector Coin_1", "wait 6");
            Assert.Equal("LV10", play.Label("uiMain/label_level"));
            Assert.False(RatingViewController.IsRatingPopUp());
        }
    }

    // ------------------------------------------------------------------ 18 Editor tools

    [Fact]
    public void EditorTools_ContextMenuCommandsSwapFontsListLabelsAndFillThePool()
    {
        // Seed 60 fixes the random draws for this session.
        using (Play play = new Play(60))
        {
            // CheckAtlas: the active labels under UI in the default font move to the English font.
            CheckAtlas checkAtlas = GameObject.Find("CheckAtlas").GetComponent<CheckAtlas>();
            // The font to replace is the from of the first change target.
            UIFont from = checkAtlas.changeTarget[0].from;
            UILabel[] labels = checkAtlas.go_changeObjectHost.GetComponentsInChildren<UILabel>();
            // Labels already in the source font are counted beforehand; a count above zero keeps
            // the check meaningful.
            int swapped = labels.Count(l => l.font == from);
            Assert.True(swapped > 0);
            // The menu command reports the target font's name and the number of labels it changed.
            Assert.Contains("Change Font-Font_English: " + swapped, play.Run("menu CheckAtlas Change All UILabel To Target Atlas"));
            Assert.DoesNotContain(labels, l => l.font == from);
            // Clear up empties both the host reference and the target list.
            play.Run("menu CheckAtlas Clear up");
            Assert.Null(checkAtlas.go_changeObjectHost);
            Assert.Empty(checkAtlas.changeTarget);

            // CheckerController: the localized labels on screen with their keys.
            play.Run("click notice_ok", "wait 0.5", "click btn_options");
            string output = play.Run("menu Checker Check all UILocalizationWithFont in scene");
            // The output lists each localized label on screen with its words.
            Assert.Contains("ui obj name: title_options      localization words: Options", output);
            // Exactly one such label is counted on this screen.
            Assert.Contains("Total using UILocalizeWithFont: 1", output);

            // PoolManager "Get ref": the lists filled again from the idle items, by name.
            PoolManager pool = PoolManager.GetInstance();
            // Counts the idle pool items under t_objPlace whose name matches.
            Func<string, int> idle = name => pool.t_objPlace.GetComponentsInChildren<DropPoolProfile>().Count(d => d.name == name);
            // The three lists are emptied so that Get ref has to refill them.
            pool.list_hexagonCoin1.Clear();
            pool.list_Egg.Clear();
            pool.list_Plush_Odie.Clear();
            play.Run("menu POOL Get ref");
            Assert.True(pool.list_hexagonCoin1.Count > 0);
            // Each list is refilled with exactly the idle items of its name.
            Assert.Equal(idle("item_coin_1"), pool.list_hexagonCoin1.Count);
            Assert.Equal(idle("item_capsule"), pool.list_Egg.Count);
            // The Plush_Odie list stays empty after Get ref.
            Assert.Empty(pool.list_Plush_Odie);
        }
    }
}

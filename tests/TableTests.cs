/*
 * Drives a running game through a Play session: each test scripts taps, clicks, waits and coins
 * falling into named holes with Run, then reads scene objects, player data and controller fields
 * to check coins, credits, XP, slot verdicts, walls, effects and promotions. The static helpers at
 * the top and bottom only read state, except Spawn and SpinTo, which act on the game, and Judged,
 * which attaches a handler to the static slot machine event. Each test builds its Play in a using
 * block, and some pass a setup delegate that seeds player data. Timings in Run lean on the game's
 * own cooldowns and durations, so the waits are part of what is checked.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using V = SlotWheel.SlotValue;
using S = SlotMachine.SlotMachineState;
using T = CoinController.CoinType;

// Jobs 2 (drop coins), 3 (collect what falls), 4 (slot machine), 17 (effects and decorations).
public class TableTests
{
    /// <summary>
    /// Counts active children under COINS whose coin type name matches, so deactivated coins drop
    /// out of the count; every child must carry a DropPoolProfile with a coin controller or the
    /// lookup throws.
    /// </summary>
    static int OnTable(string type)
    {
        int n = 0;
        foreach (Transform child in GameObject.Find("COINS").transform)
            if (child.gameObject.activeInHierarchy && child.GetComponent<DropPoolProfile>().coinController.coinType.ToString() == type) n++;
        return n;
    }

    /// <summary>
    /// Reads the clip recorded as lastOneShot on the SFX audio source and returns its name, or null
    /// when nothing has been recorded.
    /// </summary>
    static string LastSound()
    {
        AudioClip clip = GameObject.Find("SFX").GetComponent<AudioSource>().lastOneShot;
        return clip == null ? null : clip.name;
    }

    /// <summary>
    /// Counts coinLight_1 to coinLight_5 whose sprite red channel is above 0.5, giving 0 to 5; the
    /// cooldown test reads this as the number of ready drop charges.
    /// </summary>
    static int LitLights()
    {
        int lit = 0;
        for (int i = 1; i <= 5; i++)
            if (GameObject.Find("coinLight_" + i).GetComponent<UISprite>().color.r > 0.5f) lit++;
        return lit;
    }

    /// <summary>
    /// Sums the nine has-flags of every puzzle, so two puzzles holding three and one pieces give 4.
    /// </summary>
    static int Pieces(Play play)
    {
        int n = 0;
        foreach (PuzzleData p in play.game.puzzleController.puzzles)
            foreach (bool has in new[] { p.hasBL, p.hasBM, p.hasBR, p.hasML, p.hasMM, p.hasMR, p.hasTL, p.hasTM, p.hasTR })
                n += has ? 1 : 0;
        return n;
    }

    // Puts an item on the table the way the game's bonus dropper does.
    static void Spawn(Play play, T type) { play.game.bonusDropper.Spawn(type); }

    /// <summary>
    /// The returned list keeps filling as verdicts arrive, with Started skipped, so it must be
    /// taken before the spins it is meant to record.
    /// </summary>
    static List<S> Judged()
    {
        List<S> states = new List<S>();
        SlotMachine.SlotMachineEvent += s => { if (s != S.Started) states.Add(s); };
        return states;
    }

    // Stops the reels on the given symbols, as a spin does, and lets the machine judge them.
    static void SpinTo(Play play, V l, V m, V r)
    {
        // Each reel is given its target symbol, so the verdict depends only on the three values
        // passed in.
        play.game.slotMachine.SlotL.StartSpin(l);
        play.game.slotMachine.SlotM.StartSpin(m);
        play.game.slotMachine.SlotR.StartSpin(r);
        // Callers assert straight after SpinTo, so this wait has to cover the reels stopping and
        // the verdict being raised.
        play.Run("wait 2.2");
    }

    /// <summary>
    /// Names the item on the promo_buy button; only meaningful once a promotion has opened.
    /// </summary>
    static string PromotedItem() { return GameObject.Find("promo_buy").GetComponent<ShopButtonController>().buttonFunction.ToString(); }

    // job 2: drop coins

    [Fact]
    public void DropCoins_TapSpendsACoinAndDropsOneOnTheTable()
    {
        using (Play play = new Play(1))
        {
            // One tap spends one coin and the label shows eight digits, so 42 coins become
            // "00000041".
            int coins = play.game.coinsAvailable;
            int onTable = OnTable("Coin_1");
            play.Run("tap Dropper", "wait 0.1");
            Assert.Equal(coins - 1, play.game.coinsAvailable);
            Assert.Equal((coins - 1).ToString("D8"), play.Label("uiMain/label_coins"));
            Assert.Equal(onTable + 1, OnTable("Coin_1"));
            Assert.Equal("audio_dropCoin", LastSound());

            // A coin that freezes after a delay is held on x once the delay has run.
            CoinController dropped = null;
            // The loop leaves the last child in dropped, which is taken to be the coin just
            // dropped.
            foreach (Transform child in GameObject.Find("COINS").transform) dropped = child.GetComponent<DropPoolProfile>().coinController;
            dropped.freezeType = CoinController.FreezeType.AfterDelay;
            play.Run("wait 2");
            Assert.Equal(RigidbodyConstraints.FreezePositionX, dropped.rigidbody.constraints);
        }
    }

    [Fact]
    public void DropCoins_CooldownChargesRefillAndOnlyOnTheMainScreen()
    {
        using (Play play = new Play(1))
        {
            int coins = play.game.coinsAvailable;
            // Two taps in one Run spend a single coin; the second falls inside the cooldown.
            play.Run("tap Dropper", "tap Dropper");
            Assert.Equal(coins - 1, play.game.coinsAvailable);

            // Taps just past the cooldown use up the charges faster than they come back.
            int refused = 0;
            // Taps every 0.25 s until the first refusal or twelve tries; refused ends at 0 or 1,
            // so asserting 1 proves a refusal came within twelve taps.
            for (int i = 0; i < 12 && refused == 0; i++)
            {
                int before = play.game.coinsAvailable;
                play.Run("wait 0.25", "tap Dropper");
                if (play.game.coinsAvailable == before) refused++;
            }
            Assert.Equal(1, refused);
            // The first tap plus the accepted ones in the loop: between 5 and 9 coins spent in
            // all.
            Assert.InRange(coins - play.game.coinsAvailable, 5, 9);
            play.Run("wait 0.3");
            Assert.Equal(0, LitLights());

            // Five seconds of rest refill all five lights, and five taps 0.25 s apart are then all
            // accepted.
            play.Run("wait 5");
            Assert.Equal(5, LitLights());
            coins = play.game.coinsAvailable;
            for (int i = 0; i < 5; i++) play.Run("tap Dropper", "wait 0.25");
            Assert.Equal(coins - 5, play.game.coinsAvailable);

            // Once the store is open, a tap on the dropper neither changes the state nor spends a
            // coin.
            play.Run("wait 5", "click notice_ok", "wait 0.5", "click btn_shop", "tap Dropper");
            Assert.Equal(GameController.GameState.Store, play.game.gameState);
            Assert.Equal(coins - 5, play.game.coinsAvailable);
        }
    }

    [Fact]
    public void DropCoins_WithNoCoinsASoundPlaysAndTheCoinPromotionOpensOnce()
    {
        using (Play play = new Play(1))
        {
            // Leaves one coin so a single tap reaches zero and sets the finished-all-coins flag.
            play.game.coinsAvailable = 1;
            play.Run("tap Dropper", "wait 0.3");
            Assert.Equal(0, play.game.coinsAvailable);
            Assert.True(PlayerData.finishedAllCoinsOnce);
            int onTable = OnTable("Coin_1");

            // A tap at zero plays the no-coin sound, drops nothing and opens the coin promotion.
            play.Run("tap Dropper", "wait 0.5");
            Assert.Equal("audio_noCoin", LastSound());
            Assert.Equal(onTable, OnTable("Coin_1"));
            Assert.True(PromotionViewController.IsPromotionPopUp());
            Assert.Equal("Coin_900", PromotedItem());

            // Shown at most once in eight hours.
            play.Run("key escape", "wait 0.5", "tap Dropper", "wait 0.5");
            Assert.False(PromotionViewController.IsPromotionPopUp());
            Assert.Equal(0, play.game.coinsAvailable);
        }
    }

    // job 3: collect what falls

    [Fact]
    public void CollectWhatFalls_CoinsAddCoinsAndJackpotWithPopUps_SideHolesLoseThem()
    {
        using (Play play = new Play(1))
        {
            // Both labels are checked against the values read before the fall, eight digits for
            // coins and six for the jackpot.
            int coins = play.game.coinsAvailable;
            int jackpot = play.game.accumulatedJackPot;
            play.Run("fall collector Coin_1");
            Assert.Equal((coins + 1).ToString("D8"), play.Label("uiMain/label_coins"));
            Assert.Equal((jackpot + 1).ToString("D6"), play.Label("uiMain/label_accumulatedJackpot"));
            Assert.True(play.game.getCoinNotificationViewController.getCoinList[0].uis_root.enabled);
            Assert.Equal("audio_coinCollect", LastSound());

            play.Run("fall collector Coin_2");
            // Coin_2 adds two coins: coins + 1 + 2 gives coins + 3.
            Assert.Equal(coins + 3, play.game.coinsAvailable);

            int onTable = OnTable("Coin_1");
            play.Run("fall side_left Coin_1", "fall side_right Coin_1", "fall floor Coin_1");
            Assert.Equal(coins + 3, play.game.coinsAvailable);
            // Each collected coin added one to the jackpot whatever its value, so Coin_1 and
            // Coin_2 give + 2; the side holes and the floor add nothing to coins or jackpot but
            // still take three coins off the table.
            Assert.Equal(jackpot + 2, play.game.accumulatedJackPot);
            Assert.Equal(onTable - 3, OnTable("Coin_1"));
        }
    }

    [Fact]
    public void Streak_FifthCoinSpawnsCoin2_TenthSpawnsCoin3AndRestarts_APauseBreaksIt()
    {
        using (Play play = new Play(1))
        {
            int coin2 = OnTable("Coin_2");
            // The 1.5 s pause between two runs of four resets the streak, so eight collects spawn
            // no Coin_2.
            for (int i = 0; i < 4; i++) play.Run("fall collector Coin_1");
            play.Run("wait 1.5");
            for (int i = 0; i < 4; i++) play.Run("fall collector Coin_1");
            Assert.Equal(coin2, OnTable("Coin_2"));

            // Fifth collect in a row spawns one Coin_2.
            play.Run("fall collector Coin_1");
            Assert.Equal(coin2 + 1, OnTable("Coin_2"));
            // Collects six to ten: the tenth spawns a Coin_3 instead of another Coin_2.
            for (int i = 0; i < 5; i++) play.Run("fall collector Coin_1");
            Assert.Equal(1, OnTable("Coin_3"));
            Assert.Equal(coin2 + 1, OnTable("Coin_2"));
            // After the tenth the count restarts, so four more spawn nothing and the fifth spawns
            // a Coin_2.
            for (int i = 0; i < 4; i++) play.Run("fall collector Coin_1");
            Assert.Equal(coin2 + 1, OnTable("Coin_2"));
            play.Run("fall collector Coin_1");
            Assert.Equal(coin2 + 2, OnTable("Coin_2"));
        }
    }

    [Fact]
    public void PowerUps_TakeEffectWhenCollected_NotInSideHoles()
    {
        using (Play play = new Play(1))
        {
            int coins = play.game.coinsAvailable;
            Spawn(play, T.Function_Speed);
            // A speed item lost in a side hole leaves speedTime at zero.
            play.Run("fall side_left Function_Speed");
            Assert.Equal(0f, play.game.pusherController.speedTime);

            foreach (T type in new[] { T.Function_Speed, T.Function_Extend, T.Function_Wall, T.Function_Shower, T.Function_Giant })
                Spawn(play, type);
            play.Run("fall collector Function_Speed", "fall collector Function_Extend", "fall collector Function_Wall",
                "fall collector Function_Shower", "fall collector Function_Giant");
            // Ranges allow for time passed during the falls: speed about 10 s, wall about 15 s, a
            // shower of 9 to 10 coins.
            Assert.InRange(play.game.pusherController.speedTime, 9.5f, 10f);
            Assert.Equal(1, play.game.pusherController.extendCount);
            Assert.InRange(play.game.wallController.wallUpTime, 14.5f, 15f);
            Assert.InRange(play.game.bonusDropper.numCoinsToDrop(), 9, 10);
            Assert.Equal(1, OnTable("Coin_Giant"));
            // Collecting the power-ups gives no coins; only the Giant coin they placed is worth 5
            // when it falls.
            Assert.Equal(coins, play.game.coinsAvailable);

            play.Run("fall collector Coin_Giant");
            Assert.Equal(coins + 5, play.game.coinsAvailable);
        }
    }

    [Fact]
    public void Pusher_MovesFasterWhileSpeedTimeRuns_EachExtendLengthensOneStroke()
    {
        using (Play play = new Play(1))
        {
            PusherController pusher = play.game.pusherController;
            // Steps time in 0.1 s slices, seconds times 10 of them, and returns the largest z the
            // pusher reached.
            System.Func<int, float> farthest = seconds =>
            {
                float z = 0;
                for (int i = 0; i < seconds * 10; i++)
                {
                    play.Run("wait 0.1");
                    z = System.Math.Max(z, pusher.transform.localPosition.z);
                }
                return z;
            };
            // 2 units a second, then 5 while the speed time runs down.
            play.Run("wait 0.5");
            // At 2 units a second, 0.5 s puts the pusher near 1.
            Assert.InRange(pusher.transform.localPosition.z, 0.9f, 1.2f);
            // One second of speed time, half of it spent: 1 + 0.5 × 5 gives about 3.5, with 0.5 s
            // left.
            pusher.speedTime = 1;
            play.Run("wait 0.5");
            Assert.InRange(pusher.transform.localPosition.z, 3.4f, 3.7f);
            Assert.InRange(pusher.speedTime, 0.45f, 0.55f);

            // One stroke reaches 8 instead of 4, then they are normal again.
            pusher.extendCount = 1;
            // Compared to three decimal places; the extended stroke reaches 8, and the extend
            // count is used up by that one stroke.
            Assert.Equal(8, farthest(10), 3);
            Assert.Equal(0, pusher.extendCount);
            Assert.Equal(4, farthest(8), 3);
        }
    }

    [Fact]
    public void MysteryBox_GivesExactlyOneOfWallsSpareOrJellyBean()
    {
        // Fifteen boxes: each must give exactly one of the three prizes, and all three must turn
        // up at least once.
        using (Play play = new Play(3))
        {
            InventoryController inventory = play.game.inventoryController;
            bool walls = false, spare = false, bean = false;
            for (int i = 0; i < 15; i++)
            {
                float wallTime = play.game.wallController.wallUpTime;
                int spares = inventory.powerUpCount_Spare_1Min, beans = inventory.powerUpCount_JackPotNumber;
                Spawn(play, T.MysteryBox);
                play.Run("fall collector MysteryBox");
                // A wall prize is recognised by wall time rising by more than 14 s.
                bool w = play.game.wallController.wallUpTime > wallTime + 14f;
                bool s = inventory.powerUpCount_Spare_1Min == spares + 1;
                bool b = inventory.powerUpCount_JackPotNumber == beans + 1;
                Assert.Equal(1, (w ? 1 : 0) + (s ? 1 : 0) + (b ? 1 : 0));
                walls |= w; spare |= s; bean |= b;
            }
            Assert.True(walls && spare && bean);
        }
    }

    [Fact]
    public void LevelUp_AtLevelTimesMultiplierWithCarryOver_DropsAnEggThatGivesAPuzzlePiece()
    {
        // Seeds 24 XP so one Coin_2 crosses the first threshold.
        using (Play play = new Play(1, p => PlayerData.playerXP = 24))
        {
            // Level 1 needs 25 XP: 24 + 2 reaches level 2 with 1 XP left over.
            play.Run("fall collector Coin_2");
            Assert.Equal("LV02", play.Label("uiMain/label_level"));
            Assert.Equal(2, PlayerData.playerLevel);
            // One XP carried over out of 50 needed for level 2 gives a slider value of 1/50.
            Assert.Equal(1f / 50f, GameObject.Find("slider_levelProgress").GetComponent<UISlider>().sliderValue);
            Assert.Equal(1, OnTable("Egg"));
            play.Run("wait 0.5");
            Assert.Equal("level up!", play.Label("NotificationBanner/banner_type"));

            // Level 2 needs 50: 1 + 48 stays, the 49th XP levels up.
            Spawn(play, T.XP_30);
            Spawn(play, T.XP_15);
            // 30 + 15 + 2 + 1 = 48 XP bring the total to 49, still level 2; the next Coin_1
            // reaches 50.
            play.Run("fall collector XP_30", "fall collector XP_15", "fall collector Coin_2", "fall collector Coin_1");
            Assert.Equal("LV02", play.Label("uiMain/label_level"));
            play.Run("fall collector Coin_1");
            Assert.Equal("LV03", play.Label("uiMain/label_level"));

            int pieces = Pieces(play);
            // Collecting the level-up egg adds exactly one puzzle piece across all puzzles.
            play.Run("fall collector Egg");
            Assert.Equal(pieces + 1, Pieces(play));
        }
    }

    [Fact]
    public void Plush_EveryTwentyFifthCoinDropsOne_FourOfAKindSwitchTheThemeFor60Seconds()
    {
        using (Play play = new Play(5, p =>
        {
            // With 24 coins already counted the next one dropped is the 25th, and three of each
            // plush means any single plush completes a set of four.
            PlayerData.coinsDroppedTotal = 24;
            PlayerData._plushCount_Odie = PlayerData._plushCount_Arlene = PlayerData._plushCount_Orson = 3;
        }))
        {
            play.Run("fall collector Coin_1");
            string[] kinds = { "Plush_Odie", "Plush_Arlene", "Plush_Orson" };
            // Whichever kind was dropped, exactly one of it is on the table.
            string kind = System.Array.Find(kinds, k => OnTable(k) == 1);
            Assert.NotNull(kind);
            Assert.Equal("table_Main", ActiveTable(play));

            play.Run("fall collector " + kind, "wait 1.5");
            // Substring(6) strips "Plush_", so "Plush_Odie" expects "table_Odie".
            Assert.Equal("table_" + kind.Substring(6), ActiveTable(play));

            // The theme still holds at 59.5 s after the collect and is back to the main table by
            // 61.5 s.
            play.Run("wait 58");
            Assert.Equal("table_" + kind.Substring(6), ActiveTable(play));
            play.Run("wait 2");
            Assert.Equal("table_Main", ActiveTable(play));
        }
    }

    // job 4: slot machine

    [Fact]
    public void SlotMachine_CoinInASlotHoleGivesACreditThatSpinsAndIsJudged()
    {
        using (Play play = new Play(1))
        {
            SlotMachine slots = play.game.slotMachine;
            List<S> judged = Judged();
            int coins = play.game.coinsAvailable;
            // A coin in a slot hole gives a credit instead of coins.
            play.Run("fall slot_left Coin_1");
            Assert.Equal(1, slots._credits);
            Assert.Equal(coins, play.game.coinsAvailable);

            // After 3.1 s the credit has been spent on a spin that is still running and not yet
            // judged; two seconds later there is exactly one verdict.
            play.Run("wait 3.1");
            Assert.Equal(0, slots._credits);
            Assert.True(slots.SlotL.Spinning && slots.SlotM.Spinning && slots.SlotR.Spinning);
            Assert.Empty(judged);
            play.Run("wait 2");
            Assert.Single(judged);
        }
    }

    [Fact]
    public void SlotCredits_CoinValueEachCappedAtFive_OneFlagUpPerCredit()
    {
        using (Play play = new Play(1))
        {
            // Coin_2 is worth two credits and raises two flags.
            play.Run("fall slot_right Coin_2", "wait 1");
            Assert.Equal(2, play.game.slotMachine._credits);
            Assert.Equal(new[] { true, true, false, false, false }, FlagsUp(play));

            // Two more Coin_2 would make 6 credits; the count stops at 5.
            play.Run("fall slot_right Coin_2", "fall slot_left Coin_2", "wait 1");
            Assert.Equal(5, play.game.slotMachine._credits);
            Assert.Equal(new[] { true, true, true, true, true }, FlagsUp(play));
        }
    }

    static bool[] FlagsUp(Play play)
    {
        bool[] up = new bool[5];
        // A flag counts as up when its world height is above -1.
        for (int i = 0; i < 5; i++) up[i] = GameObject.Find("flag_" + (i + 1)).transform.position.y > -1f;
        return up;
    }

    [Fact]
    public void SlotJudging_ThreeEqualOrOuterPairAroundSpareWin_TwoEqualNearWin_OtherwiseNoWin()
    {
        using (Play play = new Play(1))
        {
            List<S> judged = Judged();
            // Expected verdicts in order: three different symbols lose; a Spare between different
            // symbols still loses; two adjacent equal, or equal outer pair with a plain middle,
            // are near wins; three equal, or equal outer pair around Spare, win.
            SpinTo(play, V.JackPot1, V.JackPot2, V.JackPot3);
            SpinTo(play, V.JackPot1, V.Spare, V.JackPot2);
            SpinTo(play, V.Bundle50, V.Bundle50, V.MysteryBox);
            SpinTo(play, V.MysteryBox, V.JackPot1, V.MysteryBox);
            SpinTo(play, V.JackPot1, V.Bundle100, V.Bundle100);
            SpinTo(play, V.JackPot4, V.JackPot4, V.JackPot4);
            SpinTo(play, V.JackPot5, V.Spare, V.JackPot5);
            Assert.Equal(new[] { S.NoWin, S.NoWin, S.NearWin, S.NearWin, S.NearWin, S.Win, S.Win }, judged);
            // Only winning jackpot spins set the jackpot flags, so the losing JackPot1 and
            // JackPot2 spins set none.
            Assert.True(PlayerData.hasJackpot_4 && PlayerData.hasJackpot_5);
            Assert.False(PlayerData.hasJackpot_1 || PlayerData.hasJackpot_2);
        }
    }

    [Fact]
    public void SlotPrizes_ShowersBonusItemsMysteryBoxAndJellyBeans()
    {
        using (Play play = new Play(1))
        {
            SpinTo(play, V.Bundle50, V.Bundle50, V.Bundle50);
            // A Bundle50 win queues 15 to 20 coins, a Bundle150 win 95 to 100.
            Assert.InRange(play.game.bonusDropper.numCoinsToDrop(), 15, 20);
            play.Run("wait 3");
            SpinTo(play, V.Bundle150, V.Bundle150, V.Bundle150);
            Assert.InRange(play.game.bonusDropper.numCoinsToDrop(), 95, 100);
            play.Run("wait 11");

            SpinTo(play, V.MysteryBox, V.MysteryBox, V.MysteryBox);
            Assert.Equal(1, OnTable("MysteryBox"));

            int items = 0;
            SpinTo(play, V.InstantPowerUp, V.Spare, V.InstantPowerUp);
            play.Run("wait 3");
            // Relies on enum order: every type from Function_Extend to XP_50 counts as a bonus
            // item, and a win of this symbol placed 3 of them.
            for (T type = T.Function_Extend; type <= T.XP_50; type++) items += OnTable(type.ToString());
            Assert.Equal(3, items);

            SpinTo(play, V.JackPot3, V.JackPot3, V.JackPot3);
            // A jackpot win sets its flag, lights its jackpot lamp and a second later shows the
            // jelly bean event.
            Assert.True(PlayerData.hasJackpot_3);
            Assert.True(GameObject.Find("jackpotLight_3").GetComponent<UISprite>().enabled);
            play.Run("wait 1");
            Assert.Equal("event_title_GetJellyBean", play.Label("event_root/event_title"));
        }
    }

    [Fact]
    public void SpareTime_MakesTheMiddleReelWildUntilItRunsOut()
    {
        using (Play play = new Play(7))
        {
            SlotMachine slots = play.game.slotMachine;
            // What each judged spin showed; asserted outside the handler, where a failure is not swallowed.
            List<string> spins = new List<string>();
            List<bool> outerPairWins = new List<bool>();
            SlotMachine.SlotMachineEvent += s =>
            {
                if (s == S.Started) return;
                // Records whether the verdict agrees with the outer pair alone, which holds only
                // when the middle reel acts as wild.
                outerPairWins.Add((s == S.Win) == (slots.SlotL.slotValue == slots.SlotR.slotValue));
                spins.Add(slots.SlotM.slotValue.ToString());
            };
            // Using one spare item leaves a count of "02".
            play.Run("click notice_ok", "wait 0.5", "click use_Spare1");
            Assert.Equal("02", play.Label("use_Spare1/count_Spare1"));
            // Two Coin_2 give four credits; 26 s lets all four spins be judged, each with Spare in
            // the middle.
            play.Run("fall slot_left Coin_2", "fall slot_left Coin_2", "wait 26");
            Assert.Equal(new[] { "Spare", "Spare", "Spare", "Spare" }, spins);
            Assert.Equal(new[] { true, true, true, true }, outerPairWins);

            spins.Clear();
            // 61 s after use the spare time is over, so one more coin gives one spin with a plain
            // middle symbol.
            play.Run("wait 35", "fall slot_left Coin_1", "wait 5.5");
            Assert.Single(spins);
            Assert.NotEqual("Spare", spins[0]);
        }
    }

    [Fact]
    public void SeventyLossesInTheSlotMachine_OpenTheWildCardPromotion()
    {
        using (Play play = new Play(1, p => PlayerData.powerUpCount_Spare_1Min = 0))
        {
            // Plain losses and near wins alike.
            for (int i = 0; i < 69; i++) SpinTo(play, V.JackPot1, i % 2 == 0 ? V.JackPot2 : V.JackPot1, V.JackPot3);
            Assert.False(PromotionViewController.IsPromotionPopUp());
            SpinTo(play, V.JackPot1, V.JackPot2, V.JackPot3);
            Assert.True(PromotionViewController.IsPromotionPopUp());
            Assert.Equal("Powerup_Spare1_5Set", PromotedItem());
        }
    }

    // job 17: effects and decorations

    [Fact]
    public void Effects_SpawnAndLevelUpEffectsEnd_FpsLabel_RotatingCamera_LaunchCountDown()
    {
        using (Play play = new Play(1, p => PlayerData.playerXP = 24))
        {
            // Camera position taken now so its later change can be checked.
            Vector3 camera = GameObject.Find("camT_title").transform.position;
            play.Run("tap Dropper", "wait 0.3");
            // The coin's spawn effect faces a random way.
            Assert.NotEqual(0f, GameObject.Find("fx_spawn_coin(Clone)").transform.eulerAngles.y);

            Spawn(play, T.Function_Speed);
            GameObject other = GameObject.Find("fx_spawn_other(Clone)");
            play.Run("fall collector Coin_1", "wait 0.3");
            // The other-item spawn effect reads a y angle of 12 to 14 degrees 0.3 s later.
            Assert.InRange(other.transform.eulerAngles.y, 12f, 14f);
            // Collecting one coin takes the seeded 24 XP to 25 and fires the level-up effect,
            // which has two children.
            GameObject levelUp = GameObject.Find("fx_levelup(Clone)");
            Assert.Equal(2, levelUp.transform.GetChildCount());
            Vector3 spark = FirstChild(levelUp).position;

            play.Run("wait 0.5");
            // Half a second later the first child has moved and both spawn effects are gone; the
            // level-up effect lasts about a second longer.
            Assert.NotEqual(spark, FirstChild(levelUp).position);
            Assert.Null(GameObject.Find("fx_spawn_coin(Clone)"));
            Assert.Null(GameObject.Find("fx_spawn_other(Clone)"));
            play.Run("wait 1");
            Assert.Null(GameObject.Find("fx_levelup(Clone)"));

            // A pooled effect is only deactivated, again after each reuse.
            play.Run("wait 1", "tap Dropper");
            GameObject pooled = GameObject.Find("fx_spawn_coin(Clone)");
            // With OnlyDeactivate set the effect is switched off rather than destroyed, and
            // reactivating it starts a new countdown.
            pooled.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
            play.Run("wait 1");
            Assert.False(pooled.activeSelf);
            pooled.SetActive(true);
            play.Run("wait 1");
            Assert.False(pooled.activeSelf);

            Assert.Equal("30.00 FPS", play.Label("FPS/label_fps"));
            // The title camera has moved since the test began.
            Assert.NotEqual(camera, GameObject.Find("camT_title").transform.position);

            // No command reaches the title screen: the game never sets it.
            play.game.setGameState(GameController.GameState.Title);
            play.Run("wait 0.1");
            Assert.Contains(PlayerLoop.GuiLabels, text => text.StartsWith("-") && text.EndsWith(" Seconds til launch."));
        }
    }

    [Fact]
    public void Walls_GoUpWhileWallTimeLastsThenDown_DownWithoutWallItemsOffersThem()
    {
        using (Play play = new Play(1, p => PlayerData.powerUpCount_Wall_1Min = 0))
        {
            Transform walls = play.game.wallController.transform;
            play.Run("wait 3");
            // With no wall items the walls stay below -25 and the wall promotion opens.
            Assert.True(walls.position.y < -25f);
            Assert.True(PromotionViewController.IsPromotionPopUp());
            Assert.Equal("Powerup_Wall1_25Set", PromotedItem());

            Spawn(play, T.Function_Wall);
            play.Run("fall collector Function_Wall", "wait 3");
            // A wall item raises them above -5 within 3 s, fully up by 14 s, and down again by 18
            // s.
            Assert.True(walls.position.y > -5f);
            play.Run("wait 11");
            Assert.True(walls.position.y > -1f);
            play.Run("wait 4");
            Assert.True(walls.position.y < -25f);
        }
    }

    [Fact]
    public void Character_HappyOnCollect_SadOnLossUnlessHappyStillPlays_SadClipForNearWin()
    {
        using (Play play = new Play(1))
        {
            play.Run("wait 0.1");
            Animation anim = play.game.characterController.animationController;
            play.Run("fall collector Coin_1");
            // Collecting plays one of the two happy clips.
            Assert.True(anim.IsPlaying("happy_1") || anim.IsPlaying("happy_2"));
            play.Run("fall floor Coin_1");
            // A loss right after collecting does not interrupt the happy clip; after 1.1 s it
            // plays sad_1.
            Assert.True(anim.IsPlaying("happy_1") || anim.IsPlaying("happy_2"));

            play.Run("wait 1.1", "fall floor Coin_1");
            Assert.True(anim.IsPlaying("sad_1"));
            play.Run("wait 1.1");
            SpinTo(play, V.Bundle50, V.Bundle50, V.JackPot1);
            // A near win plays its own sad clip.
            Assert.True(anim.IsPlaying("sad_noSlotWin"));
        }
    }

    /// <summary>
    /// Returns the first child of the object, or null when it has none.
    /// </summary>
    static Transform FirstChild(GameObject go)
    {
        foreach (Transform child in go.transform) return child;
        return null;
    }

    static string ActiveTable(Play play)
    {
        GameObject[] tables = { play.game.table_Main, play.game.table_Odie, play.game.table_Arlene, play.game.table_Orson };
        // Joins names of all active tables with "+", so two active at once give a combined name
        // and fail a single-table check.
        return string.Join("+", System.Array.ConvertAll(System.Array.FindAll(tables, t => t.activeSelf), t => t.name));
    }
}

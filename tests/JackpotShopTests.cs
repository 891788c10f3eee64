/*
 * Tests the jackpot rounds, inventory items, shop and stamp cards by driving a Play session, which
 * is built with a number and an optional setup action run on PlayerData before the game reads it.
 * Run takes scripted commands such as "click", "tap", "wait" and "fall", and returns text that
 * tests search for messages and exceptions; Label reads what a named label shows. The static
 * helpers read state that has no public accessor, by reflection, from the table's coin pool or
 * from the costume controller. Most tests first close the visit-stamp notice and wait 3 seconds,
 * which also pays that stamp's 10 coins.
 */
using System.Linq;
using Muneris.VirtualStore;
using UnityEngine;
using Xunit;

public class JackpotShopTests
{
    /// <summary>
    /// Sets the static PlayerData properties hasJackpot_N to true by name, so it only has an effect
    /// inside the setup action, before the game copies them; a name with no such property makes
    /// GetProperty return null and SetValue throw.
    /// </summary>
    static void holdJackpotNumbers(params int[] numbers)
    {
        foreach (int n in numbers) typeof(PlayerData).GetProperty("hasJackpot_" + n).SetValue(null, true);
    }

    /// <summary>
    /// Reads the in-session field on the live InventoryController rather than PlayerData, so it
    /// sees numbers the jelly bean fills during play.
    /// </summary>
    static bool holds(Play play, int n)
    {
        return (bool)typeof(InventoryController).GetField("hasJackpot_" + n).GetValue(play.game.inventoryController);
    }

    static int litJackpotLights(Play play)
    {
        return play.game.inventoryController.jackpotLights.Count(l => l.enabled);
    }

    /// <summary>
    /// Counts only active Coin_1 pieces under COINS; inactive pooled pieces and children without a
    /// DropPoolProfile are skipped, so coins that have landed and been pooled away no longer count.
    /// </summary>
    static int tableCoins()
    {
        int n = 0;
        foreach (Transform child in GameObject.Find("COINS").transform)
        {
            DropPoolProfile item = child.GetComponent<DropPoolProfile>();
            if (item != null && item.gameObject.activeInHierarchy && item.coinController.coinType == CoinController.CoinType.Coin_1) n++;
        }
        return n;
    }

    /// <summary>
    /// The costume that Stamps mode is currently filling; tests compare its stampsGot before and
    /// after an action to see whether a stamp was earned.
    /// </summary>
    static CostumeController.CostumeInfo stampObjective(Play play)
    {
        return play.game.costumes.currentObjective(CostumeController.CostumeMode.Stamps);
    }

    // ------------------------------------------------------------------ 5 Jackpot

    [Fact]
    public void Jackpot_NinthJellyBeanLeadsThroughTheWheelToABonusRoundAndBack()
    {
        // Numbers 1 to 8 are held, so the jelly bean can only supply the ninth and complete the
        // set.
        using (Play play = new Play(2, p => holdJackpotNumbers(1, 2, 3, 4, 5, 6, 7, 8)))
        {
            play.Run("click notice_ok", "wait 3"); // the first visit-stamp pop-up has closed
            Assert.Equal(8, litJackpotLights(play));

            play.Run("click use_JPN", "wait 0.5");
            Assert.Equal("event_title_JackpotChance", play.Label("event_root/event_title"));
            // Starting the jackpot clears the held numbers, so no light stays on.
            Assert.Equal(0, litJackpotLights(play));

            play.Run("wait 3");
            Assert.Equal(GameController.GameState.JackPotWheel, play.game.gameState);
            Assert.Equal("tap the wheel", play.Label("uiJackpotWheel/label_tapTheWheel"));

            // The wheel picks the box game or the slot at random, so both branches are followed
            // and both must end on the main screen.
            play.Run("tap Wheel", "wait 5");
            GameController.GameState round = play.game.gameState;
            Assert.Contains(round, new[] { GameController.GameState.JackPotBox, GameController.GameState.JackPotSlot });

            if (round == GameController.GameState.JackPotBox)
            {
                play.Run("tap Box1");
                string award = play.Label("Boxes/label_jackpotAward");
                // A plain box shows "N coins!" with N from 50 to 149; the jackpot box shows
                // "jackpot!" and is not parsed.
                if (award != "jackpot!") Assert.InRange(int.Parse(award.Replace(" coins!", "")), 50, 149);
                play.Run("wait 4");
            }
            else play.Run("tap Handle", "wait 8");
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);
        }
    }

    [Fact]
    public void JackpotBox_OnlyTheFirstBoxTappedPaysAndOneBoxHoldsThePot()
    {
        using (Play play = new Play(3))
        {
            play.Run("click notice_ok", "wait 3");
            // The wheel draws box game or slot; go to the box game directly.
            play.game.setGameState(GameController.GameState.JackPotBox);
            play.Run("wait 1");
            Assert.Equal(GameController.GameState.JackPotBox, play.game.gameState);
            BoxesController boxes = play.game.boxesController;
            int pot = play.game.accumulatedJackPot;
            // Exactly one box carries the accumulated pot; the others carry plain amounts, checked
            // on the next line.
            BoxController jackpot = Assert.Single(boxes.boxes, b => b.jackPotAmount == pot);
            BoxController plain = boxes.boxes.First(b => b != jackpot);
            Assert.All(boxes.boxes.Where(b => b != jackpot), b => Assert.InRange(b.jackPotAmount, 50, 149));
            int amount = plain.jackPotAmount;
            int before = tableCoins();

            // The second tap is ignored: the jackpot box stays active and the pot is unchanged, so
            // only the first box pays.
            play.Run("tap " + plain.name, "tap " + jackpot.name);
            Assert.Equal(amount + " coins!", play.Label("Boxes/label_jackpotAward"));
            Assert.False(plain.gameObject.activeInHierarchy);
            Assert.True(jackpot.gameObject.activeInHierarchy);
            Assert.Equal(pot, play.game.accumulatedJackPot);

            play.Run("wait 3.5");
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);
            // The award arrives as coins dropped onto the table, so the count is taken 16 seconds
            // later, after they have landed.
            play.Run("wait 16");
            Assert.Equal(before + amount, tableCoins());

            // Another round: the jackpot box pays the pot, which starts again from 500.
            play.game.setGameState(GameController.GameState.JackPotBox);
            play.Run("wait 1");
            jackpot = Assert.Single(boxes.boxes, b => b.jackPotAmount == play.game.accumulatedJackPot);
            play.Run("tap " + jackpot.name);
            Assert.Equal("jackpot!", play.Label("Boxes/label_jackpotAward"));
            // Paying the pot resets it to 500.
            Assert.Equal(500, play.game.accumulatedJackPot);
        }
    }

    [Fact]
    public void JackpotSlot_HandleSpinsOnceAndPaysTheDrawnShower()
    {
        using (Play play = new Play(4))
        {
            play.Run("click notice_ok", "wait 3");
            play.game.setGameState(GameController.GameState.JackPotSlot);
            play.Run("wait 1");
            Assert.Equal(GameController.GameState.JackPotSlot, play.game.gameState);
            SlotHandleController handle = play.game.slotHandleController;
            int before = tableCoins();

            // One tap starts the reel and fixes the drawn value at once; the second tap, 2 seconds
            // later, moves the handle to state 3 without changing that value.
            play.Run("tap Handle");
            Assert.Equal(1, handle._handleState);
            Assert.True(handle.slotWheel.Spinning);
            SlotWheelJackPot.SlotValue drawn = handle.slotWheel.slotValue;
            play.Run("wait 2", "tap Handle");
            Assert.Equal(3, handle._handleState);
            Assert.Equal(drawn, handle.slotWheel.slotValue);

            play.Run("wait 5.5");
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);
            if (drawn != SlotWheelJackPot.SlotValue.WinJackPot)
            {
                play.Run("wait 40");
                // The payout is looked up by the enum's ordinal, so the first four SlotValue
                // members must stay in this order: an ordinal of 2, for example, pays 200 coins. A
                // drawn jackpot is left to the next test.
                Assert.Equal(before + new[] { 50, 100, 200, 350 }[(int)drawn], tableCoins());
                Assert.False(play.game.isInJackpot());
            }
        }
    }

    [Fact]
    public void JackpotSlot_JackpotPaysTheSavedPotRunsTheCountdownAndResetsTo500()
    {
        // A saved pot of 40 keeps the payout small enough to count on the table and shows the
        // countdown below 40.
        using (Play play = new Play(5, p => { PlayerData.accumulatedJackPot = 40; }))
        {
            play.Run("click notice_ok", "wait 3");
            play.game.setGameState(GameController.GameState.JackPotSlot);
            play.Run("wait 1");
            // The handle draws the jackpot one time in twenty; spin the reel to it directly.
            play.game.slotHandleController.slotWheel.StartSpin(SlotWheelJackPot.SlotValue.WinJackPot);
            int before = tableCoins();

            play.Run("wait 7.5");
            Assert.Equal(GameController.GameState.MainScreen, play.game.gameState);
            Assert.True(play.game.isInJackpot());
            Assert.True(play.game.go_leftHole.activeInHierarchy && play.game.go_rightHole.activeInHierarchy);
            Assert.Equal(500, play.game.accumulatedJackPot);
            // The pot is already reset to 500 while the main label still counts the 40 down.
            Assert.True(int.Parse(play.Label("uiMain/label_accumulatedJackpot")) < 40);

            play.Run("wait 3");
            Assert.Equal("event_title_Jackpot", play.Label("event_root/event_title"));

            play.Run("wait 3");
            // After the countdown exactly the 40 saved coins are on the table, and the label shows
            // the new pot padded to six digits.
            Assert.Equal(before + 40, tableCoins());
            Assert.False(play.game.isInJackpot());
            Assert.False(play.game.go_leftHole.activeInHierarchy);
            Assert.Equal("000500", play.Label("uiMain/label_accumulatedJackpot"));
        }
    }

    // ------------------------------------------------------------------ 7 Use inventory items

    [Fact]
    public void Inventory_UsingAnItemSpendsOneAndShowsTheNewCount()
    {
        using (Play play = new Play(1))
        {
            play.Run("click notice_ok", "wait 3");
            play.Run("click use_Wall1");
            // Counts are shown with two digits: the 1-minute wall stock goes from 5 to "04".
            Assert.Equal("04", play.Label("use_Wall1/count_Wall1"));
            Assert.Equal("walls (1 min) used!", play.Label("NotificationBanner/banner_desc"));
            // The range allows for part of a frame having run down the 60 seconds since the click.
            Assert.InRange(play.game.wallController.wallUpTime, 59f, 60f);

            play.Run("click use_Spare1");
            Assert.Equal("02", play.Label("use_Spare1/count_Spare1"));
            Assert.InRange(play.game.slotMachine._slotSpareTime, 59f, 60f);
        }
    }

    [Fact]
    public void Inventory_EachItemAppliesItsEffectOnlyWhileInStock()
    {
        using (Play play = new Play(1, p =>
        {
            PlayerData.powerUpCount_Wall_3Min = 1;
            PlayerData.powerUpCount_Spare_3Min = 1;
            PlayerData.powerUpCount_Puzzles_05Min = 1;
            PlayerData.powerUpCount_Puzzles_15Min = 1;
        }))
        {
            play.Run("click notice_ok", "wait 3");
            play.Run("click use_Wall3", "click use_Spare3", "click use_Puzzle5", "click use_Puzzle15");
            Assert.InRange(play.game.wallController.wallUpTime, 179f, 180f);
            Assert.InRange(play.game.slotMachine._slotSpareTime, 179f, 180f);
            // The 5- and 15-minute puzzles add up: 300 + 900 = 1200 seconds.
            Assert.InRange(play.game._ExtraPuzzleTime, 1199f, 1200f);
            Assert.Equal(0, PlayerData.powerUpCount_Wall_3Min + PlayerData.powerUpCount_Spare_3Min
                + PlayerData.powerUpCount_Puzzles_05Min + PlayerData.powerUpCount_Puzzles_15Min);

            // With every stock at 0 the same clicks add no time and no count goes below 0; the
            // timers only keep running down.
            play.Run("click use_Wall3", "click use_Spare3", "click use_Puzzle5", "click use_Puzzle15");
            Assert.True(play.game.wallController.wallUpTime < 180f);
            Assert.True(play.game.slotMachine._slotSpareTime < 180f);
            Assert.True(play.game._ExtraPuzzleTime < 1200f);
            Assert.Equal(0, PlayerData.powerUpCount_Wall_3Min + PlayerData.powerUpCount_Spare_3Min
                + PlayerData.powerUpCount_Puzzles_05Min + PlayerData.powerUpCount_Puzzles_15Min);
        }
    }

    [Fact]
    public void JellyBean_FillsOneMissingNumberAndIsKeptWhenNoneIsMissing()
    {
        // Numbers 3 and 7 are missing, so the bean must fill exactly one of them, as the
        // exclusive-or below checks.
        using (Play play = new Play(6, p => holdJackpotNumbers(1, 2, 4, 5, 6, 8, 9)))
        {
            play.Run("click notice_ok", "wait 3");
            play.Run("click use_JPN");
            Assert.True(holds(play, 3) ^ holds(play, 7));
            Assert.Equal(8, Enumerable.Range(1, 9).Count(n => holds(play, n)));
            Assert.Equal(8, litJackpotLights(play));
            Assert.Equal("02", play.Label("use_JPN/count_JPN"));
            // The bean stock went from 3 to 2.
            Assert.Equal(2, PlayerData.powerUpCount_JackPotNumber);

            // All nine held: the game starts the jackpot on its next frame; a click before it keeps the bean.
            for (int n = 1; n <= 9; n++) typeof(InventoryController).GetField("hasJackpot_" + n).SetValue(play.game.inventoryController, true);
            play.Run("click use_JPN");
            Assert.Equal(2, PlayerData.powerUpCount_JackPotNumber);
        }
    }

    // ------------------------------------------------------------------ 8 Shop

    [Fact]
    public void Shop_StoreItemsGoThroughBillingAndFailUnpaid()
    {
        using (Play play = new Play(1))
        {
            // The start of 100 coins plus the visit stamp's 10 gives the 110 checked below; the
            // unpaid purchase leaves it unchanged.
            play.Run("click notice_ok", "wait 3", "click btn_shop");
            play.Run("click shop_Coin_90");
            Assert.Equal("Purchase Failed.", play.Label("notice_root/notice_desc"));
            Assert.Equal(110, play.game.coinsAvailable);

            // The free-coin button is not in the shop, and Run reports the failed click in its
            // returned text instead of throwing.
            Assert.Contains("nothing named shop_EarnFreeCoin is on screen", play.Run("click notice_ok", "wait 1", "click shop_EarnFreeCoin"));
        }
    }

    [Fact]
    public void CoinRegenUpgrade_NineLevelsAtRisingCostsThenCappedAt21Seconds()
    {
        using (Play play = new Play(1, p => { PlayerData.coinsAvailable = 22490; }))
        {
            // The nine upgrade levels cost 500 × level, 500 × 45 = 22500 in all, so they spend
            // exactly these coins.
            play.Run("click notice_ok", "wait 3", "click btn_shop"); // the visit stamp paid 10: 22500
            ShopButtonController upgrade = GameObject.Find("shop_Upgrade_CoinRegen").GetComponent<ShopButtonController>();
            UISprite[] lights = { upgrade.lite_01, upgrade.lite_02, upgrade.lite_03, upgrade.lite_04, upgrade.lite_05,
                                  upgrade.lite_06, upgrade.lite_07, upgrade.lite_08, upgrade.lite_09 };
            for (int level = 1; level <= 9; level++)
            {
                Assert.Equal((500 * level).ToString(), play.Label("shop_Upgrade_CoinRegen/cost"));
                play.Run("click shop_Upgrade_CoinRegen");
                // Each level takes a second off online regeneration and 30 off offline: level 9
                // gives 21 and 390.
                Assert.Equal(30f - level, play.game.coinRegenerationSeconds);
                Assert.Equal(660f - 30 * level, play.game.coinsRegenerationSeconds_offline);
                Assert.Equal(level, lights.Count(l => l.color.a == 1f));
            }
            Assert.Equal(0, play.game.coinsAvailable);

            // A tenth click with enough coins neither upgrades nor spends, so 21 seconds is the
            // floor.
            play.game.coinsAvailable = 10000;
            play.Run("click shop_Upgrade_CoinRegen");
            Assert.Equal(21f, play.game.coinRegenerationSeconds);
            Assert.Equal(10000, play.game.coinsAvailable);
        }
    }

    [Fact]
    public void Shop_TooFewCoinsBuyNeitherUpgradeNorStamp()
    {
        using (Play play = new Play(1, p => { PlayerData.coinsAvailable = 489; }))
        {
            play.Run("click notice_ok", "wait 3", "click btn_shop");
            // 489 + 10 = 499, one short of the 500 that level 1 costs.
            Assert.Equal(499, play.game.coinsAvailable);
            play.Run("click shop_Upgrade_CoinRegen");
            Assert.Equal(30f, play.game.coinRegenerationSeconds);
            Assert.Equal(499, play.game.coinsAvailable);

            // One coin short of the 168 a stamp costs.
            play.game.coinsAvailable = 167;
            int stamps = stampObjective(play).stampsGot;
            play.Run("click shop_Stamp");
            Assert.Equal("not_enough_coin_to_buy_stamp", play.Label("notice_root/notice_desc"));
            Assert.Equal(GameController.GameState.Store, play.game.gameState);
            Assert.Equal(167, play.game.coinsAvailable);
            Assert.Equal(stamps, stampObjective(play).stampsGot);
        }
    }

    [Fact]
    public void Shop_PaidStoreItemsAreGranted()
    {
        using (Play play = new Play(1))
        {
            play.Run("click notice_ok", "wait 3", "click btn_shop");
            // From here the same kind of click that failed in the unpaid test is granted.
            VirtualStore.SetPaidForTest(true);

            play.Run("click shop_Coin_90");
            // 110 + 90.
            Assert.Equal(200, play.game.coinsAvailable);
            Assert.Equal("You have received 90 Coins!", play.Label("notice_root/notice_desc"));

            play.Run("click notice_ok", "wait 0.5", "click shop_Powerup_Wall1_5Set");
            // The 5-set adds 6 walls to the starting 5, matching the "6 wall!" notice.
            Assert.Equal(11, PlayerData.powerUpCount_Wall_1Min);
            Assert.EndsWith(" 6 wall!", play.Label("notice_root/notice_desc"));

            play.Run("click notice_ok", "wait 0.5", "click shop_ReduceGenTime");
            Assert.True(PlayerData.hasBoughtReduceGenCoinTime);
        }
    }

    [Fact]
    public void StoreMessages_GrantCoinsOrItemsAndIgnoreUnknownProducts()
    {
        using (Play play = new Play(1))
        {
            play.Run("click notice_ok", "wait 3");
            PurchaseController store = GameObject.Find("Purchase").GetComponent<PurchaseController>();
            // 110 + 250 = 360, and the message's text is appended to the notice after two spaces.
            store.OnProductMessageReceive(new ProductMessage("GamePoint", 250, "Welcome back"));
            play.Run("wait 0.5");
            Assert.Equal(360, play.game.coinsAvailable);
            Assert.Equal("You have received 250 Coins!  Welcome back", play.Label("notice_root/notice_desc"));

            // Spare goes 3 + 2 = 5, JellyBean 3 + 4 = 7 and Wall 5 + 1 = 6; the unknown product
            // changes nothing, coins included.
            store.OnProductMessageReceive(new ProductMessage("Spare", 2, null));
            store.OnProductMessageReceive(new ProductMessage("JellyBean", 4, null));
            store.OnProductMessageReceive(new ProductMessage("Wall", 1, null));
            store.OnProductMessageReceive(new ProductMessage("Unknown", 9, null));
            Assert.Equal(5, PlayerData.powerUpCount_Spare_1Min);
            Assert.Equal(7, PlayerData.powerUpCount_JackPotNumber);
            Assert.Equal(6, PlayerData.powerUpCount_Wall_1Min);
            Assert.Equal(360, play.game.coinsAvailable);
        }
    }

    // ------------------------------------------------------------------ 9 Stamps and costumes

    [Fact]
    public void Stamps_TenMakeACardThatUnlocksACostumeToWear()
    {
        using (Play play = new Play(1, p => { PlayerData.coinsAvailable = 2000; }))
        {
            play.Run("click notice_ok", "wait 3");
            Assert.Equal(2010, play.game.coinsAvailable); // the visit stamp, the first, pays 10
            // The first bought stamp also earns the day's shop stamp: eight buys make stamps 2 to 10.
            for (int i = 0; i < 8; i++) play.Run("click btn_shop", "click shop_Stamp");
            // Ten stamps complete one card for costume 1, which needs one; its stamp count starts
            // over at 0.
            CostumeController.CostumeInfo costume = play.game.costumes.costumeInfo[1];
            Assert.True(costume.unlocked);
            Assert.Equal(1, costume.stampCardsGot);
            Assert.Equal(0, costume.stampsGot);

            play.Run("wait 30");
            // Stamp n pays 10 + (n − 1) × 5, so stamps 2 to 10 pay 15 to 55, 315 in all; with
            // eight stamps at 168 each the balance is 2010 − 1344 + 315 = 981.
            int paid = Enumerable.Range(2, 9).Sum(n => 10 + (n - 1) * 5);
            Assert.Equal(2010 - 8 * 168 + paid, play.game.coinsAvailable);

            play.Run("click btn_stamps");
            Assert.Equal("got it!", play.Label("stamp_R1/gotIt"));
            Assert.Equal("x2", play.Label("stamp_R2/cards"));
            Assert.Equal("You have 0", play.Label("uiStamps/label_stampCards"));
            // Four stamp costumes: scrolling stops at the last one.
            play.Run("click stamp_right", "click stamp_right", "click stamp_right", "click stamp_right", "click stamp_left");
            Assert.Equal("x2", play.Label("stamp_MAIN/cards"));
            Assert.Equal("x?", play.Label("stamp_R1/cards"));

            play.Run("click back_stamps", "click btn_dolls", "click btn_dressup", "wait 2", "click tutorial_close", "wait 1");
            // Wearing costume 1 swaps the character for its prefab clone and saves the index; the
            // next click comes back to costume_0.
            play.Run("click costume_right");
            Assert.Equal("costume_1(Clone)", play.game.characterController.name);
            Assert.Equal(1, PlayerData.currentCostumeIndex);
            play.Run("click costume_right");
            Assert.Equal("costume_0(Clone)", play.game.characterController.name);
        }
    }

    [Fact]
    public void Costume_UnlocksOnlyWhenItsCardsReachTheRequirementAndIsKept()
    {
        using (Play play = new Play(1, p => { PlayerData.coinsAvailable = 10000; }))
        {
            play.Run("click notice_ok", "wait 3");
            // The visit and daily purchase stamps plus 18 bought make 20: one card for costume 1,
            // then one for costume 2.
            for (int i = 0; i < 18; i++) play.Run("click btn_shop", "click shop_Stamp"); // 20 stamps
            CostumeController.CostumeInfo second = play.game.costumes.costumeInfo[2]; // needs 2 cards
            Assert.Equal(1, second.stampCardsGot);
            Assert.False(second.unlocked);

            for (int i = 0; i < 9; i++) play.Run("click btn_shop", "click shop_Stamp");
            Assert.Equal(9, second.stampsGot);
            Assert.False(second.unlocked);
            // The tenth stamp completes costume 2's second card, unlocks it and moves the
            // objective on to costume 3.
            play.Run("click btn_shop", "click shop_Stamp");
            Assert.Equal(2, second.stampCardsGot);
            Assert.True(second.unlocked);
            Assert.Same(play.game.costumes.costumeInfo[3], stampObjective(play));

            play.Run("click btn_shop", "click shop_Stamp");
            // Unlocks and stamp counts survive a restart, and no second visit stamp is paid on the
            // same day, so the count stays 1.
            play.Restart();
            Assert.True(play.game.costumes.costumeInfo[2].unlocked);
            Assert.Equal(1, stampObjective(play).stampsGot);

            // Once every stamp costume is unlocked a stamp counts for nothing, and the stamp screen still opens.
            foreach (CostumeController.CostumeInfo costume in play.game.costumes.costumeInfo) costume.unlocked = true;
            // With nothing left to unlock, buying a stamp and opening the stamp screen must not
            // log an exception.
            string log = play.Run("click btn_shop", "click shop_Stamp", "click btn_stamps");
            Assert.DoesNotContain("Exception", log);
            Assert.Equal("You have 0", play.Label("uiStamps/label_stampCards"));
        }
    }

    [Fact]
    public void DailyStamps_VisitPurchaseAndHundredCoinsEachOncePerDay()
    {
        // The coin count is one short of 100, so the next collected Coin_1 earns the day's coin
        // stamp.
        using (Play play = new Play(1, p => { PlayerData.coinsAvailable = 1000; PlayerData.dailyStamp_Date = ""; PlayerData.dailyStamp_coinCount = 99; }))
        {
            play.Run("click notice_ok", "wait 3");
            Assert.Equal(1, stampObjective(play).stampsGot);

            play.Run("fall collector Coin_1");
            Assert.Equal(2, stampObjective(play).stampsGot);
            // The coin stamp is paid once: the 101st coin earns nothing.
            play.Run("fall collector Coin_1");
            Assert.Equal(2, stampObjective(play).stampsGot);

            // The first upgrade bought earns the day's purchase stamp; the second buys again but
            // earns no stamp.
            play.Run("click btn_shop", "click shop_Upgrade_CoinRegen");
            Assert.Equal(3, stampObjective(play).stampsGot);
            play.Run("click shop_Upgrade_CoinRegen");
            Assert.Equal(3, stampObjective(play).stampsGot);

            // A restart on the same day pays no new visit stamp.
            play.Restart();
            play.Run("wait 1");
            Assert.Equal(3, stampObjective(play).stampsGot);
        }
    }
}

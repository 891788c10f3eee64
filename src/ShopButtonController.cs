/*
 * Drives one shop button, where the per-instance enShopButtonFunction value picks everything the
 * button shows and does. refreshUI fills the name, description, cost, icon and pack-size labels
 * from localization keys and from upgradeCost. It runs on Start, after each click, on every game
 * state change and on every completed purchase. OnClick either spends coins directly through
 * gameController (the coin regen upgrade and the stamp) or hands a product index string to
 * PurchaseController, whose completion event later reaches onPurchaseCompleted. The event
 * subscriptions made in Start are dropped in OnDestroy.
 */
using UnityEngine;

public class ShopButtonController : MonoBehaviour {
	public GameController gameController;
	public enShopButtonFunction buttonFunction;

	public UISlicedSprite icon;
	public UISprite lite_01;
	public UISprite lite_02;
	public UISprite lite_03;
	public UISprite lite_04;
	public UISprite lite_05;
	public UISprite lite_06;
	public UISprite lite_07;
	public UISprite lite_08;
	public UISprite lite_09;

	public UILabel itemName;
	public UILabel itemDescription;
	public UILabel itemCost;
	public UILabel itemCount;
	public UILabel itemAmount;
	public UISprite uis_itemSetBG;

	/// <summary>
	/// Coin price of a stamp, used both when OnClick charges it and when upgradeCost shows it, so
	/// an inspector value replaces the 168 default in both places.
	/// </summary>
	public int stampPrice = 168;

	/// <summary>
	/// Each value selects one branch in refreshUI, OnClick and upgradeCost. A value with no case in
	/// those switches keeps whatever its labels already hold, does nothing on click, and gets an
	/// empty cost string.
	/// </summary>
	public enum enShopButtonFunction{
		Upgrade_CoinRegen,

		Powerup_Wall1,
		Powerup_Wall3,
		Powerup_Spare1,
		Powerup_Spare3,
		Powerup_JPN,
		Powerup_Puzzle5,
		Powerup_Puzzle15,

		Coin_90,
		Coin_330,
		Coin_900,
		Coin_2250,
		Coin_5000,
		Powerup_Wall1_5Set,
		Powerup_Spare1_5Set,
		Powerup_JPN_5Set,
		EarnFreeCoin,
		Powerup_Wall1_25Set,
		Powerup_Wall1_75Set,
		Powerup_Wall1_150Set,
		ReduceGenTime,
		Stamp,
		
	}
	
	// Use this for initialization
	void Start () {
		// Unsubscribed in OnDestroy with the other listeners.
		GameController.GameStateChanged += gameStateChange;
		
		refreshUI();
		addListeners();
	}
	
	void OnDestroy(){
		
		// Both events are static, so skipping this would leave them calling into a destroyed
		// button and its missing UI references.
		removeListeners();
	}
	
	void addListeners(){
		PurchaseController.OnPurchaseCompleted += onPurchaseCompleted;
	}
	
	void removeListeners(){
		PurchaseController.OnPurchaseCompleted -= onPurchaseCompleted;
		GameController.GameStateChanged -= gameStateChange;
	}
	
	/// <summary>
	/// Fires for every completed purchase whatever productIndex it carries. With several shop
	/// buttons alive, each one refreshes and each one calls stamps.shopItemBought, so that call
	/// happens once per live button.
	/// </summary>
	void onPurchaseCompleted(string productIndex){
		refreshUI();
		gameController.stamps.shopItemBought();
	}
	
	public void gameStateChange(){
		refreshUI();
	}
	
	/// <summary>
	/// Only the coin regen case sets the nine lite sprites. The pack cases switch itemAmount and
	/// the optional uis_itemSetBG on, and the coin, ReduceGenTime and Stamp cases switch them off
	/// behind null checks. EarnFreeCoin leaves everything untouched, and _powerUpCount is displayed
	/// only in the cases that write itemCount.
	/// </summary>
	public void refreshUI(){
		int _powerUpCount = 0;
		Localization _localization = Localization.instance;
		
		switch(buttonFunction){
			case enShopButtonFunction.Upgrade_CoinRegen:
				float _coinRegenTime = gameController.coinRegenerationSeconds;
				
				itemName.text = _localization.Get("coin regen");
				itemDescription.text = _localization.Get("desc_coinRegen");
				itemCost.text = upgradeCost();
				
				icon.spriteName = "UI_Icon_Powerup_CoinShower";
				
				// The lights fill from lite_01 as regen time drops one second at a time. For
				// example, at 26s lites 01 to 04 pass their tests (26 <= 26.1) and 05 to 09 are
				// clear, while at 21s all nine are white. The 0.1 margin lets a whole-second value
				// pass even with small float error from repeated subtraction.
				lite_01.color = (_coinRegenTime <= 29.1f) ? Color.white : Color.clear;
				lite_02.color = (_coinRegenTime <= 28.1f) ? Color.white : Color.clear;
				lite_03.color = (_coinRegenTime <= 27.1f) ? Color.white : Color.clear;
				lite_04.color = (_coinRegenTime <= 26.1f) ? Color.white : Color.clear;
				lite_05.color = (_coinRegenTime <= 25.1f) ? Color.white : Color.clear;
				lite_06.color = (_coinRegenTime <= 24.1f) ? Color.white : Color.clear;
				lite_07.color = (_coinRegenTime <= 23.1f) ? Color.white : Color.clear;
				lite_08.color = (_coinRegenTime <= 22.1f) ? Color.white : Color.clear;
				lite_09.color = (_coinRegenTime <= 21.1f) ? Color.white : Color.clear;
				break;
			case enShopButtonFunction.Powerup_Wall1:
				_powerUpCount = gameController.inventoryController.powerUpCount_Wall_1Min;			
				
				itemName.text = _localization.Get("Wall Pack");
				itemDescription.text = _localization.Get("desc_powerup_wall_1Min");
				itemCost.text = upgradeCost();
				
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}
				
				itemAmount.text = "x1";
				
				icon.spriteName = "UI_Icon_Powerup_Wall_1min";
				
				break;
			
			case enShopButtonFunction.Powerup_Wall1_5Set:
				itemName.text = _localization.Get("Wall Gift Box");
                itemDescription.text = _localization.Get("desc_powerup_wall_1Min_5Set");
				itemCost.text = upgradeCost();
				
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}
				
				itemAmount.text = "x6";
				
				icon.spriteName = "UI_Icon_Powerup_Wall_1min";
				
				break;
			case enShopButtonFunction.Powerup_Wall1_25Set:
				itemName.text = _localization.Get("Big Wall Pack");
				itemDescription.text = _localization.Get("desc_powerup_wall_1Min_25Set");
				itemCost.text = upgradeCost();
				
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}
				
				itemAmount.text = "x25";
				
				icon.spriteName = "UI_Icon_Powerup_Wall_1min";
				
				break;
			case enShopButtonFunction.Powerup_Wall1_75Set:
				itemName.text = _localization.Get("Super Wall Pack");
				itemDescription.text = _localization.Get("desc_powerup_wall_1Min_75Set");
				itemCost.text = upgradeCost();
				
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}
				
				itemAmount.text = "x75";
				
				icon.spriteName = "UI_Icon_Powerup_Wall_1min";
				
				break;
			case enShopButtonFunction.Powerup_Wall1_150Set:
				itemName.text = _localization.Get("Ultra Wall Pack");
				itemDescription.text = _localization.Get("desc_powerup_wall_1Min_150Set");
				itemCost.text = upgradeCost();
				
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}
				
				itemAmount.text = "x150";
				
				icon.spriteName = "UI_Icon_Powerup_Wall_1min";
				
				break;
			case enShopButtonFunction.Powerup_Wall3:
				_powerUpCount = gameController.inventoryController.powerUpCount_Wall_3Min;
				
				itemName.text = _localization.Get("");
				itemDescription.text = _localization.Get("desc_powerup_wall_3Min");
				itemCost.text = upgradeCost();
				
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}
				
				itemAmount.text = "x1";
				
				icon.spriteName = "UI_Icon_Powerup_Wall_3min";
				
				break;
			case enShopButtonFunction.Powerup_Spare1:
				_powerUpCount = gameController.inventoryController.powerUpCount_Spare_1Min;
				
				itemName.text = _localization.Get("Spare Pack");
				itemDescription.text = _localization.Get("desc_powerup_spare_1Min");
				itemCost.text = upgradeCost();
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}
				
				itemAmount.text = "x1";
				
				icon.spriteName = "UI_Icon_SpareSlot_1min";
				
				break;
				
			case enShopButtonFunction.Powerup_Spare1_5Set:
				itemName.text = _localization.Get("Spare Gift Box");
				itemDescription.text = _localization.Get("desc_powerup_spare_1Min_5Set");
				itemCost.text = upgradeCost();
				
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}

				itemAmount.text = "x5";
				
				icon.spriteName = "UI_Icon_SpareSlot_1min";
				
				break;
			case enShopButtonFunction.Powerup_Spare3:
				_powerUpCount = gameController.inventoryController.powerUpCount_Spare_3Min;
				
				itemName.text = _localization.Get("");
				itemDescription.text = _localization.Get("desc_powerup_spare_3Min");
				itemCost.text = upgradeCost();
				// The "d3" format pads the count to three digits, so 7 shows as 007 and 1234 stays
				// 1234.
				itemCount.text = _powerUpCount.ToString("d3");
				icon.spriteName = "UI_Icon_SpareSlot_3min";
				
				break;
			case enShopButtonFunction.Powerup_Puzzle5:
				_powerUpCount = gameController.inventoryController.powerUpCount_Puzzles_05Min;
				
				itemName.text = _localization.Get("");
				itemDescription.text = _localization.Get("desc_powerup_puzzle_5Min");
				itemCost.text = upgradeCost();
				itemCount.text = _powerUpCount.ToString("d3");
				icon.spriteName = "UI_Icon_Powerup_Puzzle_5min";
				
				break;
			case enShopButtonFunction.Powerup_Puzzle15:
				_powerUpCount = gameController.inventoryController.powerUpCount_Puzzles_15Min;
				
				itemName.text = _localization.Get("");
				itemDescription.text = _localization.Get("desc_powerup_puzzle_15Min");
				itemCost.text = upgradeCost();
				itemCount.text = _powerUpCount.ToString("d3");
				icon.spriteName = "UI_Icon_Powerup_Puzzle_15min";
				
				break;
			case enShopButtonFunction.Powerup_JPN:
				_powerUpCount = gameController.inventoryController.powerUpCount_JackPotNumber;
				
				itemName.text = _localization.Get("Jelly Bean Pack");
				itemDescription.text = _localization.Get("desc_powerup_jackpot");
				itemCost.text = upgradeCost();
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}
				
				itemAmount.text = "x1";
				
				icon.spriteName = "UI_Icon_Powerup_JackpotNumber";
				
				break;
			
			case enShopButtonFunction.Powerup_JPN_5Set:
				itemName.text = _localization.Get("Jelly Beans Gift Box");
				itemDescription.text = _localization.Get("desc_powerup_jackpot_5Set");
				itemCost.text = upgradeCost();
				
				itemAmount.enabled = true;
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = true;
				}

				itemAmount.text = "x5";
				
				icon.spriteName = "UI_Icon_Powerup_JackpotNumber";
				
				break;
			
			case enShopButtonFunction.Coin_90:
				itemName.text = _localization.Get("Standard Coins Package");
				// The count is a fixed, unlocalized prefix joined directly to the localized coin
				// word.
				itemDescription.text = "90" + _localization.Get("coin");
				itemCost.text = upgradeCost();
				if(itemAmount != null){
					itemAmount.enabled = false;
				}
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = false;
				}
				
				icon.spriteName = "icon_iap_a";
				
				break;
			case enShopButtonFunction.Coin_330:
				itemName.text = _localization.Get("Advanced Coins Package");
				itemDescription.text = "500" + _localization.Get("coin");
				itemCost.text = upgradeCost();
				if(itemAmount != null){
					itemAmount.enabled = false;
				}
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = false;
				}
				
				icon.spriteName = "icon_iap_b";
				
				break;
			case enShopButtonFunction.Coin_900:
				itemName.text = _localization.Get("Big Coins Package");
				itemDescription.text = "1650" + _localization.Get("coin");
				itemCost.text = upgradeCost();
				if(itemAmount != null){
					itemAmount.enabled = false;
				}
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = false;
				}
				
				icon.spriteName = "icon_iap_c";
				
				break;
			case enShopButtonFunction.Coin_2250:
				itemName.text = _localization.Get("Extreme Coins Package");
				itemDescription.text = "3000" + _localization.Get("coin");
				itemCost.text = upgradeCost();
				if(itemAmount != null){
					itemAmount.enabled = false;
				}
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = false;
				}
				
				icon.spriteName = "icon_iap_d";
				
				break;
			case enShopButtonFunction.Coin_5000:
				itemName.text = _localization.Get("Ultimate Coins Package");
				itemDescription.text = _localization.Get("12500 Coins");
				itemCost.text = upgradeCost();
				if(itemAmount != null){
					itemAmount.enabled = false;
				}
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = false;
				}
				
				icon.spriteName = "icon_iap_e";
				
				break;
			
			case enShopButtonFunction.ReduceGenTime:
				itemName.text = _localization.Get("reduce_gen_coin_title");
				itemDescription.text = _localization.Get("reduce_gen_coin_desc");
				itemCost.text = upgradeCost();
				if(itemAmount != null){
					itemAmount.enabled = false;
				}
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = false;
				}
				
				icon.spriteName = "UI_Icon_GencoinSpeedUp";
				
				break;
			
			case enShopButtonFunction.EarnFreeCoin:
				break;
			
			case enShopButtonFunction.Stamp:
				itemName.text = _localization.Get("buy_stamp");
				itemDescription.text = _localization.Get("buy_stamp_desc");
				itemCost.text = upgradeCost();
				if(itemAmount != null){
					itemAmount.enabled = false;
				}
				if(uis_itemSetBG != null){
					uis_itemSetBG.enabled = false;
				}
				
				icon.spriteName = "UI_Icon_Stamp";
				
				break;
			
		}
	}
	
	/// <summary>
	/// Clicks are ignored while a notice popup is open. Coin-priced items are settled here against
	/// gameController.coinsAvailable, and the other paid items only start a store purchase whose
	/// outcome arrives through onPurchaseCompleted. Past the popup check, refreshUI runs at the end
	/// whichever branch was taken.
	/// </summary>
	void OnClick(){
		if(NoticePopUpController.IsNoticePopUp()) return;

		switch(buttonFunction){
			case enShopButtonFunction.Upgrade_CoinRegen:
				// For this case upgradeCost returns a bare number such as "3000", so the parse
				// succeeds. Dollar strings from the other cases would make int.Parse throw.
				int _cost = int.Parse(upgradeCost());
				
				// The upgrade stops at 21s: at 22s one more purchase brings it to 21, after which
				// this test fails and nothing is charged. For example, at 25s the cost is 3000 and
				// the level logged is 6, because both are read before the regen time changes.
				if(gameController.coinRegenerationSeconds > 21f && gameController.coinsAvailable >= _cost){
					FlurryController.LogEvent("Shop - Upgrade Coin Regen","level",getCoinRegenLevel().ToString());
					
					gameController.coinsAvailable -= _cost;
					gameController.coinRegenerationSeconds -= 1f;
					// The offline regen period drops 30 seconds for each 1-second step of the
					// online one.
					gameController.coinsRegenerationSeconds_offline -= 30f;
					
					gameController.stamps.shopItemBought();
					
					// This runs only after the coins and both regen times have changed, so the
					// saved values all come from the same step.
					gameController.saveAll();
				}
				break;
			
			case enShopButtonFunction.Powerup_Wall1:
				// These product index strings are what the purchase layer receives and later
				// passes back to interpretIAPResult. Any change has to match that side.
				PurchaseController.PurchaseInAppProduct("6");
				break;
			
			case enShopButtonFunction.Powerup_Wall3:
				PurchaseController.PurchaseInAppProduct("7");
				break;
			case enShopButtonFunction.Powerup_Spare1:
				PurchaseController.PurchaseInAppProduct("8");
				break;
			case enShopButtonFunction.Powerup_Spare3:
				PurchaseController.PurchaseInAppProduct("9");
				break;
			case enShopButtonFunction.Powerup_Puzzle5:
				PurchaseController.PurchaseInAppProduct("11");
				break;
			case enShopButtonFunction.Powerup_Puzzle15:
				PurchaseController.PurchaseInAppProduct("12");
				break;
			case enShopButtonFunction.Powerup_JPN:
				PurchaseController.PurchaseInAppProduct("10");
				break;
			case enShopButtonFunction.Powerup_JPN_5Set:
				PurchaseController.PurchaseInAppProduct("16");
				break;
			case enShopButtonFunction.Powerup_Spare1_5Set:
				PurchaseController.PurchaseInAppProduct("14");
				break;
			case enShopButtonFunction.Powerup_Wall1_5Set:
				PurchaseController.PurchaseInAppProduct("13");
				break;
			case enShopButtonFunction.Powerup_Wall1_25Set:
				PurchaseController.PurchaseInAppProduct("17");
				break;
			case enShopButtonFunction.Powerup_Wall1_75Set:
				PurchaseController.PurchaseInAppProduct("20");
				break;
			case enShopButtonFunction.Powerup_Wall1_150Set:
				PurchaseController.PurchaseInAppProduct("19");
				break;
			
			
			case enShopButtonFunction.Coin_90:
				PurchaseController.PurchaseInAppProduct("1");
				break;
			
			case enShopButtonFunction.Coin_330:
				PurchaseController.PurchaseInAppProduct("2");
				break;
			case enShopButtonFunction.Coin_900:
				PurchaseController.PurchaseInAppProduct("3");
				break;
			case enShopButtonFunction.Coin_2250:
				PurchaseController.PurchaseInAppProduct("4");
				break;
			case enShopButtonFunction.Coin_5000:
				PurchaseController.PurchaseInAppProduct("5");
				break;
			
			case enShopButtonFunction.ReduceGenTime:
				PurchaseController.PurchaseInAppProduct("21");
				break;
			
			case enShopButtonFunction.EarnFreeCoin:
				// The offer is reported only when the Muneris takeover service has an "offer"
				// ready, and otherwise the click does nothing. OnEnable hides this button in that
				// same situation.
				if(Muneris.Takeover.Takeovers.HasTakeover("offer")){
					Muneris.AppEvent.AppEvents.Report("offer");
				}
				break;
				
			case enShopButtonFunction.Stamp:
				// When coins fall short of stampPrice, nothing is spent and a popup explains why.
				// While that popup is open, the check at the top of OnClick blocks further clicks
				// on any shop button.
				if(gameController.coinsAvailable >= stampPrice){
					gameController.setGameState(GameController.GameState.MainScreen);
					
					gameController.coinsAvailable -= stampPrice;
					
					CostumeController.GetInstance().awardStamp();
					StampController.GetInstance().shopItemBought();
				}else{
					Localization _localization = Localization.instance;
					NoticePopUpController.ShowNoticePopUp(new NoticePopUpInfo("",_localization.Get("not_enough_coin_to_buy_stamp")));
				}
				break;	
		}
		
		refreshUI();
	}
	
	/// <summary>
	/// Maps regen time to level 1–9: 30s gives level 1, 23s gives 8, and 22s or less gives 9.
	/// </summary>
	int getCoinRegenLevel(){
		float _coinRegenTime = gameController.coinRegenerationSeconds;
				
		// This uses strict < against the same thresholds as upgradeCost, so level and price move
		// together. For example, 24s gives level 7 and a cost of 3500, and 29.5s gives level 1 and
		// a cost of 500.
		if(_coinRegenTime < 22.1f){
			return 9;
		}else if(_coinRegenTime < 23.1f){
			return 8;
		}else if(_coinRegenTime < 24.1f){
			return 7;
		}else if(_coinRegenTime < 25.1f){
			return 6;
		}else if(_coinRegenTime < 26.1f){
			return 5;
		}else if(_coinRegenTime < 27.1f){
			return 4;
		}else if(_coinRegenTime < 28.1f){
			return 3;
		}else if(_coinRegenTime < 29.1f){
			return 2;
		}else{
			return 1;
		}
	}
	
	/// <summary>
	/// Returns display text, not a number. The regen upgrade gets a bare coin amount that OnClick
	/// parses, store items get fixed dollar strings, EarnFreeCoin gets a localized word, and Stamp
	/// gets the price plus the coin word. Values with no case return the empty string.
	/// </summary>
	string upgradeCost(){
		string _cost = "";
		Localization _localization = Localization.instance;
		
		switch (buttonFunction){
			case enShopButtonFunction.Upgrade_CoinRegen:
				float _coinRegenTime = gameController.coinRegenerationSeconds;
				
				// The regen cost rises 500 for each second below 29.1, from 500 at 29.1s or more
				// up to 4500 below 22.1s.
				if(_coinRegenTime < 22.1f){
					_cost = "4500";
				}else if(_coinRegenTime < 23.1f){
					_cost = "4000";
				}else if(_coinRegenTime < 24.1f){
					_cost = "3500";
				}else if(_coinRegenTime < 25.1f){
					_cost = "3000";
				}else if(_coinRegenTime < 26.1f){
					_cost = "2500";
				}else if(_coinRegenTime < 27.1f){
					_cost = "2000";
				}else if(_coinRegenTime < 28.1f){
					_cost = "1500";
				}else if(_coinRegenTime < 29.1f){
					_cost = "1000";
				}else{
					_cost = "500";
				}
				break;
			
			case enShopButtonFunction.Powerup_Wall1:
				// These prices are fixed text in this method, so a price changed elsewhere does
				// not reach the cost label.
				_cost = "US$0.99";
				break;
			
			case enShopButtonFunction.Powerup_Wall1_5Set:
				_cost = "US$4.99";
				break;
			case enShopButtonFunction.Powerup_Wall1_25Set:
				_cost = "US$19.99";
				break;
			case enShopButtonFunction.Powerup_Wall1_75Set:
				_cost = "US$49.99";
				break;
			case enShopButtonFunction.Powerup_Wall1_150Set:
				_cost = "US$99.99";
				break;
			case enShopButtonFunction.Powerup_Wall3:
				_cost = "US$2.99";
				break;
			case enShopButtonFunction.Powerup_Spare1:
				_cost = "US$0.99";
				break;
			
			case enShopButtonFunction.Powerup_Spare1_5Set:
				_cost = "US$1.99";
				break;
			case enShopButtonFunction.Powerup_Spare3:
				_cost = "US$2.99";
				break;
			case enShopButtonFunction.Powerup_Puzzle5:
				_cost = "US$0.99";
				break;
			case enShopButtonFunction.Powerup_Puzzle15:
				_cost = "US$2.99";
				break;
			case enShopButtonFunction.Powerup_JPN:
				_cost = "US$1.99";
				break;
			
			case enShopButtonFunction.Powerup_JPN_5Set:
				_cost = "US$4.99";
				break;
			
			
			case enShopButtonFunction.Coin_90:
				_cost = "US$0.99";
				break;
			case enShopButtonFunction.Coin_330:
				_cost = "US$4.99";
				break;
			case enShopButtonFunction.Coin_900:
				_cost = "US$14.99";
				break;
			case enShopButtonFunction.Coin_2250:
				_cost = "US$24.99";
				break;
			case enShopButtonFunction.Coin_5000:
				_cost = "US$99.99";
				break;
			
			case enShopButtonFunction.EarnFreeCoin:
				_cost = _localization.Get("Free");
				break;
			
			case enShopButtonFunction.ReduceGenTime:
				_cost = "US$1.99";
				break;
			
			case enShopButtonFunction.Stamp:
				// With the default price this gives "168 " followed by the localized coin word.
				_cost = stampPrice + " " + _localization.Get("coin");
				break;
		}
		
		return _cost;
	}
	
	/// <summary>
	/// Only the EarnFreeCoin button runs this check, and it does so on every enable. With no
	/// "offer" takeover ready it deactivates its own GameObject, and it stays hidden until
	/// something activates it again.
	/// </summary>
	void OnEnable(){
		if(buttonFunction != enShopButtonFunction.EarnFreeCoin) return;
		
		if(!Muneris.Takeover.Takeovers.HasTakeover("offer")){
			gameObject.SetActive(false);
		}
	}

}

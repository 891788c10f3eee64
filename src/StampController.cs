/*
 * Tracks three daily stamp tasks (visiting, buying from the shop and collecting 100 coins) and
 * awards a costume stamp the first time each is done on a given day. It also drives the stamp
 * screen's costume carousel and progress display. The day's state is loaded from PlayerData in
 * Start, wiped when the stored date is not today, and saved back as each stamp is awarded and on
 * quit. Coin progress comes from the coin-killed event, and the display is refreshed from events
 * and scroll calls but only drawn while the game is in the Stamps state.
 */
using UnityEngine;
using System.Collections.Generic;

public class StampController : MonoBehaviour 
{
	public GameController gameController;
	public GameObject ui_stamps;
	public CostumeButtonController cbMAIN;
	public CostumeButtonController cbL1;
	public CostumeButtonController cbL2;
	public CostumeButtonController cbR1;
	public CostumeButtonController cbR2;
	public UILabel coinCountLabel;
	public UILabel stampCardLabel;
	/// <summary>
	/// Stamp slot sprites; the first stampsGot of them are shown for the current objective.
	/// </summary>
	public List<UISlicedSprite> stampLabels;
	
	public bool dailyStamp_Shop = false;
	public bool dailyStamp_Visit = false;
	public bool dailyStamp_Get100Coins = false;
	public int dailyStamp_coinCount = 0;
	
	public UISprite sprite_shop;
	public UISprite sprite_visit;
	public UISprite sprite_got100;
	
	/// <summary>
	/// Today's date as DateTime.Today.ToString(), compared as a string against the saved one.
	/// </summary>
	string _dailyStamp_Date;
	
	/// <summary>
	/// Index into the stamp costume list of the costume in the centre button; reset to 0 on each
	/// game state change.
	/// </summary>
	private int _displayedIndex = 0;
	
	private int _dirtyHack = 0;
	
	//======================================================
	private static StampController _Instance;
	//======================================================
	
	void Awake()
	{
		// Make sure there is only ONE StampController
		if (FindObjectsOfType(typeof(StampController)).Length > 1)
		{	
			// Only one instance may run; an instance that finds another copy removes itself, so
			// GetInstance returns the one that remains.
			DestroyImmediate(this);
			return;
		}

		_Instance = this;
	}
	
	public static StampController GetInstance()
	{
		return _Instance;
	}
	
	// Use this for initialization
	void Start () 
	{
		GameController.GameStateChanged += gameStateChange;
		DropPoolProfile.CoinKilled += CoinDestroyedEvent;
		
		//======== DAILY STAMP CARD LOGIC ============
		_dailyStamp_Date = PlayerData.dailyStamp_Date;
		dailyStamp_Shop = PlayerData.dailyStamp_Shop;
		dailyStamp_Visit = PlayerData.dailyStamp_Visit;
		dailyStamp_Get100Coins = PlayerData.dailyStamp_Get100Coins;
		dailyStamp_coinCount = PlayerData.dailyStamp_coinCount;
		
		// Any difference from the saved date string starts a new day with every task cleared.
		if(System.DateTime.Today.ToString() != _dailyStamp_Date)
		{
			_dailyStamp_Date = System.DateTime.Today.ToString();
			
			dailyStamp_Shop = false;
			dailyStamp_Visit = false;
			dailyStamp_Get100Coins = false;
			dailyStamp_coinCount = 0;
			// Saved at once, so a restart the same day after a crash keeps the new day.
			OnApplicationQuit();
		}
	}
	
	void OnDestroy()
	{
		// Unsubscribes the two handlers added in Start so the static events stop calling this
		// controller once it is destroyed.
		GameController.GameStateChanged -= gameStateChange;
		DropPoolProfile.CoinKilled -= CoinDestroyedEvent;
	}
	
	public void OnApplicationQuit()
	{
		PlayerData.dailyStamp_Date = _dailyStamp_Date;
		PlayerData.dailyStamp_Shop = dailyStamp_Shop;
		PlayerData.dailyStamp_Visit = dailyStamp_Visit;
		PlayerData.dailyStamp_Get100Coins = dailyStamp_Get100Coins;
		PlayerData.dailyStamp_coinCount = dailyStamp_coinCount;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Force Refresh.
		if(Input.GetKeyDown(KeyCode.R))
			refreshUI();
		
		// The visit stamp is awarded on the first frame after Start on any day whose flag is still
		// false.
		if(!dailyStamp_Visit)
		{
			dailyStamp_Visit = true;
			
			gameController.costumes.awardStamp();
			
			PlayerData.dailyStamp_Visit = dailyStamp_Visit;
			
			refreshUI();
			
			FlurryController.LogEvent("Stamp - Awarded Stamp", "reason", "Daily Visit");
		}
		
		// The flag makes the 100-coin stamp fire once per day even as the count keeps rising.
		if(!dailyStamp_Get100Coins && dailyStamp_coinCount >= 100)
		{
			dailyStamp_Get100Coins = true;
			
			gameController.costumes.awardStamp();
			
			PlayerData.dailyStamp_Get100Coins = dailyStamp_Get100Coins;
			
			refreshUI();
			
			FlurryController.LogEvent("Stamp - Awarded Stamp", "reason", "Collected 100 Coins");
		}
	}
	
	public void CoinDestroyedEvent(KillerMode killerMode, CoinController cC)
	{
		if(killerMode == KillerMode.CollectCoin)
		{
			// Only the regular coin types count toward the 100, and only when the kill mode is
			// CollectCoin.
			if( cC.coinType == CoinController.CoinType.Coin_1 || 
				cC.coinType == CoinController.CoinType.Coin_2 || 
				cC.coinType == CoinController.CoinType.Coin_3 || 
				cC.coinType == CoinController.CoinType.Coin_Giant)
			{
				dailyStamp_coinCount++;
				
				refreshUI();
			}
		}
	}
	
	public void shopItemBought()
	{
		if(!dailyStamp_Shop)
		{
			dailyStamp_Shop = true;
			
			gameController.costumes.awardStamp();
			
			refreshUI();
			
			PlayerData.dailyStamp_Shop = dailyStamp_Shop;
			
			FlurryController.LogEvent("Stamp - Awarded Stamp", "reason", "Bought Shop Item");
		}
	}
	
	public void gameStateChange()
	{
		_displayedIndex = 0;
		
		refreshUI();
	}
	
	public void scrollCostumeRight()
	{
		_displayedIndex++;
		// Clamps the index at the last stamp costume and skips the refresh when the index was
		// already there.
		if(_displayedIndex >= gameController.costumes.getCostumeInfoSubSet(CostumeController.CostumeMode.Stamps).Count)
		{
			_displayedIndex = gameController.costumes.getCostumeInfoSubSet(CostumeController.CostumeMode.Stamps).Count-1;
		}
		else
		{
			refreshUI();
		}
	}
	
	public void scrollCostumeLeft()
	{
		_displayedIndex--;
		// At index 0 the call changes nothing and no refresh happens.
		if(_displayedIndex < 0)
		{
			_displayedIndex = 0;
		}
		else
		{
			refreshUI();
		}
	}
	
	public void refreshUI()
	{
		if(gameController.gameState != GameController.GameState.Stamps)
			return;

		// Shows at most 100; for example, a count of 137 displays as 100.
		coinCountLabel.text = Mathf.Clamp(dailyStamp_coinCount, 0, 100).ToString();
		
		
		List<CostumeController.CostumeInfo> costumeInfoSet = gameController.costumes.getCostumeInfoSubSet(CostumeController.CostumeMode.Stamps);
		
		cbMAIN.costumeInfo = costumeInfoSet[_displayedIndex];
		cbMAIN.gameStateChange();
		
		// Each neighbour button is shown only when a costume exists at its offset: L1 and L2 show
		// index-1 and index-2, R1 and R2 show index+1 and index+2, and the rest are hidden.
		if(_displayedIndex > 0)
		{
			cbL1.transform.gameObject.SetActiveRecursively(true);
			cbL1.costumeInfo = costumeInfoSet[_displayedIndex-1];
			cbL1.gameStateChange();
		}
		else
		{
			cbL1.transform.gameObject.SetActiveRecursively(false);
		}
		
		if(_displayedIndex > 1)
		{
			cbL2.transform.gameObject.SetActiveRecursively(true);
			cbL2.costumeInfo = costumeInfoSet[_displayedIndex-2];
			cbL2.gameStateChange();
		}
		else
		{
			cbL2.transform.gameObject.SetActiveRecursively(false);
		}
		
		#region Right Costumes
		if(_displayedIndex < costumeInfoSet.Count-1)
		{
			cbR1.transform.gameObject.SetActiveRecursively(true);
			cbR1.costumeInfo = costumeInfoSet[_displayedIndex+1];
			cbR1.gameStateChange();
		}
		else
		{
			cbR1.transform.gameObject.SetActiveRecursively(false);
		}
		
		if(_displayedIndex < costumeInfoSet.Count-2)
		{
			cbR2.transform.gameObject.SetActiveRecursively(true);
			cbR2.costumeInfo = costumeInfoSet[_displayedIndex+2];
			cbR2.gameStateChange();
		}
		else
		{
			cbR2.transform.gameObject.SetActiveRecursively(false);
		}
		#endregion
		
		CostumeController.CostumeInfo objective = gameController.costumes.currentObjective(CostumeController.CostumeMode.Stamps);
		// No objective is left once every stamp costume is unlocked.
		stampCardLabel.text = Localization.instance.Get("You have") + " " + (objective != null ? objective.stampCardsGot : 0);
		
		for(int i = 0; i < stampLabels.Count; i++)
		{
			stampLabels[i].transform.gameObject.SetActiveRecursively(objective != null && objective.stampsGot > i);
		}
		
		// The three task sprites mirror today's flags.
		sprite_shop.gameObject.SetActiveRecursively(dailyStamp_Shop);
		sprite_visit.gameObject.SetActiveRecursively(dailyStamp_Visit);
		sprite_got100.gameObject.SetActiveRecursively(dailyStamp_Get100Coins);
	}
}

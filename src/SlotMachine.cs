/*
 * Runs a three-wheel slot machine that is fed by credits. Each frame it counts down the spare-card
 * timer and the cooldown. When it is idle and has credits, it spends one, rolls whether the spin
 * may win and picks a target symbol for each wheel, which the SlotWheel components then animate
 * toward. Once every wheel has stopped after a spin, it classifies the result as win, near win or
 * no win and raises SlotMachineEvent; on a win it also raises OnGetSlotMachineReward and hands out
 * the matching reward through the bonus dropper, inventory or tutorials. Spin counters are loaded
 * from PlayerData in Start and written back on quit, and a run of 70 non-wins triggers a wild card
 * promotion.
 */
using UnityEngine;

public class SlotMachine : MonoBehaviour 
{
	public BonusDropper	bonusDropper = null;
	public InventoryController inventoryController = null;
	public GameNotificationController gameNotifications = null;
	public GameController gameController = null;
	
	public SlotWheel SlotL = null;
	public SlotWheel SlotM = null;
	public SlotWheel SlotR = null;
	
	public static System.Action<SlotWheel.SlotValue> OnGetSlotMachineReward;
	
	public AudioClip audio_startSpin = null;
	public AudioClip audio_insertCoin = null;
	public AudioClip audio_win = null;
	
	/// <summary>
	/// Number of paid spins waiting. StartSlotMachine adds to it and caps the total at 5, and each
	/// spin started in Update takes one.
	/// </summary>
	public int _credits = 0;
	
	public bool isSimulation = false;
	
	//================================================
	// Fail In Slot Machine
	//================================================
	int _failInSlotMachine = 0;
	
	/// <summary>
	/// Set after a Bundle50 win while the WallsUPItem tutorial step is unfinished; showTutorial
	/// clears it once the coin shower has finished dropping.
	/// </summary>
	bool _needShowTutorial = false;
	
	//================================================
	// Slot Machine constants
	//================================================
	float _coolDown = 0.0f;
	/// <summary>
	/// True from the frame a spin starts until Update sees every wheel stopped. That falling edge
	/// is what triggers result evaluation, so each spin is judged once.
	/// </summary>
	bool _spinning = false;
	
	/// <summary>
	/// Seconds left during which the middle wheel is held on Spare, so a match of left and right
	/// alone wins. It is counted down in Update and extended by addSpareTime.
	/// </summary>
	public float _slotSpareTime = 0.0f;
	
	/// <summary>
	/// A spin is a forced loss when its roll exceeds this (or spareCardWinChance while spare time
	/// runs), so higher values mean more wins.
	/// </summary>
	public float winChance = 0.5f;
	public float spareCardWinChance = 0.3f;
	
	/// <summary>
	/// Cumulative upper bounds for one roll in [0,1] on a winning spin: up to 0.1 picks a jackpot
	/// number, 0.1 to 0.5 a coin bundle or a fallback prize, 0.5 to 0.9 InstantPowerUp, and above
	/// 0.9 MysteryBox. They must stay ascending for the band tests in Update to work.
	/// </summary>
	public float winWeightA_JackpotNumber = 0.1f;
	public float winWeightB_CoinBundle50 = 0.3f;
	public float winWeightC_CoinBundle100 = 0.4f;
	public float winWeightD_CoinBundle150 = 0.5f;
	public float winWeightE_InstantPowerUps = 0.9f;
	public float winWeightF_MysteryBox = 1.0f;
	
	/// <summary>
	/// Kept only in step with PlayerData: read in loadSettings and written back in
	/// OnApplicationQuit.
	/// </summary>
	int _winEveryXRolls = 4;
	int _rollsToNextFixedWin = 0;
	int _totalSpins = 0;
	
	/// <summary>
	/// Chance that a roll in the coin-bundle band really pays a bundle. It grows with each spin and
	/// drops to 0 once a bundle is picked.
	/// </summary>
	float _nextShowerMasterProbability = 0.0f;
	
	//================================================
	// Simulation Code
	//================================================
	public string simulationResult = string.Empty;

	// Use this for initialization
	void Start () 
	{
		loadSettings();
		// The non-win streak is not persisted, so it restarts with each session.
		_failInSlotMachine = 0;
	}
	
	public void loadSettings()
	{
		_winEveryXRolls = PlayerData.winEveryXRolls;
		_rollsToNextFixedWin = PlayerData.rollsToNextFixedWin;
		
		_totalSpins = PlayerData.totalSpins;
	}
	
	public void OnApplicationQuit()
	{
		PlayerData.winEveryXRolls = _winEveryXRolls;
		PlayerData.rollsToNextFixedWin = _rollsToNextFixedWin;

		PlayerData.totalSpins = _totalSpins;
	}
	
	public delegate void SlotMachineNotification(SlotMachineState state);
	public enum SlotMachineState 
	{
		Started,
		NearWin,	//2 matching win
		NoWin,
		Win,
	}
	public static event SlotMachineNotification SlotMachineEvent;

	// Update is called once per frame
	void Update () 
	{
		showTutorial();
		
		// While the jackpot runs, the spare timer, cooldown, result check and new spins all pause;
		// only the tutorial check above keeps running.
		if(gameController.isInJackpot ())
			return;
			
		if(_slotSpareTime > 0.0f)
		{
			// Dividing by timeScale counts spare time in real seconds rather than scaled game
			// time.
			_slotSpareTime -= Time.deltaTime / Time.timeScale;
		}
		
		if(SlotL.Spinning || SlotM.Spinning || SlotR.Spinning)
		{
			if(_spinning == false)
			{
				_spinning = true;
			}
		}
		
		// Runs once per spin, on the first frame in which all wheels are stopped while _spinning
		// is still set. It also starts the 3-second cooldown before the next spin.
		if(SlotL.Spinning == false && SlotM.Spinning == false && SlotR.Spinning == false && _spinning == true)
		{
			_coolDown = 3.0f;
			_spinning = false;
			
			// A win is three equal symbols, or left and right equal with Spare in the middle. In
			// both cases the left wheel holds the winning symbol, so the reward is taken from it.
			if(SlotL.slotValue == SlotM.slotValue && SlotL.slotValue == SlotR.slotValue || 
				(SlotL.slotValue == SlotR.slotValue && SlotM.slotValue == SlotWheel.SlotValue.Spare))
			{
				FlurryController.LogEvent("Slot Machine - Win", "type", SlotL.slotValue.ToString());
		
				if(SlotMachineEvent != null)
					SlotMachineEvent(SlotMachineState.Win);
				
				if(OnGetSlotMachineReward != null)
				{
					OnGetSlotMachineReward(SlotL.slotValue);
				}
				
				SFXController.PlayOneShot(audio_win);
				
				switch(SlotL.slotValue)
				{
					case SlotWheel.SlotValue.MysteryBox:
					{
						bonusDropper.Spawn(CoinController.CoinType.MysteryBox);
						
						TutorialController.ShowTutorial("MysteryBox");
						
						break;
					}
					case SlotWheel.SlotValue.Bundle50:
					{
						bonusDropper.Shower(20);
						
						useWallTutorial();
						break;
					}
					case SlotWheel.SlotValue.Bundle100:
					{
						bonusDropper.Shower(50);
						break;
					}
					case SlotWheel.SlotValue.Bundle150:
					{
						bonusDropper.Shower(100);
						break;
					}
					case SlotWheel.SlotValue.InstantPowerUp:
					{
						bonusDropper.Bonus(3);
						break;
					}
					
					// Each jackpot symbol sets its own flag both in PlayerData and on the
					// inventory, then refreshes the jackpot lights.
					case SlotWheel.SlotValue.JackPot1:
						PlayerData.hasJackpot_1 = inventoryController.hasJackpot_1 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
					case SlotWheel.SlotValue.JackPot2:
						PlayerData.hasJackpot_2 = inventoryController.hasJackpot_2 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
					case SlotWheel.SlotValue.JackPot3:
						PlayerData.hasJackpot_3 = inventoryController.hasJackpot_3 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
					case SlotWheel.SlotValue.JackPot4:
						PlayerData.hasJackpot_4 = inventoryController.hasJackpot_4 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
					case SlotWheel.SlotValue.JackPot5:
						PlayerData.hasJackpot_5 = inventoryController.hasJackpot_5 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
					case SlotWheel.SlotValue.JackPot6:
						PlayerData.hasJackpot_6 = inventoryController.hasJackpot_6 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
					case SlotWheel.SlotValue.JackPot7:
						PlayerData.hasJackpot_7 = inventoryController.hasJackpot_7 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
					case SlotWheel.SlotValue.JackPot8:
						PlayerData.hasJackpot_8 = inventoryController.hasJackpot_8 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
					case SlotWheel.SlotValue.JackPot9:
						PlayerData.hasJackpot_9 = inventoryController.hasJackpot_9 = true;
						inventoryController.SetJackpotLights();
						
						TutorialController.ShowTutorial("JellyBean");
						gameController.showJellyBeanPromotion();
						break;
						
				}
			}
			else if( (SlotL.slotValue == SlotM.slotValue && SlotL.slotValue != SlotR.slotValue) || 
					 (SlotL.slotValue != SlotM.slotValue && SlotL.slotValue == SlotR.slotValue) || 
					 (SlotL.slotValue != SlotM.slotValue && SlotM.slotValue == SlotR.slotValue) )
			{
				// Reached when exactly two of the three symbols match.
				if(SlotMachineEvent != null)
					SlotMachineEvent(SlotMachineState.NearWin);
				FlurryController.LogEvent("Slot Machine - No Win");
				
				addNoWinInSlotMachine();
			}
			else
			{
				FlurryController.LogEvent("Slot Machine - No Win");
				addNoWinInSlotMachine();
				
				if(SlotMachineEvent != null)
					SlotMachineEvent(SlotMachineState.NoWin);
			}
		}

		// The cooldown only runs while no spin is in progress, so the 3 seconds count from when
		// the wheels stop.
		if(_coolDown > 0.0f && !_spinning)
		{
			_coolDown -= Time.deltaTime;
		}
		
		
		// In simulation on the macOS editor, the spin flag and cooldown are cleared every frame,
		// so one credit is spent per frame without waiting for the wheels.
		if(Application.platform == RuntimePlatform.OSXEditor && isSimulation)
		{
			_spinning = false;
			_coolDown = 0.0f;
		}
		

		
		if((_spinning == false && _coolDown <= 0.0f) && _credits > 0)
		{
			_totalSpins++;
			
			_credits--;
			
			SFXController.PlayOneShot(audio_startSpin);
			
			//Prob generation of getting good slots.
			float winChanceValue = Random.Range(0f, 1f); 


			// With 150 or fewer coins available the bundle chance grows by 0.03 per spin,
			// otherwise by 0.01; for example, ten spins at low coins give 0.30.
			float showerProb = (gameController.coinsAvailable > 150)? 0.01f : 0.03f;
			_nextShowerMasterProbability = Mathf.Clamp(_nextShowerMasterProbability + showerProb,0f,1f);
			
			// One-time newbie shower: first-level players with under 150 coins get a 25% chance of
			// a forced Bundle50 win. dSaveState is set in both PlayerData and GameController so
			// the check fails afterwards.
			if(GameController.SharedInstance.dSaveState == false && PlayerData.playerLevel == 1 && Random.value < 0.25f 
				&& GameController.SharedInstance.coinsAvailable < 150)
			{
				FlurryController.LogEvent("Slot Machine - Newbie 50-Coin Shower");
				
				PlayerData.dSaveState = true;
				GameController.SharedInstance.dSaveState = true;
				
				SlotL.StartSpin(SlotWheel.SlotValue.Bundle50);
				SlotR.StartSpin(SlotWheel.SlotValue.Bundle50);
				
				// With spare time, the middle wheel is only spun when it does not already target
				// Spare; otherwise it stays still on Spare.
				if(_slotSpareTime > 0.0f)
				{
					if(SlotM.slotValue != SlotWheel.SlotValue.Spare)
						SlotM.StartSpin(SlotWheel.SlotValue.Spare);
				}
				else
				{
					SlotM.StartSpin(SlotWheel.SlotValue.Bundle50);
				}
			}
			else if(bonusDropper.numCoinsToDrop() > 30 || ( winChanceValue > winChance && _slotSpareTime <= 0.0f ) 
							|| ((_slotSpareTime > 0.0f) && winChanceValue > spareCardWinChance) )
			{
				// Forced loss, also taken while the dropper still has more than 30 coins to drop.
				// One side wheel gets a value in 0..6 and the other a value in 8..13 (integer
				// Random.Range excludes the max), so left and right can never match; at best the
				// middle wheel turns the spin into a near win.
				if(Random.value > 0.5f)
				{
					SlotL.StartSpin((SlotWheel.SlotValue)Random.Range(0,7));
					SlotR.StartSpin((SlotWheel.SlotValue)Random.Range(8,14));
				}
				else
				{
					SlotL.StartSpin((SlotWheel.SlotValue)Random.Range(8,14));
					SlotR.StartSpin((SlotWheel.SlotValue)Random.Range(0,7));
				}
				
				if(_slotSpareTime > 0.0f)
				{
					if(SlotM.slotValue != SlotWheel.SlotValue.Spare)
						SlotM.StartSpin(SlotWheel.SlotValue.Spare);
				}
				else
				{
					// 0..13 covers every symbol except Spare.
					SlotM.StartSpin((SlotWheel.SlotValue)Random.Range(0,14));
				}
				
				if(isSimulation)
				{
					simulationResult += "No Win\n";
				}
			}
			else
			{
				// InstantPowerUp is the default if no band below matches.
				SlotWheel.SlotValue _slotValue = SlotWheel.SlotValue.InstantPowerUp;
				float result = Random.Range(0f, 1f);
				if(result <= winWeightD_CoinBundle150)
				{
					if(result <= winWeightA_JackpotNumber)
					{
						// 0..8 maps to JackPot1 through JackPot9.
						_slotValue = (SlotWheel.SlotValue)Random.Range(0, 9);
					}
					else if(Random.value < _nextShowerMasterProbability)
					{
						// The roll's band picks the bundle; for example, a result of 0.35 falls
						// between B (0.3) and C (0.4) and gives Bundle100.
						if(result > winWeightA_JackpotNumber && result <= winWeightB_CoinBundle50)
						{
							_slotValue = SlotWheel.SlotValue.Bundle50;
							_nextShowerMasterProbability = 0f;
						}
						else if(result > winWeightB_CoinBundle50 && result <= winWeightC_CoinBundle100)	
						{
							_slotValue = SlotWheel.SlotValue.Bundle100;
							_nextShowerMasterProbability = 0f;
						}
						else if(result > winWeightC_CoinBundle100 && result <= winWeightD_CoinBundle150)
						{
							_slotValue = SlotWheel.SlotValue.Bundle150;
							_nextShowerMasterProbability = 0f;
						}
					}
					else
					{
						// Without the bundle chance, a bundle-band roll falls back to
						// InstantPowerUp 60% of the time and MysteryBox 40%.
						if(Random.value < 0.6f)
						{
							_slotValue = SlotWheel.SlotValue.InstantPowerUp;

						}
						else
						{
							_slotValue = SlotWheel.SlotValue.MysteryBox;
						}
					}
				}
				else if(result > winWeightD_CoinBundle150 && result <= winWeightE_InstantPowerUps)
				{
					_slotValue = SlotWheel.SlotValue.InstantPowerUp;
				}

				else if(result > winWeightE_InstantPowerUps && result <= winWeightF_MysteryBox)
				{
					_slotValue = SlotWheel.SlotValue.MysteryBox;
				}
				
				if(_slotSpareTime > 0.0f)
				{
					if(SlotM.slotValue != SlotWheel.SlotValue.Spare)
						SlotM.StartSpin(SlotWheel.SlotValue.Spare);
				}
				else
				{
					SlotM.StartSpin(_slotValue);
				}
				
				// Left and right always get the same winning value, so even with spare time the
				// Spare-middle rule makes this spin a win.
				SlotL.StartSpin(_slotValue);
				SlotR.StartSpin(_slotValue);
				
				if(isSimulation)
				{
					simulationResult += _slotValue + "\n";
				}
			}
			
			_spinning = true;
			
			if(SlotMachineEvent != null)
				SlotMachineEvent(SlotMachineState.Started);
		}
	}

	/// <summary>
	/// Adds credits, capped at 5 in total, and restarts the 3-second cooldown, so the next spin
	/// waits 3 seconds after each insert.
	/// </summary>
	public void StartSlotMachine(int credits)
	{
		_credits+=credits;
		
		if(_credits > 5)
			_credits = 5;
		
		_coolDown = 3.0f;
		
		SFXController.PlayOneShot(audio_insertCoin);
	}
	
	/// <summary>
	/// The seconds are added to any spare time that remains.
	/// </summary>
	public void addSpareTime(int seconds)
	{
		_slotSpareTime+= seconds;
	}
	
	/// <summary>
	/// Counts non-wins; every 70th one shows the wild card promotion and restarts the count.
	/// </summary>
	private void addNoWinInSlotMachine()
	{
		_failInSlotMachine++;
		
		if(_failInSlotMachine >= 70)
		{
			gameController.showWildCardPromotion();
			
			_failInSlotMachine = 0;
		}
	}
	
	private void useWallTutorial()
	{
		if(TutorialController.IsFinishTutorStep("WallsUPItem"))
			return;
		
		_needShowTutorial = true;
	}
	
	/// <summary>
	/// Called at the top of every Update, before the jackpot check, so the tutorial can still
	/// appear during a jackpot.
	/// </summary>
	private void showTutorial()
	{
		if(!_needShowTutorial)
			return;
		
		if(bonusDropper.numCoinsToDrop() <= 0)
		{
			_needShowTutorial = false;
			
			TutorialController.ShowTutorial("WallsUPItem");
		}
	}
}

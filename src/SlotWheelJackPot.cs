/*
 * Drives the jackpot reel. StartSpin sets the target, Spin scrolls the texture for spinTime
 * seconds and snaps to the target's tile, then starts a 2-second timer and a happy character
 * animation. When that timer ends in Update, the game returns to the main screen and the prize for
 * the target is paid through the bonus dropper. The jackpot case also resets the pot and shows a
 * popup 3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class SlotWheelJackPot : MonoBehaviour 
{
	public enum SlotState
	{
		Spinning,
		Stopped
	}
	
	public enum SlotValue
	{
		Win100,
		Win200,
		Win300,
		Win500,
		WinJackPot
	}
	
	public GameController gameController = null;
	
	public SlotValue slotValue
	{
		get	{ return _slotValue; }
	}
	
	public bool Spinning
	{
		get{ return _currentSpinTime > 0.0f; }
	}
	
	public AudioClip audio_slotStop = null;
	
	SlotValue _slotValue;
	
	float _currentSpinTime = 0.0f;
	public float spinTime = 5.0f;
	
	/// <summary>
	/// Holds the same value as _slotValue and selects both the stop animation and the payout.
	/// </summary>
	SlotValue _target;
	
	float _winTimeOut = 0.0f;
	
	SlotState _slotState = SlotState.Stopped;
	
	float _tileFactor = 0.2f;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(_slotState)
		{
		case SlotState.Spinning:
			Spin();
			break;
		case SlotState.Stopped:
			break;
		}
		
		if(_winTimeOut > 0.0f)
		{
			// Counted in real seconds by dividing out timeScale.
			_winTimeOut -= Time.deltaTime / Time.timeScale;
			
			if(_winTimeOut <= 0.0f)
			{
				gameController.setGameState(GameController.GameState.MainScreen);
				
				// Shower sizes differ from the value names: Win100 showers 50 coins, Win200 100,
				// Win300 200 and Win500 350.
				switch(_target)
				{
					case SlotValue.Win100:
					{
						gameController.bonusDropper.Shower(50);
						FlurryController.LogEvent("Jackpot Slot - Win", "type", "Shower 50");
						break;
					}
					case SlotValue.Win200:
					{
						gameController.bonusDropper.Shower(100);
						FlurryController.LogEvent("Jackpot Slot - Win", "type", "Shower 100");
						break;
					}
					case SlotValue.Win300:
					{
						gameController.bonusDropper.Shower(200);
						FlurryController.LogEvent("Jackpot Slot - Win", "type", "Shower 200");
						break;
					}
					case SlotValue.Win500:
					{
						gameController.bonusDropper.Shower(350);
						FlurryController.LogEvent("Jackpot Slot - Win", "type", "Shower 350");
						break;
					}
					case SlotValue.WinJackPot:
					{
						FlurryController.LogEvent("Jackpot Slot - Win", "type", "Jackpot");
						
						gameController.bonusDropper.JackpotShower(PlayerData.accumulatedJackPot);
						
						gameController.getJackpotAndStartCountDown();
						// After the accumulated pot is paid, the pot restarts at 500.
						gameController.accumulatedJackPot = 500;
						
						StartCoroutine(showJackpotEffect());
						break;
					}
				}
			}
		}
	}
	
	IEnumerator showJackpotEffect()
	{
		yield return new WaitForSeconds(3f);
		
		EventPopUpController.ShowEventPopUp(new EventPopUpClass(EventPopUpType.Jackpot));
		
	}
	
	public void StartSpin(SlotValue targetValue)
	{
		_currentSpinTime = spinTime;
		_slotValue = targetValue;
		
		_slotState = SlotState.Spinning;
		
		_target = targetValue;
	}
	
	void Spin()
	{
		Vector2 uv = this.renderer.material.GetTextureOffset("_MainTex");
		
		uv.y += Time.deltaTime * 0.5f;
		
		if(uv.y <= -1.0f)
		{
			uv.y = 0.0f;
		}
		
		this.renderer.material.SetTextureOffset("_MainTex", uv);
		
		_currentSpinTime -= Time.deltaTime;
		
		if(_currentSpinTime <= 0.0f)
		{
			_slotState = SlotState.Stopped;
	
			SFXController.PlayOneShot(audio_slotStop);
	
			uv = this.renderer.material.GetTextureOffset("_MainTex");
			// Five values share the texture at 0.2 each; for example, WinJackPot (index 4) gives 1
			// - 5 * 0.2 = 0.
			uv.y = 1.0f - ((int)_slotValue+1)*_tileFactor;

			this.renderer.material.SetTextureOffset("_MainTex", uv);
			
			// Starts the delay after which Update pays the prize.
			_winTimeOut = 2.0f;
			
			if(_target == SlotValue.WinJackPot)
			{
				gameController.characterController.playSuperHappy();
			}
			else
			{
				gameController.characterController.PlayHappy();
			}
		}
	}
}

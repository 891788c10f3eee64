/*
 * Animates one reel of the slot machine by scrolling its material's texture offset while a
 * countdown of spinTime seconds runs, then snaps the offset to the tile of the value given to
 * StartSpin.
 */
using UnityEngine;

public class SlotWheel : MonoBehaviour 
{
	public enum SlotState
	{
		Spinning,
		Stopped
	}
	
	public enum SlotValue
	{
		JackPot1,
		JackPot2,
		JackPot3,
		JackPot4,
		JackPot5,
		JackPot6,
		JackPot7,
		JackPot8,
		JackPot9,
		InstantPowerUp,
		MysteryBox,
		Bundle50,
		Bundle100,
		Bundle150,
		Spare
	}
	
	public SlotValue slotValue
	{
		get	{ return _slotValue; }
	}
	
	public bool Spinning
	{
		get{ return _currentSpinTime > 0.0f; }
	}
	
	public AudioClip audio_slotStop = null;
	
	float _currentSpinTime = 0.0f;
	public float spinTime = 2.0f;
	
	SlotValue _slotValue = SlotValue.MysteryBox;
	SlotState _slotState = SlotState.Stopped;
	
	float _tileFactor = 0.06666f;
	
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
	}
	
	public void StartSpin(SlotValue targetValue)
	{
		_currentSpinTime = spinTime;
		// The target is stored at once, so slotValue reports the final symbol even while the reel
		// is still spinning.
		_slotValue = targetValue;
		
		_slotState = SlotState.Spinning;
	}
	
	void Spin()
	{
		Vector2 uv = this.renderer.material.GetTextureOffset("_MainTex");
		
		uv.y += Time.deltaTime * 0.35f;
		
		if(uv.y >= 1.0f)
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
			// Each of the 15 symbols takes about 1/15 of the texture height; for example, Bundle50
			// (index 11) gives 1 - 12 * 0.06666 = 0.2.
			uv.y = 1.0f - ((int)_slotValue+1)*_tileFactor;

			this.renderer.material.SetTextureOffset("_MainTex", uv);
		}
	}
}

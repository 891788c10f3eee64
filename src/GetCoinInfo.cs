/*
 * One coin pop-up slot. playAnimation shows the sprite and plays both tweens forward,
 * finishTransformAnimation reverses the colour tween, and finishColorAnimation hides and resets
 * the slot.
 */
using UnityEngine;

public class GetCoinInfo : MonoBehaviour {
	public GetCoinNotificationViewController getCoinNotificationViewController;
	public TweenTransform tt_root;
	public TweenColor tc_root;
	public UISprite uis_root;
	
	/// <summary>
	/// Stops the end of the forward colour tween from hiding the sprite; only the end of the
	/// reversed tween does.
	/// </summary>
	private bool _canFadeOut = false;

	public void playAnimation(){
		activeUI(true);
		tt_root.Play(true);
		tc_root.Play(true);
		_canFadeOut = false;
	}
	
	public void finishTransformAnimation(){			
		_canFadeOut = true;
		tc_root.Play(false);
	}
	
	public void finishColorAnimation(){
		if(!_canFadeOut){
			return;
		}
		activeUI(false);
		tt_root.Reset();
		tc_root.Reset();

	}

	public void activeUI(bool b){
		uis_root.enabled = b;
	}
}

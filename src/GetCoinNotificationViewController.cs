using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Plays coin pop-ups one after another from a pool of slots, spaced at least
/// eachNotificationDelayTime seconds apart and only while the game is on the main screen.
/// </summary>
public class GetCoinNotificationViewController : MonoBehaviour {
	public List<GetCoinInfo> getCoinList;
	public int showTimes = 0;

	private int _currentShowing = 0;
	private bool _canShowNotification = false;
	private DateTime lastNotificationTime;
	public float eachNotificationDelayTime = 0.5f;

	public void showGetCoinNotification(int numOfShow){
		showTimes += numOfShow;
		// Pending shows are capped at the pool size. For example, with 5 slots, requests of 3 and
		// then 4 leave 5 pending, not 7.
		if(showTimes > getCoinList.Count){
			showTimes = getCoinList.Count;
		}
	}

	void Update () {
		if(GameController.SharedInstance.gameState != GameController.GameState.MainScreen){
			return;
		}
		
		if(showTimes <= 0){
			return;
		}

		// This uses wall-clock time, not game time. The first show happens at once because the
		// default DateTime is far in the past.
		if((DateTime.Now - lastNotificationTime).TotalSeconds >= eachNotificationDelayTime){
			_canShowNotification = true;
		}
		if(_canShowNotification){
			_canShowNotification = false;
			lastNotificationTime = DateTime.Now;
			playNotificationAnimation(getCoinList[_currentShowing]);
			// Round-robin through the slots. When requests arrive faster than the animations end,
			// a slot can be restarted while it is still playing.
			_currentShowing = _currentShowing + 1 >= getCoinList.Count ? 0 : _currentShowing + 1;
			showTimes = showTimes - 1 < 0 ? 0 : showTimes - 1;
		}
	}
	
	public void deactiveNotification(){
		for(int i=0; i<getCoinList.Count; i++){
			getCoinList[i].activeUI(false);	
		}
	}
	
	private void playNotificationAnimation(GetCoinInfo gci){
		gci.playAnimation();
	}
}

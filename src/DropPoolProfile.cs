/*
 * Ties a pooled drop (a coin or bonus item) to the shared coin-killer trigger event. When the
 * trigger reports this drop's item collider, the drop raises CoinKilled, plays a bonus or coin
 * sound from the killer's profile, and hands itself back to the pool. Every live instance is
 * subscribed from Awake to OnDestroy, so each one hears every trigger event and filters by
 * collider.
 */
using UnityEngine;

public class DropPoolProfile : MonoBehaviour
{
	/// <summary>
	/// Raised before the sound and the pool return, with the killer's mode and this drop's
	/// controller.
	/// </summary>
	public static System.Action<KillerMode, CoinController> CoinKilled;
	
	public DropType dropType;
	
	public Rigidbody rigidBody;

	public GameObject go_item;

	public CoinController coinController;

	void Awake () {
		addListener();
	}

	void OnDestroy () {
		removeListener();
	}

	void addListener () {
		CoinKiller.OnCoinKillerTriggerEnter += onCoinKillerTriggerEnter;
	}

	void removeListener () {
		CoinKiller.OnCoinKillerTriggerEnter -= onCoinKillerTriggerEnter;
	}

	private void onCoinKillerTriggerEnter (Collider c, KillerProfile profile) {
		// Every instance receives each trigger event, so only the one whose item collider matches
		// acts.
		if (c == go_item.collider) {
			ReachCoinKiller(profile);
		}
	}

	public void activeDropType(bool b){
			// Both flags switch together: true lets the body fall under physics, and false freezes
			// it as kinematic.
			rigidBody.useGravity = b;
			rigidBody.isKinematic = !b;
	}

	public void resetDropType()
	{
		go_item.transform.localPosition = Vector3.zero;
		go_item.transform.eulerAngles = Vector3.zero;
	}

	public void ReachCoinKiller(KillerProfile killerProfile) {
		// A drop without a coinController does nothing here: no event, no sound and no return to
		// the pool.
		if(coinController != null){
			if (CoinKilled != null) {
				CoinKilled(killerProfile.killerMode, coinController);
			}
			
			// The listed types play the bonus sound; Coin_1, Coin_2, Coin_3, Coin_Giant and any
			// other type play the coin sound.
			if(coinController.coinType == CoinController.CoinType.Function_Extend
			   || coinController.coinType == CoinController.CoinType.Function_Giant 
			   || coinController.coinType == CoinController.CoinType.Function_Shower 
			   || coinController.coinType == CoinController.CoinType.Function_Speed
			   || coinController.coinType == CoinController.CoinType.Function_Wall
			   || coinController.coinType == CoinController.CoinType.MysteryBox
			   || coinController.coinType == CoinController.CoinType.Plush_Odie
			   || coinController.coinType == CoinController.CoinType.Plush_Arlene
			   || coinController.coinType == CoinController.CoinType.Plush_Orson
			   || coinController.coinType == CoinController.CoinType.Egg
			   || coinController.coinType == CoinController.CoinType.XP_15
			   || coinController.coinType == CoinController.CoinType.XP_30
			   || coinController.coinType == CoinController.CoinType.XP_50)
			{
				if(killerProfile.audio_BonusCollect != null){
					SFXController.PlayOneShot(killerProfile.audio_BonusCollect);
				}
			}else{
				if(killerProfile.audio_CoinCollect != null){
					SFXController.PlayOneShot(killerProfile.audio_CoinCollect);
				}
			}
			
			PoolManager.GetInstance().putBackCoinToPool(this);
			return;
		}

	}

}

public enum DropType
{
	HexagonCoin1,
	PolygonCoin1,
	Coin2,
	Coin3,
	CoinGiant,
	Extend,
	Giant,
	Shower,
	Speed,
	Wall,
	XP15,
	XP30,
	XP50,
	Box,
	Odie,
	Arlene,
	Orson,
	Egg
}

/*
 * Keeps the coins on the table across sessions. saveTableState runs on pause and on quit. It walks
 * the direct children of CoinsContainer, records each child's world pose with its CoinController's
 * type and local pose, and stores the list as XML under the PlayerPrefs key TABLE_STATE. On Start,
 * restoreTableState reads that XML back, clears the container, and takes a pooled drop for each
 * record. It reparents and poses each drop before switching its physics on. Both methods rebuild
 * the shared _coinsData list from scratch.
 */
using UnityEngine;
using System.Collections.Generic;


public class TableState : MonoBehaviour
{
	/// <summary>
	/// The parent pose is kept in world space and the coin pose in local space relative to that
	/// parent, matching how restore applies them.
	/// </summary>
	[System.Serializable]
	public class coinData
	{
		public Vector3 coinPosition;
		public Quaternion coinRotation;
		public Vector3 parentPosition;
		public Quaternion parentRotation;
		public CoinController.CoinType coinType;
		public int plushIndex;
	}


	public GameObject CoinsContainer;
	public BonusDropper bonusDropper;
	List<coinData> _coinsData;
	private float _initialStateTimeOut = 0.5f;


	void Start()
	{
		restoreTableState();
	}

	void OnApplicationPause(bool pause)
	{
		// Only the pause edge saves; resuming leaves the live table as it is.
		if (pause) {
			saveTableState();
		}
	}

	public void OnApplicationQuit()
	{
		saveTableState();
	}


	public void restoreTableState()
	{
		// With no saved state, the scene's starting coins stay in place.
		if (!PlayerPrefs.HasKey("TABLE_STATE")) {
			return;
		}

		// Existing children are destroyed only after the saved XML has been parsed, so a save that
		// cannot be parsed throws before the scene's starting coins are removed.
		_coinsData = (List<coinData>)Serializer.XMLToObject(PlayerPrefs.GetString("TABLE_STATE"), typeof(List<coinData>));

		foreach (Transform child in CoinsContainer.transform) {
			Object.Destroy(child.gameObject);
		}

		// getPoolObj gives null when a plush pool is empty (plush types never make a copy), and
		// that entry is silently skipped.
		foreach (coinData cd in _coinsData) {

			DropPoolProfile dropPoolProfile = null;
			// Coin_1 maps to HexagonCoin1, so PolygonCoin1 is never requested here. A type with no
			// case leaves dropPoolProfile null, and that record is skipped.
			switch (cd.coinType) {
				case CoinController.CoinType.Coin_1:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.HexagonCoin1);
					break;
				}
				case CoinController.CoinType.Coin_2:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Coin2);
					break;
				}
				case CoinController.CoinType.Coin_3:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Coin3);
					break;
				}
				case CoinController.CoinType.Coin_Giant:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.CoinGiant);
					break;
				}
				case CoinController.CoinType.Egg:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Egg);
					break;
				}
				case CoinController.CoinType.Function_Extend:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Extend);
					break;
				}
				case CoinController.CoinType.Function_Giant:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Giant);
					break;
				}
				case CoinController.CoinType.Function_Shower:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Shower);
					break;
				}
				case CoinController.CoinType.Function_Speed:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Speed);
					break;
				}
				case CoinController.CoinType.Function_Wall:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Wall);
					break;
				}
				case CoinController.CoinType.MysteryBox:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Box);
					break;
				}
				case CoinController.CoinType.XP_15:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.XP15);
					break;
				}
				case CoinController.CoinType.XP_30:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.XP30);
					break;
				}
				case CoinController.CoinType.XP_50:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.XP50);
					break;
				}
				case CoinController.CoinType.Plush_Odie:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Odie);
					break;
				}
				case CoinController.CoinType.Plush_Arlene:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Arlene);
					break;
				}
				case CoinController.CoinType.Plush_Orson:
				{
					dropPoolProfile = PoolManager.GetInstance().getPoolObj(DropType.Orson);
					break;
				}
			}

			if (dropPoolProfile != null) {
				CoinController coin = dropPoolProfile.coinController;

				// Parenting and the localPosition reset come before the world pose is applied, so
				// neither overwrites the saved pose.
				dropPoolProfile.gameObject.transform.parent = CoinsContainer.transform;
				dropPoolProfile.gameObject.transform.localPosition = Vector3.zero;

				// A pooled drop without a coinController stays at the container's origin but still
				// gets its physics switched on.
				if(coin != null)
				{
					dropPoolProfile.gameObject.transform.position = cd.parentPosition;
					dropPoolProfile.gameObject.transform.rotation = cd.parentRotation;
					coin.transform.localPosition = cd.coinPosition;
					coin.transform.localRotation = cd.coinRotation;
				}

				// Physics goes on last, after the pose is set, so the coin starts moving from its
				// saved place.
				dropPoolProfile.activeDropType(true);
			}
		}
	}

	/**
	 * save every coins to {TABLE_STATE}
	 */
	public void saveTableState()
	{
		// An empty container saves an empty list, which a later restore uses to clear the table.
		_coinsData = new List<coinData>();

		foreach (Transform child in CoinsContainer.transform) {
			// Searches the child and its descendants; a child with no CoinController is left out
			// of the save.
			CoinController coin = (CoinController)child.transform.GetComponentInChildren(typeof(CoinController));
			
			if (coin != null) {
				coinData cd = new coinData();
				cd.coinType = coin.coinType;
				cd.parentPosition = child.position;
				cd.parentRotation = child.rotation;
				cd.coinPosition = coin.transform.localPosition;
				cd.coinRotation = coin.transform.localRotation;
				_coinsData.Add(cd);
			}
		}

		PlayerPrefs.SetString("TABLE_STATE", Serializer.ObjectToXML(_coinsData));
		// Writing to disk at once matters because both callers run as the app is suspended or
		// closed.
		PlayerPrefs.Save();
	}

}

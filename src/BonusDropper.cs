/*
 * Queues coin and bonus drops and releases them over time from this object's position. Shower,
 * JackpotShower and Bonus only add to counters, and Update spends them: about one coin every tenth
 * of a second and one bonus per second. Each drop goes through Spawn, which takes an object from
 * the shared pool, places it with a random offset and plays a spawn effect and sound. A jackpot
 * shower also counts down a displayed remaining number, and two seconds after that number reaches
 * zero finishJackpot is called. When a shower's last coin drops, an analytics event records
 * whether usedWallAtBonus was set during it.
 */
using UnityEngine;

public class BonusDropper : MonoBehaviour
{
    public GameObject prefab_spawnEffect_Coin;
    public GameObject prefab_spawnEffect_Other;
    public AudioClip audio_dropBonus;
    public AudioClip audio_dropCoin;
    public GameObject coinContainer;

    /// <summary>
    /// Coins still queued for Update; both shower methods add to it rather than replace it.
    /// </summary>
    private int _coinsToDrop = 0;
    /// <summary>
    /// Countdown to the next coin. It starts at zero, so the first coin of the first shower drops
    /// on the first frame.
    /// </summary>
    private float _showerTimeOut = 0f;

    private int _bonusesToDrop = 0;
    private float _bonusTimeOut = 0f;
	
	/// <summary>
	/// Both shower methods reset it to false, and it is read when the shower's last coin drops;
	/// nothing in this class sets it to true. NonSerialized keeps it out of the inspector and out
	/// of saved scene data.
	/// </summary>
	[System.NonSerialized]
	public bool usedWallAtBonus;

    /// <summary>
    /// Coins left in the current jackpot count-down; unlike _coinsToDrop, JackpotShower overwrites
    /// it instead of adding to it.
    /// </summary>
    private int _jackpotRemaining = 0;
    private bool _isJackpot = false;

    public int numCoinsToDrop()
    {
        return _coinsToDrop;
    }
	public void Shower(int coinCount)
    {
        _coinsToDrop += coinCount;
		usedWallAtBonus = false;
    }

    /// <summary>
    /// Queues coins as Shower does and also starts the jackpot count-down. For example,
    /// JackpotShower(500) sets the remaining count to 500, and each coin spawned afterwards lowers
    /// it by one.
    /// </summary>
    public void JackpotShower(int coinCount)
    {
        _coinsToDrop += coinCount;
		usedWallAtBonus = false;
        _jackpotRemaining = coinCount;
        _isJackpot = true;
    }

    public void Bonus(int bonusCount)
    {
        // Bonuses queue separately from coins and drop on their own one-second timer in Update, so
        // both can fall at once.
        _bonusesToDrop += bonusCount;
    }
	
	// Use this for initialization
	void Start ()
    {
	
	}

    // Update is called once per frame
    void Update()
    {
        if (_coinsToDrop > 0)
        {
            // Scaling by 10 makes the one-unit timer last a tenth of a second. At 60 frames per
            // second each frame removes about 0.167, so a coin drops every sixth frame, and never
            // more than one per frame.
            _showerTimeOut -= Time.deltaTime * 10;
            if (_showerTimeOut <= 0f)
            {
                _showerTimeOut = 1f;
                Spawn(CoinController.CoinType.Coin_1);
                _coinsToDrop--;

                if (_isJackpot)
                {
                    _jackpotRemaining--;

                    // D6 pads to six digits, so 42 remaining shows as 000042.
                    GameController.SharedInstance.updateJackpotNum(_jackpotRemaining.ToString("D6"));

                    if(_jackpotRemaining <= 0)
                    {
                        _isJackpot = false;
                        // Invoke finds finishJackpot by its name string, so renaming that method
                        // breaks the call without a compile error.
                        Invoke("finishJackpot", 2.0f);
                    }
                }
				
				// Runs once per shower, on the frame its last coin spawns.
				if(_coinsToDrop <= 0)
				{
					if (usedWallAtBonus)
					{
						FlurryController.LogEvent ("Powerup - Used Wall During Shower", "YES/NO", "YES");
					}
					else
					{
						FlurryController.LogEvent ("Powerup - Used Wall During Shower", "YES/NO", "NO");
					}
				}
            }
        }

        if (_bonusesToDrop > 0)
        {
            // This timer is not scaled, so bonuses drop one per second.
            _bonusTimeOut -= Time.deltaTime;
            if (_bonusTimeOut <= 0f)
            {
                _bonusTimeOut = 1f;
                // The int overload of Random.Range excludes its upper bound, so this casts one of
                // the values 4 to 11 to CoinType; which drops those are depends on the enum's
                // order.
                Spawn((CoinController.CoinType)Random.Range(4, 12));
                _bonusesToDrop--;
            }
        }
    }

    /// <summary>
    /// poolObj is null when the pool has nothing to hand out (the plush pools never grow), so
    /// nothing spawns, though the analytics event at the top is still logged.
    /// </summary>
    public void Spawn(CoinController.CoinType coinType)
    {
        FlurryController.LogEvent("Coin Dozer - Bonus Spawed", "type", coinType.ToString());
		// Stays null for any type without a case below, and then nothing spawns.
		DropPoolProfile poolObj = null;

        switch (coinType)
        {
            case CoinController.CoinType.Coin_1:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.HexagonCoin1);
				break;
            case CoinController.CoinType.Coin_2:
				poolObj = PoolManager.GetInstance().getPoolObj(DropType.Coin2);
				break;
            case CoinController.CoinType.Coin_3:
				poolObj = PoolManager.GetInstance().getPoolObj(DropType.Coin3);
				break;
            case CoinController.CoinType.Coin_Giant:
				poolObj = PoolManager.GetInstance().getPoolObj(DropType.CoinGiant);
				break;
            case CoinController.CoinType.Function_Extend:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Extend);
                TutorialController.ShowTutorial("ExtendPusher");
                break;
            case CoinController.CoinType.Function_Giant:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Giant);
                TutorialController.ShowTutorial("GiantCoin");
                break;
            case CoinController.CoinType.Function_Shower:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Shower);
                TutorialController.ShowTutorial("CoinShower");
                break;
            case CoinController.CoinType.Function_Speed:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Speed);
                TutorialController.ShowTutorial("SpeedPusher");
                break;
            case CoinController.CoinType.Function_Wall:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Wall);
                TutorialController.ShowTutorial("WallsUP");
                break;
            case CoinController.CoinType.XP_15:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.XP15);
                TutorialController.ShowTutorial("Pizza");
				break;
            case CoinController.CoinType.XP_30:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.XP30);
                TutorialController.ShowTutorial("Pizza");
				break;
            case CoinController.CoinType.XP_50:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.XP50);
                TutorialController.ShowTutorial("Pizza");
				break;
            case CoinController.CoinType.MysteryBox:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Box);
                break;
            case CoinController.CoinType.Plush_Odie:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Odie);
                TutorialController.ShowTutorial("Doll");
				break;
            case CoinController.CoinType.Plush_Arlene:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Arlene);
                TutorialController.ShowTutorial("Doll");
                break;
            case CoinController.CoinType.Plush_Orson:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Orson);
                TutorialController.ShowTutorial("Doll");
				break;
            case CoinController.CoinType.Egg:
                poolObj = PoolManager.GetInstance().getPoolObj(DropType.Egg);
                TutorialController.ShowTutorial("Puzzle");
				break;
        }

        if (poolObj != null)
        {
            Vector3 randomOffset = new Vector3(Random.Range(-4.5f, 4.5f), 0, 0);
            // Plain coins spread only sideways across a nine-unit width. Every other type,
            // including Coin_Giant, lands closer to the centre and 3 to 8 units further along z.
            if (coinType != CoinController.CoinType.Coin_1 && coinType != CoinController.CoinType.Coin_2 && coinType != CoinController.CoinType.Coin_3)
            {
                randomOffset = new Vector3(Random.Range(-2.5f, 2.5f), 0, Random.Range(3.0f, 8.0f));
            }
			if(coinContainer != null)
			{
				// Setting the parent keeps the object's world position, so the position assigned
				// afterwards still places it in world space.
				poolObj.gameObject.transform.parent = coinContainer.transform;
				poolObj.gameObject.transform.position = this.gameObject.transform.position;
			}
			
			poolObj.gameObject.transform.position = this.gameObject.transform.position + randomOffset;
			poolObj.activeDropType(true);

			if (coinType == CoinController.CoinType.Coin_Giant)
			{
				// The giant coin's pooled object needs a CoinController on itself or on a child;
				// without one, cc is null and prepareBomb throws.
				CoinController cc = (CoinController)poolObj.gameObject.GetComponentInChildren(typeof(CoinController));
                cc.prepareBomb();
			}
            if (coinType != CoinController.CoinType.Coin_1 && coinType != CoinController.CoinType.Coin_2 && coinType != CoinController.CoinType.Coin_3)
            {
                // Effect and sound follow the same coin/non-coin split as the offset, and the
                // effect spawns at the drop point.
                Instantiate(prefab_spawnEffect_Other, transform.position + randomOffset, Quaternion.identity);
                SFXController.PlayOneShot(audio_dropBonus);
            }

            else
            {
                Instantiate(prefab_spawnEffect_Coin, transform.position + randomOffset, Quaternion.identity);
                SFXController.PlayOneShot(audio_dropCoin);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke two seconds after a jackpot count-down reaches zero.
    /// </summary>
    public void finishJackpot()
    {
        GameController.SharedInstance.finishJackpotAndUpdateCounter();
    }
}

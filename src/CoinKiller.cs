/*
 * Trigger zones that pass each collider entering them, together with this zone's KillerProfile, to
 * one static callback; anything done to the collider is up to whoever subscribes to
 * OnCoinKillerTriggerEnter.
 */
using UnityEngine;

public enum KillerMode
{
    CollectCoin,
    KillCoin,
    KillCoinL,
    KillCoinR,
    StartSlotMachineL,
    StartSlotMachineR
}

[System.Serializable]
public class KillerProfile
{
    public KillerMode killerMode;
    public AudioClip audio_BonusCollect;
    public AudioClip audio_CoinCollect;
    public GameObject prefab_collectEffect_Coin;
    public GameObject prefab_collectEffect_Powerup;
}

public class CoinKiller : MonoBehaviour
{
    /// <summary>
    /// Static, so every zone shares one handler; with no subscriber, entries are ignored.
    /// </summary>
    public static System.Action<Collider, KillerProfile> OnCoinKillerTriggerEnter;

    public KillerProfile killerProfile;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}


    private void OnTriggerEnter(Collider other)
    {
        if (OnCoinKillerTriggerEnter != null)
        {
            OnCoinKillerTriggerEnter.Invoke(other, killerProfile);           
        }        
    }
}

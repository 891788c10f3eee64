/*
 * Freezes coins and prizes on the board along X, eases tilted ones back toward a flat face, blasts
 * nearby coins once from an armed giant coin, and plays impact sounds. Start chooses the freeze
 * once, either at once or by a roll under freezeChance, and looks up the pusher. Update clears
 * every constraint once the object passes z 29, applies the delayed freeze and runs the tilt
 * correction. prepareBomb has to be called before a low collision will blast coins under the COINS
 * object. The two sound flags allow at most one pusher sound and one stage-or-coin sound per
 * object.
 */
using System;
using UnityEngine;

public class CoinController : MonoBehaviour
{
    /// <summary>
    /// Only Coin_Giant and Coin_1 to Coin_3 are tested in this class, and the blast moves only
    /// Coin_1 to Coin_3.
    /// </summary>
    public enum CoinType
    {
        Coin_1,
		Coin_2,
		Coin_3,
		Coin_Giant,
		Function_Extend,
		Function_Giant,
		Function_Shower,
		Function_Speed,
		Function_Wall,
		XP_15,
		XP_30,
		XP_50,
		MysteryBox,
		Plush_Odie,
		Plush_Orson,
		Plush_Arlene,
		Egg
    }

    /// <summary>
    /// None leaves constraints as they are; Instant and RandomChance act in Start, and AfterDelay
    /// acts in Update.
    /// </summary>
    public enum FreezeType
    {
        None,
        Instant,
        AfterDelay,
        RandomChance
    }

    public CoinController.CoinType   coinType;
    public CoinController.FreezeType  freezeType;
    /// <summary>
    /// Probability from 0 to 1, read only for RandomChance; 0.1 freezes about one object in ten.
    /// </summary>
    public float                      freezeChance      = 0.1f;
    /// <summary>
    /// Real seconds before an AfterDelay freeze; it counts down once and is never reset.
    /// </summary>
    private float _freezeDelay = 1.5f;
    public AudioClip                  audio_collideTable;
    public AudioClip                  audio_collideCoins;
    private bool _collideSoundPlayed_PUSHER;
    private bool _collideSoundPlayed_OTHER;
    /// <summary>
    /// Starts true, so no blast can happen until prepareBomb clears it.
    /// </summary>
    private bool _bombDisarmed = true;
    public bool autoTilt;
    public int plushIndex;

    private bool _onPusher;
    private PusherController _pusher;

    // Use this for initialization
    void Start()
    {

        if ( freezeType ==  FreezeType.Instant )
        {
            // This replaces all constraints with an X-position freeze, so the object can still
            // move in Y and Z and can rotate.
            this.rigidbody.constraints = RigidbodyConstraints.FreezePositionX;
        }


        // Range with floats includes both ends; with freezeChance 0.1, a roll of 0.07 freezes and
        // a roll of 0.3 does not.
        if (freezeType == FreezeType.RandomChance && UnityEngine.Random.Range(0.0f, 1.0f) < freezeChance)
        {
            this.rigidbody.constraints = RigidbodyConstraints.FreezePositionX;
        }

        // Find returns null when no object is named PUSHER, and the GetComponent call then throws,
        // so the scene must contain one.
        _pusher = (PusherController)GameObject.Find("PUSHER").GetComponent(typeof(PusherController));

       

    }

    // Update is called once per frame
    void Update()
    {

        // Past z 29 every constraint is cleared, undoing any freeze; the inequality check skips
        // the write once they are already clear.
        if (transform.position.z > 29.0f && this.rigidbody.constraints != RigidbodyConstraints.None)
        {
            this.rigidbody.constraints = RigidbodyConstraints.None;
        }


        if (freezeType == FreezeType.AfterDelay)
        {
            if (_freezeDelay > 0.0f)
            {
                // Dividing scaled frame time by timeScale gives real seconds: a 0.02 s frame at
                // timeScale 0.5 reports 0.01, which becomes 0.02 again.
                _freezeDelay -= UnityEngine.Time.deltaTime / Time.timeScale;
                if (_freezeDelay <= 0.0f) this.rigidbody.constraints = RigidbodyConstraints.FreezePositionX;
            }
        }


        if (autoTilt)
        {

            // Angles from 0 up to 2 and within 2 of 180 are left alone, so a coin resting face up or
            // face down stays; eulerAngles run 0..360, so a tilt just under 360 is corrected.
            if (!floatNear(transform.rotation.eulerAngles.x, 0, 2) && !floatNear(transform.rotation.eulerAngles.x, 180, 2))
            {
                // Heads for whichever flat face is nearer: x from 90 to 270 heads for 180, anything
                // else heads for 0.
                float targetX = (transform.rotation.eulerAngles.x >= 90.0f && transform.rotation.eulerAngles.x <= 270.0f) ? 180 : 0;
                // A Lerp with t set to deltaTime covers a fraction of the remaining angle each
                // frame, about 1/60 at 60 fps, so the turn slows near the target and stops inside
                // the 2-degree band.
                transform.rotation = UnityEngine.Quaternion.Lerp(transform.rotation, UnityEngine.Quaternion.Euler(new Vector3(targetX, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z)), UnityEngine.Time.deltaTime);
            }
            // This repeats the correction for Z, reading the rotation that the X step may just
            // have changed.
            if (!floatNear(transform.rotation.eulerAngles.z, 0, 2) && !floatNear(transform.rotation.eulerAngles.z, 180, 2))
            {
                float targetZ = (transform.rotation.eulerAngles.z >= 90.0f && transform.rotation.eulerAngles.z <= 270.0f) ? 180 : 0;
                transform.rotation = UnityEngine.Quaternion.Lerp(transform.rotation, UnityEngine.Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, targetZ)), UnityEngine.Time.deltaTime);
            }

        }
    }

    /// <summary>
    /// Arms the giant coin; the blast below fires once, on the first collision after this call at
    /// local y -8 or below.
    /// </summary>
    public void prepareBomb()
    {
        _bombDisarmed = false;
    }

    private void OnCollisionEnter(Collision c)
    {
        if (coinType == CoinController.CoinType.Coin_Giant && !_bombDisarmed)
        {
            if (transform.localPosition.y <= -8.0f)
            {
                // Disarming before the loop means further collisions during the same fall do not
                // blast again.
                _bombDisarmed = true;

                // Only grandchildren of COINS are visited: coins placed directly under COINS or
                // deeper are skipped. Find returns null if COINS is missing.
                var coins = GameObject.Find("COINS");
                foreach (Transform child in coins.transform)
                {
                    foreach (Transform grandchild in child.transform)
                    {
                        if (grandchild.rigidbody != null)
                        {
                            var cC = (CoinController)grandchild.GetComponent(typeof(CoinController));

                            if (cC != null)
                            {
                                if (cC.coinType == CoinController.CoinType.Coin_1 ||
									cC.coinType == CoinController.CoinType.Coin_2 ||
									cC.coinType == CoinController.CoinType.Coin_3)
                                {
                                    
                                    // Force 250 from this coin's position with radius 25, so
                                    // objects farther than 25 units get nothing; the upward
                                    // modifier 25 adds lift to the push.
                                    grandchild.rigidbody.AddExplosionForce(250.0f,
                                                                         rigidbody.transform.position,
                                                                         25.0f,
                                                                         25.0f);
                                }
                            }
                        }
                    }
                }
            }
        }

        // A prefix match, so any collider whose name begins with PUSHER counts.
        if (!_collideSoundPlayed_PUSHER && c.gameObject.name.StartsWith("PUSHER"))
        {
            _collideSoundPlayed_PUSHER = true;
            SFXController.PlayOneShot(audio_collideTable);
        }

        if (!_collideSoundPlayed_OTHER && c.gameObject.name.StartsWith("bg_stage"))
        {
            // Hitting the stage also sets the pusher flag, so a later pusher hit stays silent.
            _collideSoundPlayed_PUSHER = true;
            _collideSoundPlayed_OTHER = true;
            SFXController.PlayOneShot(audio_collideTable);
        }

        // Coin-on-coin hits use their own clip but share the OTHER flag with the stage, so only
        // the first of those two sounds plays.
        if (!_collideSoundPlayed_OTHER && c.gameObject.name.StartsWith("item_coin"))
        {
            _collideSoundPlayed_PUSHER = true;
            _collideSoundPlayed_OTHER = true;
            SFXController.PlayOneShot(audio_collideCoins);
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        // This is an exact name match, unlike the prefix match used in OnCollisionEnter.
        if (other.gameObject.name == "PUSHER")
        {
            _onPusher = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "PUSHER") _onPusher = false;

    }

    private bool floatNear(float val, float desired, float threshold)
    {
        // Both bounds are excluded and angles do not wrap: floatNear(2, 0, 2) is false, and 359
        // does not count as near 0.
        if ((val <= (desired - threshold)) || (val >= (desired + threshold))) return false;
        return true;
    }
}

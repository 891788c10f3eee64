/*
 * Lets the player drop coins by pressing on the dropper object, spending from a small pool of
 * charges that refills over real time. Each Update fades the charge lights and counts down the
 * drop cooldown. Then, only on the main screen with no quit, tutorial, rating or promotion dialog
 * open, it raycasts the press onto the dropper. A hit drops a pooled coin when the charges, the
 * cooldown, the repeat interval and the player's coin total all allow it; a miss runs the refill.
 * Each drop spends one of gameController.coinsAvailable and one charge, spawns an effect, raises
 * CoinDropped and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CoinDropper : MonoBehaviour
{
    public List<UISprite>                   coinLights;
    /// <summary>
    /// Added to the dropper's own z to place dropped coins; the z of the hit point is discarded.
    /// </summary>
    public float                            zOffset                 = -9.0f;
    /// <summary>
    /// Real seconds that must pass between two drops.
    /// </summary>
    public float                            coinDropTimeOut         = 0.25f;
    /// <summary>
    /// Refill rate: each charge takes 1/regenCoinspeed real seconds, so 1.0 means one charge per
    /// second.
    /// </summary>
    public float                            regenCoinspeed          = 1.0f;
    public int                              maxCoinsToDrop          = 5;
    /// <summary>
    /// Minimum real seconds between accepted presses.
    /// </summary>
    public float                            touchDetectInterval     = 0.2f;
    /// <summary>
    /// Half-width of the random sideways jitter applied to each drop.
    /// </summary>
    public float                            xOffset                 = 0.2f;
    public GameController                   gameController;

    /// <summary>
    /// Time.time after which the next press is accepted; it is reset to 0 whenever no touches are
    /// down, so a fresh tap is accepted at once.
    /// </summary>
    private float                           _nextTouchDetectTime;
    public GameObject                       prefab_spawnEffect_Coin;
    public AudioClip                        audio_dropCoin;
    public AudioClip                        audio_noCoin;
    public GameObject                       coinContainer;

    private int _availableCoinsToDrop;
    private float _coinDropTimeOut;
    /// <summary>
    /// Refill progress, counting down from 1 to 0; it starts at 1, so the first charge needs a full
    /// cycle.
    /// </summary>
    private float _coinDropRegen = 1.0f;

    public delegate void CoinDropperEvent();
    /// <summary>
    /// Raised after each successful drop; it is static, so subscribers hear drops from every
    /// dropper.
    /// </summary>
    public static event CoinDropperEvent CoinDropped;

    // Use this for initialization
    void Start()
    {
        _availableCoinsToDrop = maxCoinsToDrop;
    }

    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < coinLights.Count; i++)
        {
            // Light i stays lit while at least i+1 charges remain: with 3 charges, lights 0 to 2
            // fade to white and the rest fade to black.
            if (_availableCoinsToDrop >= i + 1)
            {
                // The blend factor is 10 times the real frame time, so a 0.016 s frame moves each
                // light 16% of the way to its target colour.
                coinLights[i].color = Color.Lerp(coinLights[i].color, Color.white, (UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale) * 10.0f);
            }
            else
            {
                coinLights[i].color = Color.Lerp(coinLights[i].color, Color.black, (UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale) * 10.0f);
            }
        }

        // The cooldown runs in real seconds and keeps running even while the gates below block
        // input.
        if (_coinDropTimeOut > 0.0f) _coinDropTimeOut -= (UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);

        // These gates stop both dropping and refilling; the lights and the cooldown above are
        // unaffected.
        if (gameController.gameState != GameController.GameState.MainScreen) return;
        if (QuitGameDialogController.IsInQuitDialog()) return;
        if (TutorialController.IsInTutorial(true)) return;
        if (RatingViewController.IsRatingPopUp()) return;
        if (PromotionViewController.IsPromotionPopUp()) return;

        if (UnityEngine.Input.touchCount == 0) _nextTouchDetectTime = 0.0f;
        Vector3 touchPos = new Vector3(0, 0, 0);
        if (touchDetected(ref touchPos))
        {
            // With no charges left, a held touch still refills them; otherwise refill only runs
            // on frames when the dropper itself is not pressed.
            if (_availableCoinsToDrop == 0) handleCoinRegen();

            if (UnityEngine.Time.time > _nextTouchDetectTime)
            {
                // Time.time is scaled, so adding interval times timeScale waits
                // touchDetectInterval real seconds: 0.2 at timeScale 0.5 adds 0.1.
                _nextTouchDetectTime = UnityEngine.Time.time + touchDetectInterval * UnityEngine.Time.timeScale;
                if (_coinDropTimeOut <= 0.0f)
                {
                    if (_availableCoinsToDrop > 0)
                    {

                        if (gameController.coinsAvailable > 0)
                        {
                            gameController.coinsAvailable--;

                            // When the last coin is spent, an analytics event is logged; the saved
                            // flag and the "Once" event are set only the first time.
                            if( gameController.coinsAvailable == 0 )
                            {
                                FlurryController.LogEvent("Player Behaviour - Finished All Coins");
                                if( !gameController.finishedAllCoinsOnce )
                                {
                                    PlayerData.finishedAllCoinsOnce = true;
                                    gameController.finishedAllCoinsOnce = true;
                                    FlurryController.LogEvent("Player Behaviour - Finished All Coins Once");
                                }
                            }

                            // The cooldown and the charge are taken before the coin is placed, so
                            // this frame cannot drop a second coin.
                            _coinDropTimeOut = coinDropTimeOut;
                            _availableCoinsToDrop--;

                            // x is jittered by up to xOffset either way, y is kept from the hit,
                            // and z comes from the dropper: a press at x 1.0 lands between 0.8 and
                            // 1.2 with the defaults.
                            touchPos = new UnityEngine.Vector3(touchPos.x + UnityEngine.Random.Range(-xOffset, xOffset), touchPos.y, this.transform.position.z + zOffset);

                            // The coin comes from a pool rather than being instantiated; only the
                            // spawn effect is a new object.
                            DropPoolProfile dropPoolProf = PoolManager.GetInstance().getPoolObj(DropType.HexagonCoin1);

                            UnityEngine.Object.Instantiate(prefab_spawnEffect_Coin,
                                                        touchPos,
                                                        Quaternion.identity);

                            if (coinContainer != null)
                            {
                                // The coin is reparented only when a container is set; otherwise
                                // it keeps whatever parent the pool gave it.
                                dropPoolProf.gameObject.transform.parent = coinContainer.transform;
                            }

                            dropPoolProf.gameObject.transform.position = touchPos;
                            dropPoolProf.activeDropType (true);

                            if (CoinDropped != null) CoinDropped();

                            SFXController.PlayOneShot(audio_dropCoin);
                        }
                        else
                        {
                            // With no coins left, no charge or cooldown is spent; the no-coin
                            // sound plays and the coin promotion is shown.
                            SFXController.PlayOneShot(audio_noCoin);
                            gameController.showCoinPromotion();
                        }
                    }
                }
            }
        }
        else
        {
            // Refilling runs on every frame where the dropper is not pressed.
            handleCoinRegen();
        }

    }

    private void handleCoinRegen()
    {
        // The timer only runs while the pool is below full; with 5 charges and speed 1, an empty
        // pool refills in about 5 real seconds.
        if (_coinDropRegen > 0.0f && _availableCoinsToDrop < maxCoinsToDrop)
        {
            _coinDropRegen -= (UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale) * regenCoinspeed;
        }

        if (_coinDropRegen <= 0.0f && _availableCoinsToDrop < maxCoinsToDrop)
        {
            _availableCoinsToDrop++;
            _coinDropRegen = 1.0f;
        }
    }


    /// <summary>
    /// Returns true and sets touchPos when a ray from the pointer hits, on layer 10, a rigidbody
    /// whose object name equals this object's name. In the editor and the Windows player the left
    /// button must also be held; on touch platforms a hit alone counts.
    /// </summary>
    private bool touchDetected(ref Vector3 touchPos)
    {
        RaycastHit touchCast;
        touchCast = new RaycastHit();

        // Fallback ray from the camera along world +z, used on other platforms and on mobile when
        // no touch is down.
        Ray touchRay = new Ray(Camera.main.transform.position, Vector3.forward);

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            float mouseX = UnityEngine.Input.mousePosition.x;
            float mouseY = UnityEngine.Input.mousePosition.y;

            touchRay = UnityEngine.Camera.main.ScreenPointToRay(new Vector3(mouseX, mouseY, 0));
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {                 
            if (UnityEngine.Input.touchCount > 0)
            {
                var touch = new Vector3(UnityEngine.Input.GetTouch(0).position.x, UnityEngine.Input.GetTouch(0).position.y, 0);
                touchRay = UnityEngine.Camera.main.ScreenPointToRay(touch);
            }
        }


            // Only layer 10 is tested, so colliders on other layers neither block the ray nor get
            // hit.
            int layerMask = 1 << 10;

            if (Physics.Raycast(touchRay, out touchCast, Mathf.Infinity, layerMask))
            {

                if (touchCast.rigidbody != null)
                {
                    // The match is by name, so any rigidbody object that shares this object's name
                    // counts as the dropper.
                    if (touchCast.rigidbody.gameObject.name == this.transform.gameObject.name)
                    {
                        touchPos = touchCast.point;

                        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                        {
                            if (UnityEngine.Input.GetMouseButton(0))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }


                        }
                        else
                        {
                            return true;
                        }                        
                    }
                }
            }

            

        return false;
    }

}

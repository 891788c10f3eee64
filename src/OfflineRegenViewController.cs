/*
 * Shows one pop-up with the number of coins regenerated offline, plus the regeneration rates and
 * the coin cap read from GameController. Opening activates root and plays the scale and color
 * tweens forward; OK or CloseOfflineRegenPopUp plays them in reverse. finishAnimateClosePopUp
 * hides root and raises OnOfflineRegenDialogClose. NoticePopUpController listens to that event to
 * show notices it held back while this pop-up was open.
 */
using UnityEngine;

public class OfflineRegenViewController : MonoBehaviour {
    public static System.Action OnOfflineRegenDialogClose;
    #region child element
    public GameObject root;
    public TweenScale ts_PopUp;
    public TweenColor tc_PopUp;
    public UILabel uiL_RegenNum;
    public UILabel uiLabel_playingGen;
    public UILabel uiLabel_offlineGen;
    public UILabel uiLabel_regenLimit;
    #endregion
    static OfflineRegenViewController _Instance;
    bool _isOpeningPopUp = false;
    /// <summary>
    /// finishAnimateClosePopUp toggles this flag. Starting from false, the first call only sets it
    /// and returns, and the second clears it and closes. So only every second call hides the
    /// pop-up.
    /// </summary>
    bool _isInPopUp = false;
    void Awake()
    {
        if (FindObjectsOfType(typeof(OfflineRegenViewController)).Length > 1)
        {
            Debug.LogWarning("More than 1 OfflineRegenViewController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
    }

    public static void ShowOfflineRegenPopUp(int numOfRegen)
    {
        _Instance.showOfflineRegenPopUp(numOfRegen);
    }
    void showOfflineRegenPopUp(int numOfRegen)
    {
        createOfflineRegenPopUp(numOfRegen);
    }

    void createOfflineRegenPopUp(int numOfRegen)
    {
        updatePopUpInfo(numOfRegen);

        enablePopUp(true);
        animatePopUp(true);
        animatePopUpBG(true);
    }
    void enablePopUp(bool b)
    {
        root.SetActive(b);
        // IsOfflineRegenPopUp returns this flag; NoticePopUpBtn and NoticePopUpController check it
        // to stay inactive.
        _isOpeningPopUp = b;
    }
    void animatePopUp(bool b)
    {
        ts_PopUp.Play(b);
    }
    void animatePopUpBG(bool b)
    {
        tc_PopUp.Play(b);
    }
    void updatePopUpInfo(int numOfRegen)
    {
        Localization l = Localization.instance;

        uiL_RegenNum.text = numOfRegen.ToString();
        // The stored offline interval is in seconds. It is divided by 60 for minutes, or by 120
        // once the reduce-regen item is owned: 1800 shows 30, or 15 with the item. A float result
        // can show decimals, such as 90/120 giving 0.75.
        uiLabel_offlineGen.text = l.Get("While Offline") + ": " + (GameController.SharedInstance.haveBoughtReduceCoinRegenTime() ? (GameController.SharedInstance.coinsRegenerationSeconds_offline / 120f).ToString() : (GameController.SharedInstance.coinsRegenerationSeconds_offline / 60f).ToString()) + " " + l.Get("Minutes");
        // The playing interval is halved with the item, so 30 shows as 15 seconds.
        uiLabel_playingGen.text = l.Get("While Playing") + ": " + (GameController.SharedInstance.haveBoughtReduceCoinRegenTime() ? (GameController.SharedInstance.coinRegenerationSeconds / 2f).ToString() : GameController.SharedInstance.coinRegenerationSeconds.ToString()) + " " + l.Get("Seconds");
        uiLabel_regenLimit.text = l.Get("Regen Limit") +  ": " + GameController.SharedInstance.coinsMax.ToString() + " " + l.Get("Coins");
    }
    public void clicked(OfflineRegenBtnType orbt)
    {
        switch (orbt)
        {
            case OfflineRegenBtnType.OK:
                closePopUp();
                break;
        }
    }
    /// <summary>
    /// This only starts the reverse tweens; root stays active until finishAnimateClosePopUp runs.
    /// </summary>
    public static void CloseOfflineRegenPopUp()
    {
        _Instance.closePopUp();
    }
    void closePopUp()
    {
        animatePopUp(false);
        animatePopUpBG(false);
    }
    public void finishAnimateClosePopUp()
    {
        if (!_isInPopUp)
        {
            _isInPopUp = true;
            return;
        }
        _isInPopUp = false;
        enablePopUp(false);
        if (OnOfflineRegenDialogClose != null)
        {
            OnOfflineRegenDialogClose();
        }
    }
    public static bool IsOfflineRegenPopUp()
    {
        return _Instance._isOpeningPopUp;
    }
}

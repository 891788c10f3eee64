/*
 * Shows a singleton review pop-up and reports which button was pressed. ShowAskForReview activates
 * root and plays both tweens forward. clicked plays them back and raises OnClickedRating. The
 * tween-end callback deactivates root only after a close.
 */
using UnityEngine;

public class RatingViewController : MonoBehaviour {
    public static System.Action<RatingBtnType> OnClickedRating;
    #region child element
    public GameObject root;
    public TweenScale ts_PopUp;
    public TweenColor tc_PopUp;
    #endregion
    static RatingViewController _Instance;
    bool _isOpeningPopUp = false;
    /// <summary>
    /// Set from the answer until the reverse tween ends, so a second click in that time is ignored.
    /// </summary>
    bool _isClosingPopUp = false;

    void Awake() {
        if (FindObjectsOfType(typeof(RatingViewController)).Length > 1) {
            Debug.LogWarning("More than 1 RatingViewController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
    }

    public static void ShowAskForReview() {
        _Instance.showAskForReview();
    }
    void showAskForReview() {
        // Reopening during a close cancels the pending deactivation, and the pop-up stays up.
        _isClosingPopUp = false;
        enablePopUp(true);
        animatePopUp(true);
        animatePopUpBG(true);
    }
    void enablePopUp(bool b) {
        root.SetActive(b);
        // Also what IsRatingPopUp reports, so the pop-up counts as showing until its closing tween
        // has finished.
        _isOpeningPopUp = b;
    }
    void animatePopUp(bool b) {
        ts_PopUp.Play(b);
    }
    void animatePopUpBG(bool b) {
        tc_PopUp.Play(b);
    }

    public void clicked(RatingBtnType rbt) {
        // One answer per pop-up.
        if (_isClosingPopUp)
            return;
        closePopUp();
        if (OnClickedRating != null) {
            OnClickedRating(rbt);
        }
    }
    void closePopUp() {
        _isClosingPopUp = true;
        animatePopUp(false);
        animatePopUpBG(false);
    }
    // Tween end callback; it also comes after opening, which changes nothing.
    public void finishAnimateClosePopUp() {
        if (!_isClosingPopUp)
            return;
        _isClosingPopUp = false;
        enablePopUp(false);
    }
    public static bool IsRatingPopUp() {
        return _Instance._isOpeningPopUp;
    }
}

/*
 * Runs a single promotion pop-up that sets up a shop button and shows it with scale and colour
 * tweens. Awake destroys any second copy and keeps the one left in _Instance, and the static
 * methods forward to it, so one must be in the scene before they are called. Opening activates
 * root and plays the tweens forward. Closing plays them back, and root is deactivated only when
 * the tween end calls finishAnimateClosePopUp. A purchase that starts while the pop-up is shown
 * closes it.
 */
using UnityEngine;

public class PromotionViewController : MonoBehaviour {
    #region child element
    public GameObject root;
    public TweenScale ts_PopUp;
    public TweenColor tc_PopUp;
    public ShopButtonController shopButton;
    #endregion
    static PromotionViewController _Instance;
    /// <summary>
    /// True from activation until the close animation ends, so IsPromotionPopUp stays true while
    /// the pop-up is closing.
    /// </summary>
    bool _isOpeningPopUp = false;
    /// <summary>
    /// Set only between a close request and the end of its tween, so only that tween end hides
    /// root.
    /// </summary>
    bool _isClosingPopUp = false;

    void Awake() {
        if (FindObjectsOfType(typeof(PromotionViewController)).Length > 1) {
            Debug.LogWarning("More than 1 PromotionViewController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
        addListener();
    }
    void addListener() {
        PurchaseController.OnPurchaseLoading += onPurchaseLoading;
    }
    void removeListener() {
        PurchaseController.OnPurchaseLoading -= onPurchaseLoading;
    }
    void OnDestroy() {
        removeListener();
    }

    // The offer is taken: the pop-up makes way for the purchase.
    void onPurchaseLoading() {
        if (_isOpeningPopUp)
            closePromotionPage();
    }

    public static void ShowPromotionPopUp(ShopButtonController.enShopButtonFunction function) {
        _Instance.showPromotionPopUp(function);
    }
    void showPromotionPopUp(ShopButtonController.enShopButtonFunction function) {
        shopButton.buttonFunction = function;
        shopButton.refreshUI();

        // Opening again during a close cancels the pending hide, so the tween end no longer turns
        // root off.
        _isClosingPopUp = false;
        enablePopUp(true);
        animatePopUp(true);
    }
    void enablePopUp(bool b) {
        root.SetActive(b);
        _isOpeningPopUp = b;
    }
    void animatePopUp(bool b) {
        ts_PopUp.Play(b);
        tc_PopUp.Play(b);
    }

    public static void ClosePromotionPage() {
        _Instance.closePromotionPage();
    }
    void closePromotionPage() {
        _isClosingPopUp = true;
        animatePopUp(false);
    }
    // Tween end callback; it also comes after opening, which changes nothing.
    public void finishAnimateClosePopUp() {
        if (!_isClosingPopUp)
            return;
        _isClosingPopUp = false;
        enablePopUp(false);
    }
    public static bool IsPromotionPopUp() {
        return _Instance._isOpeningPopUp;
    }
}

/*
 * Passes a click on the offline regeneration pop-up's button to its controller; the click is
 * ignored while the rating pop-up is showing.
 */
using UnityEngine;

public class OfflineRegenBtn : MonoBehaviour
{
    public OfflineRegenViewController offlineRegenViewController;
    public OfflineRegenBtnType offlineRegenBtnType;
    /// <summary>
    /// Set true on each enable and not cleared in this class.
    /// </summary>
    bool _canClick = false;
    void OnEnable()
    {
        _canClick = true;
    }
    void OnClick()
    {
        if (RatingViewController.IsRatingPopUp())
            return;

        if (!_canClick)
            return;
        offlineRegenViewController.clicked(offlineRegenBtnType);
    }
}

public enum OfflineRegenBtnType
{
    OK
}

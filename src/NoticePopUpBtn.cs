/*
 * Passes a click on a notice pop-up button to its NoticePopUpController; the click is ignored
 * while the rating or offline regeneration pop-up is up.
 */
using UnityEngine;

public class NoticePopUpBtn : MonoBehaviour
{
    public NoticePopUpController noticePopUpController;
    public NoticePopUpButtonType noticePopUpButtonType;
    /// <summary>
    /// Set true on every enable and not cleared in this class.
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

        if (OfflineRegenViewController.IsOfflineRegenPopUp())
            return;

        if (!_canClick)
            return;
        noticePopUpController.clicked(noticePopUpButtonType);
    }
}

public enum NoticePopUpButtonType
{
    OK
}

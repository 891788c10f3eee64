/*
 * On a click, sets Localization's current language to this button's language field and then raises
 * the static OnSwitchLanguage event. Clicks are ignored while the rating pop-up is showing.
 */
using UnityEngine;

public class LocalizationBtn : MonoBehaviour
{
    public static System.Action OnSwitchLanguage;
    public string language;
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
        // Setting the language sends OnLocalize, so localized labels follow.
        Localization.instance.currentLanguage = language;
        if (OnSwitchLanguage != null)
        {
            OnSwitchLanguage();
        }
    }
}

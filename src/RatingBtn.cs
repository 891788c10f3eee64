/*
 * Passes a click message on to the rating view controller, once the button has been enabled at
 * least once.
 */
using UnityEngine;

public enum RatingBtnType
{
    YesBtn,
    NoBtn
}

public class RatingBtn : MonoBehaviour
{
    public RatingViewController ratingViewController;
    public RatingBtnType ratingBtnType;
    bool _canClick = false;
    void OnEnable()
    {
        _canClick = true;
    }
    void OnClick()
    {
        if (!_canClick)
            return;
        ratingViewController.clicked(ratingBtnType);
    }
}

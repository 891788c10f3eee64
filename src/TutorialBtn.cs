/*
 * Forwards a click to the tutorial controller. It is ignored while the rating popup is open, while
 * no dialog is showing, or while _canClick is false.
 */
using UnityEngine;

public class TutorialBtn : MonoBehaviour {
	public TutorialController tutorialController;
	public TutorialBtnType tutorialBtnType;
	bool _canClick;
	public string tutorialName = null;

	void OnEnable () {
		// Clicking is re-armed each time the button is enabled.
		_canClick = true;
	}

	void OnClick () {
		if (RatingViewController.IsRatingPopUp()) {
			return;
		}

		if (!tutorialController.isShowingTutorial()) {
			return;
		}

		if (!_canClick) {
			return;
		}

		tutorialController.clickedBtn(tutorialBtnType, tutorialName);
	}
}

public enum TutorialBtnType {
	Close
}

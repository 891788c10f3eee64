/*
 * Runs one-time tutorials as sequences of dialog steps. ShowTutorial queues a tutorial whose
 * PlayerPrefs flag is unset and starts it if none is running. Each step activates its root and
 * plays its scale tween, and the tween's finish calls finishTransition. The first finish marks the
 * dialog as showing and may schedule an auto-close. closeTutorial plays the tween backwards, and
 * that second finish hides the step, then advances, or on the last step sets the flag and starts
 * the next queued tutorial or raises OnFinishTutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class TutorialSet {
	public string tutorialName;
	public string saveName;
	public List<TutorialInfo> tutorialInfo;
}

[System.Serializable]
public class TutorialInfo {
	public string desc;
	public string title;
	public string spriteName;
	public GameObject root;
	public TweenScale ts_root;
	public bool autoClose;
}

public class TutorialController : MonoBehaviour {
	/// <summary>
	/// Static and keyed by tutorialName; the first set registered under a name wins, and later
	/// duplicates are ignored.
	/// </summary>
	public static Dictionary<string, TutorialSet> TutorialMaps = new Dictionary<string, TutorialSet>();
	public static List<string> showList = new List<string>();
	public List<TutorialSet> tutorialSet;
	public TutorialBtn tutorialBtn;
	public string currentTutorialName;

	#region field
	private static TutorialController _Instance;
	private int _currentStep;
	private int _currentTutorialTotalStep;
	private bool _inTutorial;
	private bool _isShowingTutorial; // in show dialog time
	private bool _isAutoClose;
	public float showSecPerDialog = 4f;
	public static System.Action<string> OnFinishTutorial;
	#endregion

	#region component
	public UISprite uis_TutorialIcon;
	public UILabel uiLabel_Title;
	public UILabel uiLabel_Desc;
	#endregion


	void Awake(){
		// The count includes this object, so any controller waking while another exists destroys
		// itself.
		if (Object.FindObjectsOfType(typeof(TutorialController)).Length > 1) {
			Debug.LogWarning("More than 1 TutorialController");
			DestroyImmediate(this.gameObject);
			return;
		}

		_Instance = this;

		init();
	}

	private void init () {
		for (int i = 0; i < tutorialSet.Count; i++) {
			if (!TutorialMaps.ContainsKey(tutorialSet[i].tutorialName)) {
				TutorialMaps.Add(tutorialSet[i].tutorialName, tutorialSet[i]);
			}
		}
	}

	public static void ShowTutorial (string tutorialName) {
		// While a tutorial is queued or running, further requests are dropped rather than queued.
		if (showList.Count > 0) {
			return;
		}

		// A nonzero saved flag means the tutorial was completed before; the dictionary indexer
		// throws for an unregistered name.
		if (PlayerPrefs.GetInt(TutorialMaps[tutorialName].saveName, 0) == 0) {
			if (!showList.Contains(tutorialName)) {
				showList.Add(tutorialName);
			}

			if (!_Instance._inTutorial) {
				_Instance.showTutorial(showList[0]);
			}
		}
	}

	private void showTutorial (string tutorialName) {
		_currentStep = 0;
		_currentTutorialTotalStep = TutorialMaps[tutorialName].tutorialInfo.Count;
		currentTutorialName = tutorialName;
		_inTutorial = true;
		openTutorial();
	}

	private void openTutorial () {
		TutorialInfo info = TutorialMaps[currentTutorialName].tutorialInfo[_currentStep];
		Localization loc = Localization.instance;

		info.root.SetActive(true);
		info.ts_root.Play(true);
		// Set on every step so that both the opening play and the reverse play report back to
		// finishTransition.
		info.ts_root.eventReceiver = this.gameObject;
		info.ts_root.callWhenFinished = "finishTransition";
		// Stays false until the opening transition ends, which keeps TutorialBtn from closing a
		// half-open dialog.
		_isShowingTutorial = false;
		_isAutoClose = info.autoClose;
		
		if (info.spriteName == string.Empty) {
			uis_TutorialIcon.enabled = false;
		} else {
			uis_TutorialIcon.enabled = true;
			uis_TutorialIcon.spriteName = info.spriteName;
			uis_TutorialIcon.MakePixelPerfect();
		}

		// An empty desc or title leaves the label's previous text in place.
		if (info.desc != string.Empty) {
			uiLabel_Desc.text = loc.Get(info.desc);
		}
		if (info.title != string.Empty) {
			uiLabel_Title.text = loc.Get(info.title);
		}
		
		// Auto-close steps get no close button; they close through the timed Invoke instead.
		if (!info.autoClose) {
			enableClickBoard(true);
		}

		updateClickBoardInfo(currentTutorialName);
	}

	public void closeTutorial (string tutorialName) {
		// The argument is not used here; this always reverses the current step's tween.
		TutorialMaps[currentTutorialName].tutorialInfo[_currentStep].ts_root.Play(false);
	}
	
	private void enableClickBoard (bool b) {
		tutorialBtn.gameObject.SetActive(b);
	}

	private void updateClickBoardInfo (string tutorialName) {
		tutorialBtn.tutorialName = tutorialName;
	}

	public void clickedBtn (TutorialBtnType tbt, string tutorialName) {
		if (NoticePopUpController.IsNoticePopUp()) {
			return;
		}

		switch (tbt) {
		case TutorialBtnType.Close:
			closeTutorial(tutorialName);
			break;
		}
	}

	public void finishTransition () {
		// True only after the opening transition, so this branch handles the end of the closing
		// one.
		if (_isShowingTutorial) {
			TutorialMaps[currentTutorialName].tutorialInfo[_currentStep].root.SetActive(false);

			enableClickBoard(false);

			// For example, with 3 steps the close of step index 2 completes the tutorial.
			if (_currentStep >= _currentTutorialTotalStep - 1) {
				PlayerPrefs.SetInt(TutorialMaps[currentTutorialName].saveName, 1);
				_inTutorial = false;

				// The running tutorial sits at index 0 of the queue.
				showList.RemoveAt(0);
				checkNextTutor();
			} else {
				_currentStep++;
				openTutorial();
			}
		} else {
			if (_isAutoClose) {
				Invoke("autoCloseTutorial", showSecPerDialog);
			}
			_isShowingTutorial = true;
		
		}
	}

	private void autoCloseTutorial () {
		closeTutorial(currentTutorialName);
	}

	private void checkNextTutor () {
		if (showList.Count > 0) {
			showTutorial(showList[0]);
			return;
		} else {
			if (OnFinishTutorial != null) {
				// Raised with the name just completed, and only once the queue is empty.
				OnFinishTutorial(currentTutorialName);
			}

			return;
		}
	}

	public bool showTutorialEveryTime;

	// Use this for initialization
	void Start () {
		ShowTutorial("TapToDropCoin");
	}

	public static bool IsInTutorial (bool filterSpCase) {
		if (filterSpCase) {
			// With filterSpCase set, TapToDropCoin does not count as being in a tutorial.
			if (_Instance.currentTutorialName == "TapToDropCoin") {
				return false;
			}
		}

		return _Instance._inTutorial;
	}

	public bool isShowingTutorial () {
		return _Instance._isShowingTutorial;
	}

	// Update is called once per frame
	void Update () {
	}
	
	public static bool IsFinishTutorStep (string tutorialName) {
		return PlayerPrefs.GetInt(TutorialMaps[tutorialName].saveName, 0) == 0 ? false : true;
	}
}

/*
 * Single help-page panel driven by static calls. Opening activates the root and plays three tweens
 * forward, and closing plays them in reverse. Each finishTweening call flips _isShowing, and a
 * call while it is true also deactivates the root. Closing, through CloseHelpPage or the button,
 * does nothing until the opening side has set _isShowing.
 */
using UnityEngine;

public class HelpPageController : MonoBehaviour {
	public GameObject root;
	public TweenScale ts_root;
	public TweenColor tc_root;
	public TweenTransform tt_root;
	
	private bool _isShowing;
	private bool _inHelpPage;
	
	private static HelpPageController _Instance;
	// Use this for initialization
	
	private void Awake () {
		// Any controller that finds another one active at Awake destroys its own object at once,
		// so _Instance points at the one that is left.
		if(FindObjectsOfType(typeof(HelpPageController)).Length > 1) {
			Debug.LogWarning("More than 1 HelpPageController");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;	
	}
	
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	public static void OpenHelpPage() {
		_Instance.openHelpPage(true);
	}
	
	public static void CloseHelpPage() {
		if (!_Instance._isShowing)
			return;
		_Instance.openHelpPage(false);
	}
	
	private void openHelpPage(bool b){
		if(b)
			enableHelpPage(true);
		
		tc_root.Play(b);
		ts_root.Play(b);
		tt_root.Play(b);
	}
	
	private void enableHelpPage(bool b){
		root.SetActive(b);
		_inHelpPage = b;
	}
	
	public void clicked(HelpPageBtnType hpbt){
		if(!_isShowing)
			return;
		switch (hpbt) {
			case HelpPageBtnType.close :
				openHelpPage(false);
			break;	
		}
	}
	
	public void finishTweening(){
		if(_isShowing){
			_isShowing = false;
			enableHelpPage(false);
		}
		else 
			_isShowing = true;
		
	}
	
	public static bool IsInHelpPage() {
		return _Instance._inHelpPage;
	}
}

/*
 * Button that forwards its type to a HelpPageController, accepting one click per enable so that
 * repeated taps send only one request.
 */
using UnityEngine;

public class HelpPageBtn : MonoBehaviour {
	public HelpPageController helpPageController;
	public HelpPageBtnType helpPageBtnType;
	
	private bool _canClick = false;
	
	private void OnEnable () {
		_canClick = true;
	}
	
	private void OnClick () {
		if(!_canClick){
			return;	
		}
		helpPageController.clicked(helpPageBtnType);
		_canClick = false;
	}
}

public enum HelpPageBtnType {
	close
}

/*
 * Context-menu check that logs each UILocalizeWithFont found in the scene, with its object name
 * and key, and then the total.
 */
using UnityEngine;

public class CheckerController : MonoBehaviour {
	
	[ContextMenu("Check all UILocalizationWithFont in scene")]
	void getAllLabel(){
		UILocalizeWithFont[] uiLw = (UILocalizeWithFont[])GameObject.FindObjectsOfType(typeof(UILocalizeWithFont));
		for (int i=0; i<uiLw.Length; i++) {
			Debug.Log("ui obj name: " + uiLw[i].gameObject.name + "      localization words: " + uiLw[i].key);
		}
		Debug.Log("Total using UILocalizeWithFont: " + uiLw.Length);
	}
}

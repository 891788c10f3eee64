/*
 * Context-menu tool that moves every UILabel under the host object from each pair's from font to
 * its to font and logs a count per target font name. A second command clears the settings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ChangeAtlasTarget{
	public UIFont from;
	public UIFont to;
}

public class CheckAtlas : MonoBehaviour {
	public GameObject go_changeObjectHost;
	public ChangeAtlasTarget[] changeTarget;
				
	[ContextMenu("Change All UILabel To Target Atlas")]
	void getAllLabel(){
		UILabel[] uiLabel = go_changeObjectHost.GetComponentsInChildren<UILabel>();
		Dictionary<string, int> changeRecords = new Dictionary<string, int>();
		for (int i=0; i<uiLabel.Length; i++) {
			// The pair loop keeps going after a match, so a later pair whose from is the new font
			// switches the label again, and each switch is counted.
			for (int j=0; j<changeTarget.Length; j++) {
				if(uiLabel[i].font == changeTarget[j].from){
					uiLabel[i].font = changeTarget[j].to;
					if(!changeRecords.ContainsKey(changeTarget[j].to.name)){
						changeRecords.Add(changeTarget[j].to.name, 0);
					}
					changeRecords[changeTarget[j].to.name]++;
				}
			}
		}
		foreach(KeyValuePair<string, int> item in changeRecords){
			Debug.Log("Change Font-" + item.Key + ": " + item.Value);
		}
		
		Debug.Log("Finish");
	}
	
	[ContextMenu("Clear up")]
	void clearUpData(){
		go_changeObjectHost = null;
		changeTarget = new ChangeAtlasTarget[0];
	}
}

/*
 * Localizes the label or sprite on this object by key and also swaps the label's font for the
 * current language. Localization runs on Start, on re-enable after Start, and on language change.
 * The last key and language are cached so unchanged calls return early.
 */
using UnityEngine;

public class UILocalizeWithFont : MonoBehaviour {
	public string key;
	private string currentKey;
	string mLanguage;
	bool mStarted = false;

	void OnLocalize(Localization loc)
	{
	    if (mLanguage != loc.currentLanguage) Localize();
	}

	void OnEnable ()
	{
	    if (mStarted && Localization.instance != null) Localize();
	}
	
	void Start ()
	{
		Debug.Log("still using LocalizationWithFont: " + gameObject.name);
	    mStarted = true;
	    if (Localization.instance != null) Localize();
	}

	public void Localize ()
	{
        // A null key stops here, so the fallbacks below apply only to an empty key.
        if (key == null) return;

        // If the key has not changed -- no need to replace it.
        if (currentKey == key && mLanguage == Localization.instance.currentLanguage) return;
        
	    // Re-localize the widget
	    Localization loc = Localization.instance;
	    UIWidget w = GetComponent<UIWidget>();
		UILabel lbl = w as UILabel;
        UISprite sp = w as UISprite;

        // On the first run with an empty key, the label's own text becomes the key; failing that,
        // the widget's name is used.
        if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
        if (string.IsNullOrEmpty(key)) key = w.name;
		
		string val = loc.Get(key);
	    if (lbl != null)
		{
			lbl.font = LocalizedFontSettings.Fonts[Localization.instance.currentLanguage];
			lbl.text = val;
		}
        else if (sp != null)
		{
			// For sprites, the localized value is a sprite name, not text.
			sp.spriteName = val;
			sp.MakePixelPerfect();
		}
        
	    mLanguage = loc.currentLanguage;
	    currentKey = key;
	}
}

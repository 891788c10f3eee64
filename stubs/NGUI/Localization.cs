// Stand-in for NGUI's Localization: the current language, and Get(key) answering the language's text
// for the key, or the key itself where the game ships no text for it (it ships none here).
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInst;

	string mLanguage = "English";

	// Made on first use, as NGUI does when the scene holds none.
	public static Localization instance
	{
		get
		{
			if (mInst == null) mInst = new GameObject("Localization").AddComponent<Localization>();
			return mInst;
		}
	}

	// Setting it sends OnLocalize to every active object.
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			Engine.Broadcast("OnLocalize", this);
		}
	}

	public string Get(string key)
	{
		return key;
	}
}

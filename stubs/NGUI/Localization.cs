// Stand-in for NGUI's Localization: the current language, kept in PlayerPrefs across starts, and
// Get(key) answering the key itself (the game ships no text tables: NGUI's answer for a missing entry).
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
			if (mInst == null)
			{
				mInst = new GameObject("Localization").AddComponent<Localization>();
				mInst.mLanguage = PlayerPrefs.GetString("Language", "English");
			}
			return mInst;
		}
	}

	// Setting it keeps the choice for the next start and sends OnLocalize to every active object.
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			Engine.Broadcast("OnLocalize", this);
		}
	}

	public string Get(string key)
	{
		return key;
	}
}

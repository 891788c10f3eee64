using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The font each language's labels use. The scene sets the two lists side by side (languages[i]
/// uses fonts[i]); Awake publishes them in Fonts for UILocalizeWithFont.
/// </summary>
public class LocalizedFontSettings : MonoBehaviour {
    public static Dictionary<string, UIFont> Fonts = new Dictionary<string, UIFont>();
    public List<string> languages;
    public List<UIFont> fonts;

    void Awake() {
        for (int i = 0; i < languages.Count; i++) {
            Fonts[languages[i]] = fonts[i];
        }
    }
}

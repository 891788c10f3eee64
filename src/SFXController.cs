using UnityEngine;

/// <summary>
/// Plays sound effects on its AudioSource while they are switched on; the switch is the pref
/// "EnableSFX", on (1) when never set, like "EnableBGM".
/// </summary>
public class SFXController : MonoBehaviour {
    static SFXController _Instance;

    void Awake() {
        if (FindObjectsOfType(typeof(SFXController)).Length > 1) {
            Debug.LogWarning("More than 1 SFXController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
    }

    public static void PlayOneShot(AudioClip clip) {
        if (clip != null && IsSFXEnable()) {
            _Instance.audio.PlayOneShot(clip);
        }
    }

    public static bool IsSFXEnable() {
        return PlayerPrefs.GetInt("EnableSFX", 1) == 1;
    }

    public static void EnableSFX(bool b) {
        PlayerPrefs.SetInt("EnableSFX", b ? 1 : 0);
    }

    public static void ToggleSFX() {
        EnableSFX(!IsSFXEnable());
    }
}

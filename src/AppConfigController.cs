using UnityEngine;

public enum Platform {
    Google,
    Amazon
}

/// <summary>
/// The settings this build ships with: store texts, links and the store it is built for.
/// </summary>
[System.Serializable]
public class AppConfig {
    public string quitAppConfirmText;
    public string quitAppCancelText;
    public string reviewURL;
    public string version;
    public string privacyPolicyLink;
    public string productSKUPrefix;
    public Platform platform;
}

/// <summary>
/// Holds the AppConfig set on it in the scene and hands it out through GetCurrentAppConfig.
/// </summary>
public class AppConfigController : MonoBehaviour {
    public AppConfig appConfig;
    static AppConfigController _Instance;

    void Awake() {
        if (FindObjectsOfType(typeof(AppConfigController)).Length > 1) {
            Debug.LogWarning("More than 1 AppConfigController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
    }

    public static AppConfig GetCurrentAppConfig() {
        return _Instance.appConfig;
    }
}

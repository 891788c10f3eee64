/*
 * Shows a native Android alert that asks whether to quit, and reports the answer through a static
 * event. Awake keeps the first instance and subscribes it to the plugin's alert events.
 * OpenQuitDialog sets the flag and shows the alert, and a button press while the flag is set
 * clears it and raises OnClickedQuitApp. The static methods need an instance to have awoken.
 */
using UnityEngine;

public class QuitGameDialogController : MonoBehaviour {
    /// <summary>
    /// Receives true when the confirm button was pressed and false for any other button.
    /// </summary>
    public static System.Action<bool> OnClickedQuitApp;

    static QuitGameDialogController _Instance;
    bool _isInQuitDialog = false;

    void Awake() {
        // The count includes this object, so only a second active instance is removed.
        if (FindObjectsOfType(typeof(QuitGameDialogController)).Length > 1) {
            Debug.LogWarning("More than 1 QuitGameDialogController");
            // The duplicate never subscribes; removing handlers that were never added in its
            // OnDestroy changes nothing.
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
        addListener();
    }
    void addListener() {
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
        EtceteraAndroidManager.alertCancelledEvent += alertCancelledEvent;
    }
    void removeListener() {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
        EtceteraAndroidManager.alertCancelledEvent -= alertCancelledEvent;
    }
    void OnDestroy() {
        removeListener();
    }

    public static bool IsInQuitDialog() {
        return _Instance._isInQuitDialog;
    }
    public static void OpenQuitDialog() {
        _Instance.openQuitDialog();
    }
    /// <summary>
    /// Only clears the flag; it does not take the alert off the screen.
    /// </summary>
    public static void CancelQuitDialog() {
        _Instance.closeQuitDialog();
    }

    void openQuitDialog() {
        Localization l = Localization.instance;
        AppConfig appConfig = AppConfigController.GetCurrentAppConfig();

        _isInQuitDialog = true;
        // The button texts stay as configured: the answer is compared with them.
        EtceteraAndroid.showAlert(l.Get("Quit Game"), l.Get("quit_game_confirm"), appConfig.quitAppConfirmText, appConfig.quitAppCancelText);
    }
    void closeQuitDialog() {
        _isInQuitDialog = false;
    }

    void alertButtonClickedEvent(string buttonText) {
        // Only answers to the quit dialog count; other alerts are not ours.
        if (!_isInQuitDialog)
            return;
        closeQuitDialog();
        if (OnClickedQuitApp != null) {
            OnClickedQuitApp(buttonText == AppConfigController.GetCurrentAppConfig().quitAppConfirmText);
        }
    }
    /// <summary>
    /// A cancel raises no OnClickedQuitApp, so listeners hear only about button presses.
    /// </summary>
    void alertCancelledEvent() {
        closeQuitDialog();
    }
}

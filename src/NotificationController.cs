/*
 * Stores an on/off notification setting in PlayerPrefs under "EnableNotification" (1 means on, and
 * an unset key counts as on) and passes status bar notification calls to UtilsAndroid.
 */
using UnityEngine;

public class NotificationController : MonoBehaviour {

    public static void ToggleNotification() {
        // Any stored value other than 1 becomes 1; an unset key reads as 1, so the first toggle
        // turns notifications off.
        int tempToggle = PlayerPrefs.GetInt("EnableNotification",1)== 1 ? 0 : 1;
        PlayerPrefs.SetInt("EnableNotification",tempToggle);
    }

    public static bool IsNotificationOnline() {
        return PlayerPrefs.GetInt("EnableNotification",1)== 1;    
    }

    public static void ShowStatusBarNotification(string title, string message, int timeInSecAfter, string notificationType){
        UtilsAndroid.ShowStatusBarNotification(title, message, timeInSecAfter, notificationType);
    }

    public static void StopAllStatusBarNotifications() {
        UtilsAndroid.StopAllStatusBarNotifications();
    }
}

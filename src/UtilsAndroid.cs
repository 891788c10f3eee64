/*
 * Wraps a Java-side singleton that the static constructor fetches once. Each method returns
 * immediately when not on Android, so callers need no platform check.
 */
using UnityEngine;

/**
 * 調用Android的Java方法
 */
public class UtilsAndroid {

	static AndroidJavaObject _plugin;

	static UtilsAndroid () {
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}

		// The using block releases only the class handle; the instance stays referenced in
		// _plugin.
		using (AndroidJavaClass ajc = new AndroidJavaClass("com.dratero.UtilsAndroid")){
			_plugin = ajc.CallStatic<AndroidJavaObject>("instance");
		}
	}
	
	public static void ShowStatusBarNotification (string title, string message, int timeInSecAfter, string notificationType) {
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}

		_plugin.Call("showStatusBarNotification", title, message, timeInSecAfter, notificationType);
	}

	/**
	* destroy all local notifications after app launch
	*/
	public static void StopAllStatusBarNotifications () {
		// Off Android, _plugin is never assigned, so this check is what keeps the call below from
		// running without it.
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}

		_plugin.Call("stopAllStatusBarNotifications");
	}
}

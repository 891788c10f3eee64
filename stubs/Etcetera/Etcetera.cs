// Stand-in for Prime31's Etcetera plugin (native Android dialogs): the open alert is kept so the host,
// playing the device's part, can show it and answer it; answers arrive through the manager's events.
using System;
using UnityEngine;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;

	internal static void Reset()
	{
		alertButtonClickedEvent = null;
		alertCancelledEvent = null;
		EtceteraAndroid.openAlert = null;
	}

	internal static void alertButtonClicked(string button)
	{
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
	}

	internal static void alertCancelled()
	{
		if (alertCancelledEvent != null) alertCancelledEvent();
	}
}

public static class EtceteraAndroid
{
	// Title, message, positive and negative button of the alert on screen; null when none is.
	internal static string[] openAlert;

	public static string OpenAlertText { get { return openAlert == null ? null : openAlert[0] + ": " + openAlert[1] + " [" + openAlert[2] + "] [" + openAlert[3] + "]"; } }

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		openAlert = new[] { title, message, positiveButton, negativeButton };
		Debug.Log("Alert: " + OpenAlertText);
	}

	// No progress dialog is ever shown on this player.
	public static void hideProgressDialog() { }

	// The device's part: a button of the open alert is pressed. False when no alert has that button.
	public static bool AnswerAlert(string button)
	{
		if (openAlert == null || (button != openAlert[2] && button != openAlert[3])) return false;
		openAlert = null;
		EtceteraAndroidManager.alertButtonClicked(button);
		return true;
	}

	// The device's back key dismisses the open alert.
	public static bool CancelAlert()
	{
		if (openAlert == null) return false;
		openAlert = null;
		EtceteraAndroidManager.alertCancelled();
		return true;
	}
}

// Stands in for EtceteraAndroid (Prime31 Etcetera plugin for Android: native dialogs and the
// like). The game calls showAlert and showSMSComposer (EtceteraController's share and challenge
// texts); the stand-in prints the alert the player would see and the text message that the SMS
// composer would open with, ready for the player to send.
using UnityEngine;

public class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("ALERT shown to the player: \"" + title + "\" - " + message + " [" + positiveButton + "]");
	}

	public static void showSMSComposer(string body)
	{
		Debug.Log("SMS composer opened with the message:\n" + body);
	}
}

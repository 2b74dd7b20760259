// Stands in for EtceteraAndroid (Prime31 Etcetera plugin for Android: native dialogs and the
// like). The game calls showAlert only; the stand-in prints the alert the player would see.
using UnityEngine;

public class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("ALERT shown to the player: \"" + title + "\" - " + message + " [" + positiveButton + "]");
	}
}

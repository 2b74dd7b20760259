// Stands in for TwitterAndroid (Prime31 Twitter plugin for Android). The game (OptionsController)
// asks whether the player is signed in, shows the sign-in dialog and signs out. The stand-in
// prints what the player would see and keeps the signed-in state: showing the sign-in dialog
// counts as the player signing in.
using UnityEngine;

public class TwitterAndroid
{
	static bool loggedIn = false;

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void showLoginDialog()
	{
		Debug.Log("TWITTER: sign-in dialog shown to the player; the player signs in");
		loggedIn = true;
	}

	public static void logout()
	{
		Debug.Log("TWITTER: the player signs out");
		loggedIn = false;
	}
}

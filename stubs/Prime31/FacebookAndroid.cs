// Stands in for FacebookAndroid (Prime31 Facebook plugin for Android). The game signs in (FacebookLoginDialog:
// the player accepts Facebook's dialog as the settings file's user), asks whether it is signed in, signs out
// (OptionsController, FacebookUserController), reads the session's permissions and asks for more
// (FacebookUserController.Login asks for "user_friends"). The session is the stand-in's
// FacebookSession; a permission asked for is granted, as the player would in Facebook's dialog.
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class FacebookAndroid
{
	public static bool isSessionValid()
	{
		return FacebookSession.IsOpen;
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("FACEBOOK: sign-in dialog shown to the player for " + string.Join(", ", permissions) + "; the player signs in");
		FacebookSession.Open();
	}

	public static void logout()
	{
		Debug.Log("FACEBOOK: the player signs out");
		FacebookSession.Close();
	}

	public static List<string> getSessionPermissions()
	{
		return FacebookSession.Permissions();
	}

	public static void reauthorizeWithReadPermissions(string[] permissions)
	{
		if(!FacebookSession.IsOpen){
			Debug.Log("FACEBOOK: read permissions asked for without a session: refused");
			P31Callbacks.Post(delegate {
				FacebookManager.RaiseReauthorizationFailed(new P31Error());
			});
			return;
		}
		Debug.Log("FACEBOOK: permission dialog shown to the player for " + string.Join(", ", permissions) + "; the player allows it");
		FacebookSession.Grant(permissions);
		P31Callbacks.Post(FacebookManager.RaiseReauthorizationSucceeded);
	}
}

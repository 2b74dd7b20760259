using System;
using UnityEngine;

/// <summary>
/// The Facebook sign-in window. OpenWindow signs the player in through FacebookAndroid. Each frame it
/// raises showingLoginButtons or hidingLoginButtons when the sign-in state changes, and LoginDidFinish
/// once each time fullLoginDidFinish is set (FacebookUserController sets it when the friends list is
/// rebuilt), then clears it.
/// </summary>
public class FacebookLoginDialog : MonoBehaviour
{
	public static event Action showingLoginButtons;
	public static event Action hidingLoginButtons;
	public static event Action LoginDidFinish;

	public static bool fullLoginDidFinish = false;

	bool stateShown = false;
	bool shownLoggedIn;

	public static bool LoggedInToFacebook()
	{
		return FacebookAndroid.isSessionValid();
	}

	public void OpenWindow()
	{
		if(LoggedInToFacebook()){
			Debug.Log("FACEBOOK: already logged in.");
			return;
		}
		FacebookAndroid.loginWithReadPermissions(new string[]{"public_profile", "email"});
	}

	void Update()
	{
		bool loggedIn = LoggedInToFacebook();
		if(!stateShown || loggedIn != shownLoggedIn){
			stateShown = true;
			shownLoggedIn = loggedIn;
			Action handler = loggedIn ? hidingLoginButtons : showingLoginButtons;
			if(handler != null){
				handler();
			}
		}
		if(fullLoginDidFinish){
			fullLoginDidFinish = false;
			if(LoginDidFinish != null){
				LoginDidFinish();
			}
		}
	}
}

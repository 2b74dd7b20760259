/*
 * Drives the options screen: the shake slider mirrors a PlayerPrefs flag, and each frame the
 * Twitter and Facebook buttons are rewired to the login or logout methods on this object according
 * to the current login state.
 */
using System;
using UnityEngine;

public class OptionsController : MonoBehaviour {
	[SerializeField]
	UISlider tapShake;
	[SerializeField]
	UIButtonMessage twitterButton;
	[SerializeField]
	UILabel twitterButtonLabel;
	[SerializeField]
	UIButtonMessage facebookButton;
	[SerializeField]
	UILabel facebookButtonLabel;
	
	/// <summary>
	/// Stored as the string On or Off, and a missing key counts as On.
	/// </summary>
	public static bool ShakeEnabled {
		get { return PlayerPrefs.GetString( "ShakeEnabled", "On" ) == "On"; }
		set { PlayerPrefs.SetString( "ShakeEnabled", value ? "On" : "Off" );  }
	}
		
	void Start() {
		tapShake.sliderValue = ShakeEnabled ? 1 : 0;
	}
	
	/// <summary>
	/// Starts at -1 so the first LateUpdate always sees a change and writes the slider's state
	/// once.
	/// </summary>
	float lastTapShake = -1;

	void LateUpdate() {
		// Only a move of the slider writes the setting, so the shake popup's choice stays.
		if( tapShake.sliderValue != lastTapShake ) {
			lastTapShake = tapShake.sliderValue;
			// Any nonzero slider position counts as enabled.
			ShakeEnabled = !Mathf.Approximately( tapShake.sliderValue, 0.0f );
		}

		// The button calls the method named in functionName on target, so one button serves both
		// actions.
		if( TwitterAndroid.isLoggedIn() ) {
			twitterButton.functionName = "TwitterLogout";
			twitterButton.arguments = string.Empty;
			twitterButton.target = gameObject;
			twitterButtonLabel.text = "Logout";
		} else {
			twitterButton.functionName = "TwitterLogin";
			twitterButton.arguments = string.Empty;
			twitterButton.target = gameObject;
			twitterButtonLabel.text = "Connect";
		}

		if( FacebookLoginDialog.LoggedInToFacebook() ) {
			facebookButton.functionName = "FacebookLogout";
			facebookButton.arguments = string.Empty;
			facebookButton.target = gameObject;
			facebookButtonLabel.text = "Logout";
		} else {
			facebookButton.functionName = "FacebookLogin";
			facebookButton.arguments = string.Empty;
			facebookButton.target = gameObject;
			facebookButtonLabel.text = "Connect";
		}
	}

	void TwitterLogin() {
		TwitterAndroid.showLoginDialog();
	}

	void TwitterLogout() {
		TwitterAndroid.logout();
	}

	void FacebookLogout() {
		FacebookAndroid.logout();
	}

	void FacebookLogin() {
		FacebookLoginDialog login = (FacebookLoginDialog)FindObjectOfType( typeof( FacebookLoginDialog ) );
		login.OpenWindow();
	}
}

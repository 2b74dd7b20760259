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
	
	public static bool ShakeEnabled {
		get { return Boolean.Parse( PlayerPrefs.GetString( "ShakeEnabled", "true" ) ); }
		set { PlayerPrefs.SetString( "ShakeEnabled", value.ToString().ToLower() );  }
	}
		
	void Start() {
		tapShake.sliderValue = ShakeEnabled ? 1 : 0;
	}
	
	void LateUpdate() {
		if( Mathf.Approximately( tapShake.sliderValue, 0.0f ) ) {
			ShakeEnabled = false;
		} else {
			ShakeEnabled = true;
		}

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

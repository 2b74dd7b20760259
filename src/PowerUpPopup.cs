/*
 * Offers the selected level's power-up: levels 0 and 1 map to the fast bullet and all others to
 * the shield. When the item is owned, Init closes the popup and shows a one-time alert. Otherwise
 * it fills the text and icons and shows the popup camera. GoToStore marks the item owned before
 * opening the store page.
 */
using System;
using UnityEngine;
using System.Security.Permissions;

public class PowerUpPopup : MonoBehaviour
{
	public GameObject myCamera;
	public GameObject powerupIcon1, powerupIcon2;
	public UILabel topDescription, bottomDescription;
	public UILabel title;
	
	public UILabel storeButtonLabel;
	public UISprite storeButtonIcon;
	public Vector3 androidIconSize, iPhoneIconSize;

	void Start()
	{
		storeButtonIcon.spriteName = "Icon - PlayStore";
		storeButtonIcon.transform.localScale = androidIconSize;
		storeButtonLabel.text = "Check My";
		myCamera.SetActive( false );
		return;
	}
	
	public bool seenBulletPopup
	{
		// Saved through bool.ToString as True or False, which Boolean.Parse reads back regardless
		// of case; unset means false.
		get{ return Boolean.Parse( PlayerPrefs.GetString( "seenBulletPopup", "false" ) ); }
		set{ PlayerPrefs.SetString( "seenBulletPopup", value.ToString() ); }
	}

	public bool seenShieldPopup
	{
		get{ return Boolean.Parse( PlayerPrefs.GetString( "seenShieldPopup", "false" ) ); }
		set{ PlayerPrefs.SetString( "seenShieldPopup", value.ToString() ); }
	}

	void OpenWindow()
	{
		Init();
	}
	
	void CloseWindow()
	{
		myCamera.SetActive( false );
	}

	void OnApplicationPause( bool state )
	{
		// When the game is resumed.
		if( !state )
		{
			// On resume, a shown popup re-checks ownership and closes itself if the item is now
			// owned.
			if( myCamera.gameObject.activeSelf )
			{
				Init();
			}
		}
	}
	
	void Init()
	{
		if( OwnedOniTunes() )
		{
			if( Game.SelectedLevel == 0 || Game.SelectedLevel == 1 )
			{
				// The seen flag is set right after the alert, so the alert appears only once per
				// power-up.
				if( !seenBulletPopup )
				{
					EtceteraAndroid.showAlert( "Congratulations!", "The Fast Bullet power up is now UNLOCKED!",  "Thanks!" );
					seenBulletPopup = true;
				}
			}
			else
			{
				if( !seenShieldPopup )
				{
					EtceteraAndroid.showAlert( "Congratulations!", "The Shield power up is now UNLOCKED!",  "Thanks!" );
					seenShieldPopup = true;
				}
			}

			CloseWindow();
			Game.UpdatePowerupButton();
		}
		else
		{
			PopulateWindow();
			myCamera.SetActive( true );
		}
	}
	
	void PopulateWindow()
	{
		if( Game.SelectedLevel == 0 || Game.SelectedLevel == 1 )
		{
			title.text = "GET FAST BULLET!";
			topDescription.text = "FREE when you own\n[ffbf33]CRASH THE GATES[-] on Google Play.";
			bottomDescription.text = string.Empty;
			powerupIcon1.SetActive( true );
			powerupIcon2.SetActive( false );
		}
		else
		{
			title.text = "GET SHIELD!";
			topDescription.text = "FREE when you own\n[ffbf33]ONE BEDROOM[-] on Google Play.";
			bottomDescription.text = string.Empty;
			powerupIcon1.SetActive( false );
			powerupIcon2.SetActive( true );

		}
	}
	
	void GoToStore()
	{
		if( Game.SelectedLevel == 0 || Game.SelectedLevel == 1 )
		{
			// Set before the store opens, so the next Init treats this item as owned.
			Game.HasFastBullet = true;
		}
		else
		{
			Game.HasShield = true;
		}
		
		Application.OpenURL( "https://play.google.com/store/music/album/Example_Album?id=EXAMPLE_ALBUM_ID" );
	}
	
	bool OwnedOniTunes()
	{
		if( Game.SelectedLevel == 0 || Game.SelectedLevel == 1 )
		{
			return Game.HasFastBullet;
		}
		return Game.HasShield;
	}
}

/*
 * Keeps the friends high-score panel in step with network reachability and Facebook login.
 * UpdateLeaderboard is reached from Start, app resume and three static events, and it picks which
 * of the login button, connectivity message or list is shown. When online and logged in, it starts
 * a coroutine that loads friend scores, adds the local player, sorts by the selected level and
 * fills a fixed pool of row objects. Fetched portraits are cached back into
 * FacebookUserController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Leaderboard : MonoBehaviour {
	public GameObject leaderboardContainer;
	public GameObject leaderboardScrollBar;
	public GameObject connectivityMessage;
	public GameObject facebookLoginButton;
	public UITexture localUserImage;
	public Texture defaultFriendImage;

	public List<GameObject> leaderboardObjects = new List<GameObject>();

	/// <summary>
	/// Sorts the highest score first for Game.SelectedLevel, because b is compared against a:
	/// scores 4 and 9 sort as 9, 4.
	/// </summary>
	public class PlayerScoreComparer : IComparer<FacebookUserController.FacebookFriendData> {
		public int Compare( FacebookUserController.FacebookFriendData a, FacebookUserController.FacebookFriendData b ) {
			CaseInsensitiveComparer ci = new CaseInsensitiveComparer();
			return ci.Compare( b.scores[Game.SelectedLevel], a.scores[Game.SelectedLevel] );
		}
	}

	void OnEnable() {
		// Paired with OnDisable, so the static events reach this component only while it is
		// enabled.
		FacebookUserController.ScoresSubmitted += UpdateLeaderboard;
		SceneController.SceneChanged += UpdateLeaderboard;
		FacebookManager.graphRequestCompletedEvent += UpdateLeaderboard;
	}

	void OnDisable() {
		FacebookUserController.ScoresSubmitted -= UpdateLeaderboard;
		SceneController.SceneChanged -= UpdateLeaderboard;
		FacebookManager.graphRequestCompletedEvent -= UpdateLeaderboard;
	}

	void Start() {
		localUserImage.material = new Material( Shader.Find( "Unlit/Texture" ) );
		UpdateLeaderboard();
	}

	void OnApplicationPause(bool state) {
		// When the game is resumed.
		if (!state) {
			UpdateLeaderboard();
		} 
	}

	void UpdateLeaderboard( object obj ) {
		Debug.Log( "Graph Request Completed, Updating Leaderboard display. Request returned object with contents:\n" + (string)obj );

		UpdateLeaderboard();
	}

	public void UpdateLeaderboard( ) {
		if( UnityEngine.Application.internetReachability != NetworkReachability.NotReachable && FacebookLoginDialog.LoggedInToFacebook() ) {
			if( !String.IsNullOrEmpty( FacebookUserController.id ) ) {
				if( FacebookUserController.profileImage != null ) {
					localUserImage.material.mainTexture = FacebookUserController.profileImage;
				} else {
					Facebook.instance.fetchProfileImageForUserId_ForMaterial( FacebookUserController.id, localUserImage.material, FriendPictureCallback );
				}
			} else {
				localUserImage.material.mainTexture = defaultFriendImage;
			}

			facebookLoginButton.SetActive( false );
			connectivityMessage.SetActive( false );
			leaderboardContainer.SetActive( false );
			leaderboardScrollBar.SetActive( false );

			// This only starts a coroutine, so the container is switched back on at once and its
			// rows fill in over later frames.
			PopulateLeaderboard();
			leaderboardContainer.SetActive( true );
			leaderboardScrollBar.SetActive( true );
		}
		else {
			localUserImage.material.mainTexture = defaultFriendImage;
			// Reachability is checked first, so when the device is offline and logged out the
			// connectivity message wins over the login button.
			if( Application.internetReachability == NetworkReachability.NotReachable ) {
				Debug.LogWarning( "No Internet, Disabling Leaderboard" );
				facebookLoginButton.SetActive( false );
				leaderboardContainer.SetActive( false );
				leaderboardScrollBar.SetActive( false );
				connectivityMessage.SetActive( true );
			} else if( !FacebookLoginDialog.LoggedInToFacebook() ) {
				Debug.LogWarning( "No Facebook Login, Disabling leaderboard." );
				leaderboardContainer.SetActive( false );
				leaderboardScrollBar.SetActive( false );
				connectivityMessage.SetActive( false );
				facebookLoginButton.SetActive( true );
			}
		}
	}

	void PopulateLeaderboard() {
		StartCoroutine( DoPopulateLeaderboard() );
	}

	IEnumerator DoPopulateLeaderboard() {
		// Waits each frame until a login and a user id exist, since the local entry is built from
		// that id.
		while( !FacebookLoginDialog.LoggedInToFacebook() || String.IsNullOrEmpty( FacebookUserController.id ) ) {
			yield return new WaitForEndOfFrame();
		}
		if (FacebookUserController.friends.Count > 0)
		{
			yield return StartCoroutine (FacebookUserController.GetScores ());
		}
		// With an empty friend list, waits at most two seconds for one, then goes on, possibly
		// with only the local player.
		float resumeTime = Time.time + 2;
		while (FacebookUserController.friends.Count < 1 && Time.time < resumeTime)
		{
			yield return new WaitForEndOfFrame ();
		}

		// Works on a copy, so adding the local player and sorting leave the shared friends list
		// unchanged.
		List<FacebookUserController.FacebookFriendData> leaderboardList = new List<FacebookUserController.FacebookFriendData>();

		foreach( FacebookUserController.FacebookFriendData friend in FacebookUserController.friends ) {
			leaderboardList.Add( friend );
		}

		FacebookUserController.FacebookFriendData me = new FacebookUserController.FacebookFriendData();
		me.id = FacebookUserController.id;
		me.name = FacebookUserController.firstName;
		me.friendImage = FacebookUserController.profileImage;
		me.Init();
		me.scores[0] = PlayerPrefs.GetInt( "Level-0-HighStreak-", 0 );
		me.scores[1] = PlayerPrefs.GetInt( "Level-1-HighStreak-", 0 );
		me.scores[2] = PlayerPrefs.GetInt( "Level-2-HighStreak-", 0 );
		me.scores[3] = PlayerPrefs.GetInt( "Level-3-HighStreak-", 0 );
		leaderboardList.Add( me );

		leaderboardList.Sort( new PlayerScoreComparer() );

		// Each pooled row is shown only if an entry exists at its index with a nonzero score for
		// the level, and index i is rank i + 1. With scores 9, 4, 0 and five rows, rows 0 and 1
		// show ranks 1 and 2 and rows 2 to 4 are hidden.
		for( int i = 0; i < leaderboardObjects.Count; i++ ) {
			leaderboardObjects[i].SetActive( true );
			if( i < leaderboardList.Count && leaderboardList[i].scores[Game.SelectedLevel] != 0 ) {

				Debug.Log( "SHOWING LEADERBOARD DATA FOR FRIEND: " + leaderboardList[i].name );

				UILabel playerName = leaderboardObjects[i].transform.FindChild( "Name" ).GetComponent<UILabel>();
				UILabel playerScore = leaderboardObjects[i].transform.FindChild( "Score" ).GetComponent<UILabel>();
				UITexture playerPortrait = leaderboardObjects[i].transform.FindChild( "Image" ).GetComponent<UITexture>();
				UILabel playerRank = leaderboardObjects[i].transform.FindChild( "Rank" ).GetComponent<UILabel>();
				
				playerPortrait.material = new Material( Shader.Find( "Unlit/Transparent Colored" ) );

				if( leaderboardList[i].friendImage != null ) {
					playerPortrait.material.mainTexture = leaderboardList[i].friendImage;
				} else {
					Facebook.instance.fetchProfileImageForUserId_ForMaterial( leaderboardList[i].id, playerPortrait.material, FriendPictureCallback );
				}
				
				// Shows only the first word of the name; RemoveEmptyEntries skips leading spaces
				// so that word is never empty.
				playerName.text = leaderboardList[i].name.Split( new char[] {' '}, StringSplitOptions.RemoveEmptyEntries )[0];
				playerScore.text = PersistentGameplayData.convertIntToDisplayableNum( leaderboardList[i].scores[Game.SelectedLevel] );
				playerRank.text = (i+1).ToString();

			} else {
				leaderboardObjects[i].SetActive( false );
			}
		}
		leaderboardContainer.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Turns each shown row's Image child off and on so its widget re-runs its enable handling
	/// after a portrait changes.
	/// </summary>
	void RefreshImages() {
		for( int i = 0; i < leaderboardObjects.Count; i++ ) {
			if( leaderboardObjects[i].activeSelf ) {
				Transform child = leaderboardObjects[i].transform.FindChild( "Image" );
				if( child.GetComponent<UITexture>() != null ) {
					child.gameObject.SetActive( false );
					child.gameObject.SetActive( true );
				}
			}
		}
	}

	/// <summary>
	/// On success, caches the image on the local user or on the first friend with that id, so later
	/// fills skip the fetch. On failure, shows the default image. Visible rows are refreshed either
	/// way.
	/// </summary>
	void FriendPictureCallback( string userID, Material mat, Texture2D image ) {
		if( image != null ) {
			if( userID == FacebookUserController.id ) {
				FacebookUserController.profileImage = image;
			} else {
				foreach( FacebookUserController.FacebookFriendData data in FacebookUserController.friends ) {
					if( userID == data.id ) {
						data.friendImage = image;
						break;
					}
				}
			}
			
			mat.mainTexture = image;
			RefreshImages();
		} else {
			mat.mainTexture = defaultFriendImage;
			RefreshImages();
		}
	}

}

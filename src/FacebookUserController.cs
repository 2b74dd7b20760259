using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System;
using JsonFx.Json;

// Attach this script to a persistent GameObject in the main menu scene, it'll create a persistent user.
public class FacebookUserController : MonoBehaviour {
	
	//My Data
	public static string id = string.Empty;
	/// <summary>
	/// The profile fields are static, so they outlive this object. Login empties them when the
	/// permission wait times out.
	/// </summary>
	public static string username = string.Empty;
	public static string firstName = string.Empty;
	public static string lastName = string.Empty;
	public static string emailAddress = string.Empty;
	public static Texture2D profileImage = null;
	
	//My Friends
	public static List<FacebookFriendData> friends = new List<FacebookFriendData>();
	/// <summary>
	/// fbFriends holds the Facebook list with names. friends is rebuilt from the server reply, with
	/// names copied over from fbFriends.
	/// </summary>
	public static List<FacebookFriendData> fbFriends = new List<FacebookFriendData>();

	// Server stuff
	public bool isLoggedIntoServer = false;
	public string serverBaseUrl = "https://www.game-scores.example/mm/game/fb.php";
	
	//Singleton
	private static FacebookUserController instance;
	/// <summary>
	/// Finds the scene instance on first use and caches it. If none exists it logs an error and
	/// returns null.
	/// </summary>
	public static FacebookUserController Instance{
		get{
			if(instance == null){
				instance = FindObjectOfType<FacebookUserController>();
				if(instance == null){
					Debug.LogError("NULL EXCEPTION: COULD NOT FIND FACEBOOKUSERCONTROLLER");
				}
				return instance;
			}else{
				return instance;
			}
		}
	}
	
	void Awake(){
		// Kept across scene loads so the coroutines started on this object keep running.
		DontDestroyOnLoad(gameObject);
	}
	
	void OnEnable(){
		// OnDisable must remove the same handlers. Otherwise these events keep calling a disabled
		// or destroyed object.
		FacebookManager.sessionOpenedEvent += LoginSucceeded; // HAS TO BE FIRST! because only available on the facebook manager.
		FacebookLoginDialog.showingLoginButtons += OnLostConnection;
		FacebookLoginDialog.hidingLoginButtons += OnObtainedNewConnection;
	}

	void OnDisable(){
		FacebookManager.sessionOpenedEvent -= LoginSucceeded; // HAS TO BE FIRST! because only available on the facebook manager.
		FacebookLoginDialog.showingLoginButtons -= OnLostConnection;
		FacebookLoginDialog.hidingLoginButtons -= OnObtainedNewConnection;
	}
	
	/// <summary>
	/// Friends are cleared only when the list is non-empty, so friendsListChanged fires only on a
	/// real change.
	/// </summary>
	void OnLostConnection(){
		// Clear out friends data for now.
		if(friends.Count > 0){
			friends.Clear();
			if(friendsListChanged != null){
				friendsListChanged();
			}
		}
	}
	
	void OnObtainedNewConnection(){
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private float lastGetMERequestTime = 0f;
	
	private void LoginSucceeded(){

		// anti-concurrency code
		if(Time.time - lastGetMERequestTime < 1){ 
			return; // do nothing, it's still enqueued..
		}else{
			lastGetMERequestTime = Time.time;
		// Our player is logged in.
		// Everything below requires a user to be logged in!
		// Get the player data from Facebook.
		Debug.Log("Facebook Login Succeeded, Sending Graph Request to get user Data now");
		Facebook.instance.graphRequest("me", delegate(string error, object result){
			if(error != null){
				Debug.LogError("GET \"me\" data from Facebook failed with error: "+error);
				return;
			}
			
			Debug.Log("User data returned from server");
			
			// Casting to string right away keeps the stored fields plain strings for logging and
			// for Login.
			IDictionary graph = (IDictionary)result;
			// Store the data
			// typecast to string right away, because it'll mess up logging if we don't.
			FacebookUserController.id = (string)graph["id"];
			FacebookUserController.username = (string)graph["name"];
			FacebookUserController.firstName = (string)graph["first_name"];
			FacebookUserController.lastName = (string)graph["last_name"];
			FacebookUserController.emailAddress = (string)graph["email"];
			
			Debug.Log("FACEBOOK USER DATA RETURNED: "+id+", "+username+", "+firstName+", "+lastName+", "+emailAddress);
			
			// Go to server and see if user data matches, update our local/client values if so.
			this.StartCoroutine(Login(id));
		});
		} // end if(Time.time - lastGetMERequestTime > 1){
	}
	
	// Social Actions /////////////////////////

	// GetFacebookFriends()
	// FriendsReceived()
	// DoCheckServerForFriends()
	// SubmitMyScores()
	
	public static void GetFacebookFriends(){
		// This does not work in the editor! We have to build it.
		Debug.Log("Getting friends from Facebook.");
		// Using SimpleJSON causes mono crash on iOS. Works great in UnityEditor
		Json.useSimpleJson = true;
		Facebook.instance.getFriends(FriendsReceived);
	}
	
	/// <summary>
	/// Rebuilds fbFriends from the Facebook reply with zeroed scores, then asks the server for
	/// their scores. A null result still runs the server check, using the previous fbFriends.
	/// </summary>
	private static void FriendsReceived(string error, FacebookFriendsResult result){
		if(error == null){
			if(result != null){
				// then some friends to parse

				fbFriends.Clear();
				
				fbFriends = new List<FacebookUserController.FacebookFriendData>();
				
				foreach (FacebookFriend fbFriend in result.data){
					FacebookFriendData fbFriendToAdd = new FacebookFriendData();
					
					fbFriendToAdd.id = fbFriend.id;
					fbFriendToAdd.name = fbFriend.name;
					fbFriendToAdd.scores = new int[4];
				
					fbFriends.Add(fbFriendToAdd);
					Debug.Log("Added friend \""+fbFriend.name+"("+fbFriend.id+")\" to friends list.");
					
				}
			}
			
			Instance.CheckServerForFriends();
		}else{
			Debug.LogError("FRIENDRECIEVED ERROR: "+error);
		}
	}
	
	/// <summary>
	/// Checks every frame until Facebook login is confirmed and the id is non-empty. If neither
	/// happens, the coroutine never ends.
	/// </summary>
	public IEnumerator Login(string facebookUserID){
		
		// wait until we have confirmation from the FBLoginDialog that FB is fully logged in and facebookUserID is populated
		while(false == FacebookLoginDialog.LoggedInToFacebook() || string.IsNullOrEmpty(facebookUserID)){
			yield return new WaitForEndOfFrame();			
		}
		
		if(FacebookLoginDialog.LoggedInToFacebook()){
		
			// check we have the user_friends permission
			// request the permission if we don't
			// if we have it, we'll exit the while() loop.
			bool haveUserFriendsPermission = false;
			Action reauthSuccess = null;
			Action<Prime31.P31Error> reauthFailed = null;
			
			// The wait below gives up 5 seconds after this time. A failed reauthorization sets it
			// to 0, so the timeout fires on the next check once game time passes 5 seconds.
			float waitStartTime = Time.time;

			if(FacebookAndroid.getSessionPermissions().Contains("user_friends") == false){
				FacebookAndroid.reauthorizeWithReadPermissions(new string[]{"user_friends"});
				// Each handler unsubscribes itself, so a later reauthorization does not reach this
				// finished coroutine.
				reauthSuccess = ()=>{
					FacebookManager.reauthorizationSucceededEvent -= reauthSuccess;
					haveUserFriendsPermission = true;
				};
				FacebookManager.reauthorizationSucceededEvent += reauthSuccess;
				
				reauthFailed = (P31Error error)=>{
					FacebookManager.reauthorizationFailedEvent -= reauthFailed;
					haveUserFriendsPermission = false;
					waitStartTime = 0;
				};
				FacebookManager.reauthorizationFailedEvent += reauthFailed;
			}else{
				// we already have it. 
				haveUserFriendsPermission = true;
			}
			
			// On timeout, both handlers are detached, the profile fields are emptied, and the user
			// is logged out with an alert.
			while (haveUserFriendsPermission == false){
				// exit after a few seconds no matter what
				if(Time.time - waitStartTime > 5){
					// there was an error!
					Debug.Log("Timed out while waiting for user_friends permission during Login()");
					FacebookManager.reauthorizationSucceededEvent -= reauthSuccess;
					FacebookManager.reauthorizationFailedEvent -= reauthFailed;
					id = string.Empty;
					firstName = string.Empty;
					lastName = string.Empty;
					username = string.Empty;
					emailAddress = string.Empty;
					FacebookAndroid.logout();
					EtceteraAndroid.showAlert("Oops!", "there was a problem communicating with Facebook and you have been signed out. Please try again", "Okay");
					yield break;
				}
				
				// otherwise keep looping
				yield return new WaitForEndOfFrame();	
			}
		
			string url = "https://www.game-scores.example/mm/game/fb.php?userLogin=" + facebookUserID;
			WWW query = new WWW(url);
			
			yield return query;
			
			if(query.error == null){
				// The reply must be a JSON object with a success key, or it is logged as a server
				// error. success false is ignored without logging, and isLoggedIntoServer stays
				// false.
				Dictionary<string, object> ht = JsonReader.Deserialize<Dictionary<string, object>>(query.text);
				if(ht.ContainsKey("success")){
					if((bool)ht["success"]){
						// then we're logged into server.
						// Update our local scores to the server's
						if(ht.ContainsKey("scores")){
							Dictionary<string, object> returnedScores = ht["scores"] as Dictionary<string, object>;
	
							// Server scores can only raise local high streaks. Server keys
							// level1..level4 map to local Level-0..Level-3. Local 12 and server 15
							// stores 15; local 20 and server 15 keeps 20.
							if(PlayerPrefs.GetInt("Level-0-HighStreak-", 0) < Convert.ToInt32(returnedScores["level1"])){
								PlayerPrefs.SetInt("Level-0-HighStreak-", Convert.ToInt32(returnedScores["level1"]));
							}
							if(PlayerPrefs.GetInt("Level-1-HighStreak-", 0) < Convert.ToInt32(returnedScores["level2"])){
								PlayerPrefs.SetInt("Level-1-HighStreak-", Convert.ToInt32(returnedScores["level2"]));
							}
							if(PlayerPrefs.GetInt("Level-2-HighStreak-", 0) < Convert.ToInt32(returnedScores["level3"])){
								PlayerPrefs.SetInt("Level-2-HighStreak-", Convert.ToInt32(returnedScores["level3"]));
							}
							if(PlayerPrefs.GetInt("Level-3-HighStreak-", 0) < Convert.ToInt32(returnedScores["level4"])){
								PlayerPrefs.SetInt("Level-3-HighStreak-", Convert.ToInt32(returnedScores["level4"]));
							}
						}
						// Only a successful server login sets this flag and starts the friend
						// fetch.
						isLoggedIntoServer = true;
						GetFacebookFriends();
					}
				}else{
					// error!
					Debug.LogError("Server Error: Return did not contain a \"Success\" parameter\n ServerResponse was: "+query.text);
				}
			}else{
				Debug.LogError("Login Error: "+query.error);
			}
			query.Dispose();
		}
	}
	
	// Send our FBFriendList to server, get back scorecards to display. 
	public void CheckServerForFriends(){
		this.StartCoroutine(DoCheckServerForFriends(ServerFriendsReturned));
	}
	
	/// <summary>
	/// Sends a callback function to run after checking the server (if specified).
	/// To prevent the callback from being called -pass null.
	/// </summary>
	/// <param name='callbackFunction'>
	/// Callback function or just null.
	/// </param>
	public IEnumerator DoCheckServerForFriends(Action<List<FacebookFriendData>> callbackFunction){
		
		// Needs a Facebook id and session. Without a server login it first runs Login and waits
		// for it to finish.
		if(string.IsNullOrEmpty(id) || FacebookLoginDialog.LoggedInToFacebook() == false){
			Debug.Log("Not signed in to facebook or id is null or empty.. cancelling check for friends on server...");
			yield break;
		}

		if(isLoggedIntoServer == false){
			Debug.Log("NOT LOGGED IN TO SERVER, running Login() before checking for friends on server");
			yield return this.StartCoroutine(Login(id));
		}
		
		if(callbackFunction != null){
			// if we don't have friends, we don't need to do anything.
			if(fbFriends != null && fbFriends.Count > 0){
				Debug.Log("B");
				
				// serialize a string containing all the friendIDs
				string delimitedFriendList = string.Empty;
				
				Debug.Log("Friend Count before delimiting: "+fbFriends.Count+", first friends ID: "+fbFriends[0].id);
				for (int i = 0; i < fbFriends.Count; ++i) {
					if(i == 0){
						delimitedFriendList = fbFriends[i].id;
					}else{
						delimitedFriendList += "|" + fbFriends[i].id;
					}
				}
				
				// oops! no friends..
				if(string.IsNullOrEmpty(delimitedFriendList)){
					yield break;
				}
				
				string url = "https://www.game-scores.example/mm/game/fb.php";
				WWWForm postData = new WWWForm();
				postData.AddField("checkForFriends", delimitedFriendList);
				
				WWW query = new WWW(url, postData);
				
				// wait
				yield return query;
				
				if(query.error == null){
					// parse and store the data
					Debug.Log("GotFriends: "+query.text);
					Dictionary<string, object> ht = JsonReader.Deserialize<Dictionary<string, object>>(query.text);
					if(ht.ContainsKey("success")){
						if((bool)ht["success"] && ht.ContainsKey("friendList")){
							// friendList must deserialize as an array of dictionaries. Each entry
							// needs fbUserID, lastActive and level1..level4.
							Dictionary<string, object>[] friendList = ht["friendList"] as Dictionary<string, object>[];
							List<FacebookFriendData> returnedFriendData = new List<FacebookFriendData>();
							
							foreach(Dictionary<string, object> friend in friendList){
								FacebookFriendData newFriend = new FacebookFriendData();
								newFriend.id = (string)friend["fbUserID"];
								newFriend.lastActive = DateTime.Parse((string)friend["lastActive"]);
								// The (int) unboxing needs the JSON reader to have produced Int32
								// values for the level fields.
								newFriend.scores = new int[]{(int)friend["level1"], (int)friend["level2"], (int)friend["level3"], (int)friend["level4"]};
								returnedFriendData.Add(newFriend);
							}
							
							// now run callback function (instead of referencing it directly for sake of its generic nature)
							if(callbackFunction != null){
								Debug.Log("I");
								// The callback gets server entries without names.
								// ServerFriendsReturned fills the names in from fbFriends.
								callbackFunction(returnedFriendData);
							}
						}
					}else{
						Debug.LogError("success key not found.");
					}
				}else{
					Debug.LogError("Query error checking friends: "+query.error);
				}
				
				query.Dispose();
			}else{
				Debug.LogWarning("Skipping call to server to check friends because the user has no friends.");
			}
		}else{
			Debug.LogWarning("Skipping call to server to check friends list because no callback function was provided");
		}
	}
	
	/// <summary>
	/// Posts the ids in friends as JSON {"list":[...]} and updates the matching entries' scores and
	/// lastActive in place. Ids in the reply that match no friend are skipped.
	/// </summary>
	public static IEnumerator GetScores(){
		
		if(friends.Count < 1)
			yield break; // no friends to check

		List<string> friendIDs = new List<string>();
		for(int i = 0; i < friends.Count; ++i){
			friendIDs.Add(friends[i].id);
		}

		Dictionary<string, object> arr = new Dictionary<string, object>();
		arr.Add("list", friendIDs);
		string jsonfriends = JsonWriter.Serialize(arr);

		Debug.Log(jsonfriends);

		var url = "https://www.game-scores.example/mm/game/fb.php";
		var form = new WWWForm();
		form.AddField("getScores", jsonfriends);
		var query = new WWW(url, form);
		yield return query;
		if(query.error == null){
			Dictionary<string, object> response = JsonReader.Deserialize<Dictionary<string, object>>(query.text);
			if(response.ContainsKey("success") &&
			   (bool)response["success"] == true &&
			   response.ContainsKey("scores")){
				// then we have the scores list
				Dictionary<string, object>[] returnedScores = response["scores"] as Dictionary<string, object>[];
				foreach(Dictionary<string, object> score in returnedScores){
					// find the matching friend object
					for(int i = 0; i < friends.Count; ++i){
						if((string)score["fbUserID"] == friends[i].id){
							friends[i].lastActive = DateTime.Parse((string)score["lastActive"]);
							friends[i].scores = new int[]{(int)score["level1"], (int)score["level2"], (int)score["level3"], (int)score["level4"]};
							break;
						}
					}
				}
			}
		}else{
			Debug.LogError(query.error);
		}
		query.Dispose();
	}
	
	/// <summary>
	/// Replaces friends with the server's list, copying the name from the fbFriends entry with the
	/// same id. Entries with no match keep their name unset.
	/// </summary>
	public static void ServerFriendsReturned(List<FacebookFriendData> returnedFriends){
			Debug.Log("J");
		// Now we're making a local copy of the server scores (after being validated so we're only taking the scores of our friends on facebook. 
		// But we are storing the name from facebook so we need to do extra steps to preserve this information.
		List<FacebookFriendData> newFriends = returnedFriends;
		
		for(int i = 0; i < newFriends.Count; ++i){
			for(int j = 0; j < fbFriends.Count; ++j){
				// do data operations that depend on the friendlist in here.
				if(newFriends[i].id == fbFriends[j].id){
					// copy over the name from the friend
					newFriends[i].name = fbFriends[j].name;

					break; // so that we don't accidentally modify another friend in case of names being the same..
				}
			}
		}
		// Clear empties the old list before it is replaced, so any other holder of that old
		// reference sees it empty.
		friends.Clear(); // <-- now that we're done with the friends list we can clear it
		friends = newFriends; // <- and assign our updated text.
		Debug.Log("Friends List Rebuilt: There are now "+friends.Count+" friends in your friends list.");
		
		FacebookLoginDialog.fullLoginDidFinish = true; // start the whole notification cycle again
	}
	
	// this function is referenced in the FB Login script because it was too hard
	// to track the saving process in the fewer instances of that script.
	public static void SubmitScores(){
		// If no instance is found, Instance is null and this call throws.
		Instance.SubmitMyScores();	
	}

	public static event System.Action ScoresSubmitted;
	
	public void SubmitMyScores(){
		this.StartCoroutine(DoSubmitMyScores());
	}
	
	/// <summary>
	/// Sends the id and the four local high streaks as URL-escaped JSON in the query string.
	/// ScoresSubmitted fires whether or not the request succeeded.
	/// </summary>
	IEnumerator DoSubmitMyScores(){
		
		Debug.Log("Submit Scores running...");
		
		// Send our id and save data to the server
		Dictionary<string,object> jsonDict = new Dictionary<string, object>();
		jsonDict.Add("fbUserID", id);
		Dictionary<string,int> scoreDict = new Dictionary<string, int>();
		scoreDict.Add("level1", PlayerPrefs.GetInt("Level-0-HighStreak-", 0));
		scoreDict.Add("level2", PlayerPrefs.GetInt("Level-1-HighStreak-", 0));
		scoreDict.Add("level3", PlayerPrefs.GetInt("Level-2-HighStreak-", 0));
		scoreDict.Add("level4", PlayerPrefs.GetInt("Level-3-HighStreak-", 0));

		jsonDict.Add("scores", scoreDict);
		string scoresAsJson = JsonWriter.Serialize(jsonDict);
		
		//Try Escaping url so it doesn't get cut off
		Debug.LogError(scoresAsJson);
		// Escaping keeps the JSON braces, quotes and commas from breaking the query string.
		scoresAsJson = WWW.EscapeURL(scoresAsJson);
		
		string url = "https://www.game-scores.example/mm/game/fb.php?submitScore="+scoresAsJson;
		WWW query = new WWW(url);
		
		yield return query; // wait for completion
		
		if(query.error == null){
			Dictionary<string, object> response = JsonReader.Deserialize<Dictionary<string, object>>(query.text);
			if(response.ContainsKey("success")){
				if((bool)response["success"]){
					Debug.Log("Submit Scores was SUCCESSFUL.");
				}else{
					Debug.LogError("Submit scores failed.");
				}
			}else{
				Debug.LogError("Submit scores failed.");
			}
		}else{
			Debug.LogError(query.error);
		}
		
		// send out event request since we submitted the new scores to the server..
		if(ScoresSubmitted != null){
			ScoresSubmitted();
		}

		query.Dispose();
	}
	
	public static event System.Action friendsListChanged;
	
	public static float lastGetFriendsTime = 0;
	
	/// <summary>
	/// scores has one slot per level: index 0..3 for level1..level4. lastActive keeps its fixed
	/// default until the server sends a value.
	/// </summary>
	public class FacebookFriendData : FacebookFriend{
		public int overallScore;
		public int highLevelIndex;
		public Texture2D friendImage;
		public int[] scores = new int[4];
		public DateTime lastActive = new DateTime(2011,1,1,0,0,0, DateTimeKind.Utc);
		public void Init(){
			Debug.Log("Initializing Friend Object: "+id);
			scores[0] = 0;
			scores[1] = 0;
			scores[2] = 0;
			scores[3] = 0;
			
			Debug.Log("User Initialized for Scores: "+id);
		}
	}
	
}

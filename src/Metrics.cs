/*
 * Queues analytics records as "key=value" strings in a static list and, after each addition, saves
 * the whole queue to player prefs as one '|'-joined string. RetrieveStoredMetrics reloads that
 * string into the list, and GetMetricsAsString joins the queue with '&' into a query string. The
 * SendMetrics coroutine sends such a string with a player ID appended and, on success, drops the
 * records it sent.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;

public static class Metrics {
	
	/// <summary>
	/// Each entry is one query-string pair; an entry containing '|' would split into separate
	/// records on reload.
	/// </summary>
	public static List<string> metrics = new List<string>();
	
	public static bool isSending = false;

	public static void RetrieveStoredMetrics(){
		string savedMetrics = PlayerPrefs.GetString("Saved Metrics",string.Empty);
		// An empty stored string leaves the in-memory list untouched rather than clearing it.
		if (savedMetrics != string.Empty){
			
			string[] records = savedMetrics.Split(new char[]{'|'},StringSplitOptions.RemoveEmptyEntries);
			metrics.Clear();
			
			for (int i=0;i<records.Length;i++)
			{
				metrics.Add(records[i]);
			}
		}
	}
	
	public static void StoreMetrics(){
		string savedMetrics = string.Empty;
		for (int i=0;i<metrics.Count;i++)
		{
			
			if(i>0){
				savedMetrics+="|";
			}
			
			savedMetrics+=metrics[i];
		}
		
		PlayerPrefs.SetString("Saved Metrics",savedMetrics);
	}
	
	/// <summary>
	/// For example, ["Played=7", "iTunes=9"] gives "Played=7&amp;iTunes=9".
	/// </summary>
	public static string GetMetricsAsString(){
		string metricsData = string.Empty;
		
		for (int i=0;i<metrics.Count;i++)
		{
			if(i>0){
				metricsData+="&";
			}
			
			metricsData+=metrics[i];
		}
		
		return metricsData;
	}
	
	public static IEnumerator SendMetrics(string data){
		// isSending stops overlapping coroutines: a second call while one request is in flight
		// returns at once without sending.
		if(!isSending){
			isSending=true;
			//if internet connection...
			if(Application.internetReachability!=NetworkReachability.NotReachable){
				
				string playerid = PlayerPrefs.GetString("playerID","notset");

				// A player ID is generated once from the current clock plus a random suffix, then
				// reused from player prefs.
				if(playerid=="notset"){
					playerid = "pl-"+System.DateTime.Now.Year+"-"+System.DateTime.Now.Month+"-"+
						System.DateTime.Now.Day+"-"+
							System.DateTime.Now.Hour+"-"+
						System.DateTime.Now.Minute+"-"+System.DateTime.Now.Second+"-"+System.DateTime.Now.Millisecond+"-"+
							UnityEngine.Random.Range(415000,415999);
					PlayerPrefs.SetString("playerID",playerid);
				}
				
				string phpurl = "http://stats-host.example/mm/mtrc.php?"+data+"&pl="+playerid;
				// Records added while the request runs stay queued, because only the first
				// sentCount entries are removed afterwards.
				int sentCount = metrics.Count;

				WWW secondWWW = new WWW(phpurl);
			
			    Debug.Log("METRICS: Preparing to send metrics to database.");
			    yield return secondWWW;
				
				// On error nothing is removed, so the records remain for a later send.
				if(secondWWW.error!=null){
					Debug.LogError("METRICS SERVER ERROR: "+secondWWW.error);
				}else{
					// Only a successful request removes the records it sent, from the queue and the stored copy.
					metrics.RemoveRange(0, sentCount);
					StoreMetrics();
				}
				secondWWW.Dispose();
			}else{
				Debug.Log("METRICS: Could not detect internet connection of any kind. Waiting til next opportunity to send data."); 
			}
			isSending=false;
		}
	}
	
	public static bool IsReadyToSend(){
		if(metrics.Count >= 1){
			return true;
		}else{
			return false;
		}
	}

	public static void SongDownloadedOnCellularData(string songID){
		string dataString = "DownloadCarrier="+songID;
		
		metrics.Add(dataString);
		StoreMetrics();
	}
	
	public static void SongDownloaded(string songID){
		Debug.LogError("DOWNLOADED SONG...");
		string dataString = "DownloadWifi="+songID;
		
		metrics.Add(dataString);
		StoreMetrics();
	}
	
	public static void AppUpdated(string fromVersion, string toVersion){
		string dataString = "AppUpdate="+fromVersion+"_"+toVersion;
		
		metrics.Add(dataString);
		StoreMetrics();
	}
	
	public static void SongPlayed(string songID){
		string dataString = "Played="+songID;
		
		metrics.Add(dataString);
		StoreMetrics();
	}
	
	public static void iTunesClicked(string songID){
		string dataString = "iTunes="+songID;
		
		metrics.Add(dataString);
		StoreMetrics();
	}
	
	public static void LevelStarted(string levelNumber){
	    string dataString = "LevelStarted="+levelNumber;
	
	    metrics.Add(dataString);
		StoreMetrics();
	}

	public static void LevelFinished(string levelNumber, string passOrFail) {
	    string dataString = "LevelFinished="+levelNumber+"_"+passOrFail;
	
	    metrics.Add(dataString);
	    StoreMetrics();
	}

	public static void FacebookClicked(string artistName) {
		// Requires a GameObject named "Song Library" with a SongLibrary component in the scene.
		SongLibrary songLibrary = GameObject.Find("Song Library").GetComponent<SongLibrary>();

		// Falls back to the name with spaces removed when no library artist matches; otherwise the
		// first exact name match supplies the ID.
		string artistID = artistName.Replace(" ", string.Empty);
		for (int i = 0; i < songLibrary.Artists.Count; i++) {
		    if (artistName == songLibrary.Artists[i].artistName) {
				artistID = songLibrary.Artists[i].id;
				break;	
		    }	
		}

	    string dataString = "Facebook=" + artistID;
	    metrics.Add(dataString);
		StoreMetrics();
	}

	public static void ArtistReferralSelected(string artistName) {
	    // Records at most one referral, because the flag is set before the record is queued. A
	    // stored value that bool.Parse rejects throws here.
	    if(bool.Parse(PlayerPrefs.GetString("SentArtistReferralMetrics", "false"))) return;
	
	    Debug.LogWarning("################################   Storing Metrics for Favorite Artist Selection....        #####################################");
	
	    PlayerPrefs.SetString("SentArtistReferralMetrics", "true");
	    SongLibrary songLibrary = GameObject.Find("Song Library").GetComponent<SongLibrary>();
	
	    // Unlike FacebookClicked, an unmatched name is sent unchanged, spaces included.
	    string artistID = artistName;
	    for (int i = 0; i < songLibrary.Artists.Count; i++) {
		    if (artistName == songLibrary.Artists[i].artistName) {
                artistID = songLibrary.Artists[i].id;
                break;	
		    }	
	    }

    	string dataString = "ArtistReferral=" + artistID;
    	metrics.Add(dataString);
    	StoreMetrics();
	}

	public static void NoReferralSelected() {
	    string dataString = "ArtistReferral=NULL";
	    metrics.Add(dataString);
	    StoreMetrics();
	}
	
	public static string CalculateMD5Hash(string input){
		return "INVALID-mD5-Checksum";
	}
}//end class

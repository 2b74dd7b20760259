/*
 * Receives deep-link launch URLs. After a short delay it parses a facebook_artist parameter,
 * records that artist in player prefs, turns on Facebook mode and raises facebookArtistSelected.
 */
using UnityEngine;
using System.Collections;

public class LaunchDetector : MonoBehaviour {
    public static event System.Action<string> facebookArtistSelected;

    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    public void ExternalLaunchDetected(string urlScheme) {
        Debug.Log("->  DEEP LINK LAUNCH INITIALIZED: url = " + urlScheme);
        StartCoroutine(FACEBOOKARTISTSELECTED(urlScheme));
    }

    public IEnumerator FACEBOOKARTISTSELECTED(string urlScheme) {
        yield return new WaitForSeconds(1.4f);
        if(urlScheme.StartsWith("musicmonsters://", System.StringComparison.Ordinal)){
            string[] parameters = urlScheme.Remove(0,16).Split(new[] {'='},System.StringSplitOptions.RemoveEmptyEntries);
            if(parameters.Length > 1 && parameters[0] == "facebook_artist"){
			    string artistID = parameters[1];
				fbArtistSelected(artistID);
            }
		}
    }
	
	private void fbArtistSelected(string artistID){	
		string artistList = PlayerPrefs.GetString("FB Artist List", "none");  
		
		
        // The list is '|'-separated. An ID that is already present is not appended again, but it
        // still becomes the current artist.
        if(artistList == "none") {
			artistList = artistID;
            PlayerPrefs.SetString("FB Artist List", artistList);
		}else if(System.Array.IndexOf(artistList.Split('|'), artistID) < 0){
			string newList = artistList+"|"+artistID;
			PlayerPrefs.SetString("FB Artist List", newList);
		}
	
		PlayerPrefs.SetInt("Facebook Mode", 1);
        PlayerPrefs.SetString("Current FB Artist", artistID);

        // Subscribers are notified only after the prefs are written, so they read the new mode and
        // artist.
        if(facebookArtistSelected != null) facebookArtistSelected(artistID);
	
	}
	
}

/*
 * On enable, titles the label by mode: My Tracks mode wins over Facebook mode, and Game Tracks is
 * the fallback.
 */
using UnityEngine;

public class SoundTrackSettingsPageTitleHandler : MonoBehaviour {

	void OnEnable(){
		if(PersistentGameplayData.MyTracksMode){
			GetComponent<UILabel>().text = "My Tracks Settings";
		}else if(PlayerPrefs.GetInt("Facebook Mode",0)>0){
			GetComponent<UILabel>().text = "Featured Tracks Settings";
		}else{
			GetComponent<UILabel>().text = "Game Tracks Settings";	
		}
	}
}

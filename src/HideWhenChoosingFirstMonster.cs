/*
 * Deactivates the object on enable, based on whether the first monster has been bought.
 */
using UnityEngine;

public class HideWhenChoosingFirstMonster : MonoBehaviour {
	public bool invertHideSettings = false;
	
	void OnEnable () {
		if(invertHideSettings){
			// Any stored value other than "false" counts as bought.
			if(PlayerPrefs.GetString("BOUGHT FIRST MONSTER","false")!="false"){
				gameObject.SetActive(false);
			}
		}else{
			if(PlayerPrefs.GetString("BOUGHT FIRST MONSTER","false")=="false"){
				gameObject.SetActive(false);
			}
		}
	}
}

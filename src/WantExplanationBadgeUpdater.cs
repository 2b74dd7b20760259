/*
 * On enable, puts playlistWantIconObj's renderer material onto this object's UITexture, then
 * disables and re-enables the UITexture after the swap.
 */
using UnityEngine;

public class WantExplanationBadgeUpdater : MonoBehaviour {
	
	private UITexture myUITexture;
	public GameObject playlistWantIconObj;
	
	void OnEnable() {
		myUITexture = GetComponent<UITexture>();
		if(playlistWantIconObj != null) {
			GetMaterialFromOtherObject(playlistWantIconObj);
		}
	}
	
	void GetMaterialFromOtherObject(GameObject otherObj) {
		myUITexture.material = otherObj.renderer.material;
		myUITexture.enabled = false;
		myUITexture.enabled = true;
	}
}

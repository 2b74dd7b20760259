/*
 * Each LateUpdate, mirrors the static ammo counters onto a purchase button: a full clip clears the
 * button's UIButtonMessage and disables its collider; otherwise the message calls
 * pauseGameAndShowBulletPurchasePageFromMenu on EventHandler. The label shows current/max.
 */
using UnityEngine;

public class BulletPurchaseButtonController : MonoBehaviour {

	public UILabel bulletCountDisplay;

	void LateUpdate () {
		
		// A max of zero leaves the button's wiring untouched and only shows N/A.
		if(GamePlayEventController.maxAmmo_A == 0){
			if(bulletCountDisplay != null)
				bulletCountDisplay.text = "N/A";
			return;
		}
		if(GamePlayEventController.maxAmmo_A == 0 || GamePlayEventController.curAmmo_A >= GamePlayEventController.maxAmmo_A){
			
			// The function-name check makes the rewiring run once per state change rather than
			// every frame.
			if(this.GetComponent<UIButtonMessage>().functionName != string.Empty){
				this.GetComponent<UIButtonMessage>().functionName = string.Empty;
				this.GetComponent<UIButtonMessage>().arguments = string.Empty;
				this.GetComponent<UIButtonMessage>().target = this.gameObject;
				this.collider.enabled = false;

			}
		}else{
			if(this.GetComponent<UIButtonMessage>().functionName != "pauseGameAndShowBulletPurchasePageFromMenu"){
				this.GetComponent<UIButtonMessage>().functionName = "pauseGameAndShowBulletPurchasePageFromMenu";
				this.GetComponent<UIButtonMessage>().arguments = string.Empty;
				this.GetComponent<UIButtonMessage>().target = GameObject.Find("EventHandler");
				this.collider.enabled = true;
			}
		}
		
		if(bulletCountDisplay == null)
			return;
		bulletCountDisplay.text = GamePlayEventController.curAmmo_A + "/" + GamePlayEventController.maxAmmo_A;
		
	}
}

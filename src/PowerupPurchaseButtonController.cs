/*
 * Each late frame, enables the power-up purchase button while the stored time is below the
 * maximum, disables it once the time is full, and shows the time as "current/max secs".
 */
using UnityEngine;

public class PowerupPurchaseButtonController : MonoBehaviour {

	public UILabel bulletCountDisplay;
	
	// Update is called once per frame
	void LateUpdate () {
		// A zero maximum deactivates the object, which stops these updates until it is enabled
		// again.
		if(MonsterMain.powerUpMAXTIME==0){
			gameObject.SetActive(false);
			return;
		}
		if(MonsterMain.powerUpTimeLimit>=MonsterMain.powerUpMAXTIME){
			// This check avoids rewriting the button and finding EventHandler on every frame.
			if(GetComponent<UIButtonMessage>().functionName!=string.Empty){
				GetComponent<UIButtonMessage>().functionName = string.Empty; //take it out
				GetComponent<UIButtonMessage>().arguments = string.Empty;
				GetComponent<UIButtonMessage>().target = gameObject;
				collider.enabled = false;
			}
		}else{
			if(GetComponent<UIButtonMessage>().functionName!="pauseGameAndShowPowerupPurchasePageFromMenu"){
				GetComponent<UIButtonMessage>().functionName = "pauseGameAndShowPowerupPurchasePageFromMenu";
				GetComponent<UIButtonMessage>().arguments = string.Empty;
				GetComponent<UIButtonMessage>().target = GameObject.Find("EventHandler");
				collider.enabled = true;
			}
		}
		
		if(bulletCountDisplay==null){ return; }//just bail out 
		
		bulletCountDisplay.text = MonsterMain.powerUpTimeLimit.ToString()+"/"+MonsterMain.powerUpMAXTIME.ToString()+" secs";
	}
}

/*
 * Every frame, reads the stored purchase flag and either deactivates this button or disables its
 * collider and greys its label.
 */
using UnityEngine;

public class ManageFULLAPPUNLOCKButton : MonoBehaviour {
	
	public UILabel mainLabelTextObj;
	
	public bool hideWhenUnlocked = true;
	
	// Update is called once per frame
	void Update () {
		
		if (bool.Parse(PlayerPrefs.GetString("fullapp IsPurchased","false"))){
			
			if (hideWhenUnlocked==true){
				//Hide this
				this.gameObject.SetActiveRecursively(false);
			}else{
				this.collider.enabled = false;
				mainLabelTextObj.color = new Color(0.3f,0.3f,0.3f,1);
			}
		}
	}
}

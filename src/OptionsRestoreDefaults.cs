/*
 * Restores option widgets to their defaults by deleting the PlayerPrefs keys they save to.
 */
using UnityEngine;

public class OptionsRestoreDefaults : MonoBehaviour {
	
	public GameObject[] optionsObjects = new GameObject[1];
	
	/// <summary>
	/// An object holding a UISlider or a UIPopupList loses that widget's key and is then
	/// deactivated and reactivated, which reruns its OnDisable and OnEnable. An object holding both
	/// is toggled twice.
	/// </summary>
	private void RestoreDefaultSettings(){
		foreach(GameObject obj in optionsObjects){
			if(obj.GetComponent<UISlider>() != null){
				Debug.Log("Deleted PlayerPrefs Key named: "+ obj.GetComponent<UISlider>().PlayerPrefsFloatName);
				PlayerPrefs.DeleteKey (obj.GetComponent<UISlider>().PlayerPrefsFloatName);
				obj.SetActiveRecursively(false);
				obj.SetActiveRecursively(true);
			}
			
			if(obj.GetComponent<UIPopupList>() != null){
				Debug.Log("Deleted PlayerPrefs Key named: "+ obj.GetComponent<UIPopupList>().PlayerPrefsStringName);
				PlayerPrefs.DeleteKey (obj.GetComponent<UIPopupList>().PlayerPrefsStringName);
				obj.SetActiveRecursively(false);
				obj.SetActiveRecursively(true);
			}
		}
	}
}

/*
 * Sets the label once at start from a player-prefs string: a value equal to trueKeyValue gives
 * trueLabelText, and any other value gives falseLabelText.
 */
using UnityEngine;

public class UILabelValueFromPlayerPrefs : MonoBehaviour {

	public string keyName = "ShakeEnabled";
	public string defaultValue = "On";
	public string trueKeyValue = "On";
	public string trueLabelText = "Shake";
	
	public string falseKeyValue = "Off";
	public string falseLabelText = "Tap";
	
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetString(keyName,defaultValue)==trueKeyValue){
			GetComponent<UILabel>().text = trueLabelText;
		}else{
			GetComponent<UILabel>().text = falseLabelText;
		}
	}
}

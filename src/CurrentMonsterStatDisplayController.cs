using UnityEngine;

public class CurrentMonsterStatDisplayController : MonoBehaviour {

	public bool isForIQ=false;
	public bool isForBadges=false;
	
	public UILabel myStatDisplayLabel;
	
	// Use this for initialization
	void OnEnable () {
		UpdateMonsterStatDisplay();
	}
	
	void UpdateMonsterStatDisplay(){
		// With no monster selected the label keeps its current text. It is only refreshed on
		// enable.
		if(PersistentGameplayData.selectedMonsterVariety==null){ return; }
		// If both flags are set, IQ wins.
		if(isForIQ){
			myStatDisplayLabel.text = PersistentGameplayData.convertIntToDisplayableNum(
				PersistentGameplayData.selectedMonsterVariety.monsterIQScore);
		}else if(isForBadges){
			myStatDisplayLabel.text = PersistentGameplayData.convertIntToDisplayableNum(
				PersistentGameplayData.selectedMonsterVariety.starCount);
		}
	}
}

using UnityEngine;

public class CurrentMonsterStatDisplayController : MonoBehaviour {

	public bool isForIQ=false;
	public bool isForBadges=false;
	
	public UILabel myStatDisplayLabel;
	
	// Use this for initialization
	void OnEnable () {
		Game.SelectedCharacterChanged += SelectedCharacterChanged;
		UpdateMonsterStatDisplay();
	}
	void OnDisable () {
		Game.SelectedCharacterChanged -= SelectedCharacterChanged;
	}
	
	void SelectedCharacterChanged(int index){
		UpdateMonsterStatDisplay();
	}
	
	void UpdateMonsterStatDisplay(){
		// With no monster selected the label keeps its current text. It is refreshed on
		// enable and when the selected character changes.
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

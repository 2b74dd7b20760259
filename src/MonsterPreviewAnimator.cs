using UnityEngine;
using System.Collections;

public class MonsterPreviewAnimator : MonoBehaviour {

	public exSpriteAnimation monsterAnimPreview;
	
	// if set to true, the animation will be "restarted" after two seconds
	// this is to catch purchases where it might update too soon (misinformed..)
	public bool runAgainAfterTwoSeconds = false;
	

	/// <summary>
	/// The animation is re-applied every frame, so mood changes show without any extra call.
	/// </summary>
	void Update () {
		if(PersistentGameplayData.selectedMonsterVariety == null){
			return; // nothing to find/show/animate
		}
		
		if(PersistentGameplayData.selectedMonsterVariety.activeMonsterPrefab == null){
			return; // we wouldn't know what prefab to animate!
		}
		
		UpdateMonsterAnimation();
	}

	void UpdateMonsterAnimation(){
		if(PersistentGameplayData.selectedMonsterVariety == null){
			return; // unset, normal behaviour
		}
		
		// get the selected Monster Variety
		MonsterVariety selectedVariety = PersistentGameplayData.selectedMonsterVariety;
		
		if(selectedVariety == null){
			Debug.LogError("SELECTED MONSTER VARIETY IS NULL");
			return;
		}
		
		if(selectedVariety.activeMonsterPrefab == null){
			Debug.LogError("SELECTED MONSTER PREFAB IS NULL");
			return;
		}
		
		// get the monster prefab script
		MonsterMain monster = selectedVariety.activeMonsterPrefab.GetComponent<MonsterMain>();
		
		// get the animation for the current monster mood
		exSpriteAnimClip animToPlay = monster.getAnimationForCurrentMood(false, selectedVariety.currentMood);
		
		if(animToPlay == null ){
			// Falls back to the first idle clip. An empty idleAnims array throws here.
			animToPlay = monster.idleAnims[0]; // we consider the idle animation first in each array as our default animation..
		}
		
		// play the level based animation in the animation controller
		if(animToPlay != null){
			if(monsterAnimPreview != null){
				// clear the default animation
				monsterAnimPreview.animations.Clear();
				monsterAnimPreview.AddAnimation(animToPlay.name, animToPlay);
				monsterAnimPreview.defaultAnimation = animToPlay;
				if(monsterAnimPreview.IsPlaying(animToPlay.name) == false){
					monsterAnimPreview.PlayDefault();
				}
			}else{
				Debug.LogError("monsterAnimPreview = null", this.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Waits two seconds, then applies the animation again.
	/// </summary>
	IEnumerator RunAgainAfterTwoSeconds (){
		yield return new WaitForSeconds(2.0f);
		
		Debug.Log("Monster Prefab When Animation Preview ran again.. : "
				  + PersistentGameplayData.selectedMonsterVariety.activeMonsterPrefab.name);
		UpdateMonsterAnimation();
	}
}

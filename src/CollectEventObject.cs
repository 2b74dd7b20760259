/*
 * Handles the player's trigger contacts. A ripple or a killer bullet drops the monster 200 units
 * and leaves a puff cloud. Word orbs are told when they are collected or left, enemy bullets cost
 * combo misses and set the stun time, and ammo packs are picked up. Once ComboBar raises gameOver,
 * the flag set by that subscription stops word, bullet and ammo handling; the ripple check runs
 * before that flag is tested.
 */
using UnityEngine;

public class CollectEventObject : MonoBehaviour {
	
	public MonsterMain mainMonsterController;
	
	private bool gameHasEnded = false;

	public GameObject puffCloud;
	
	/// <summary>
	/// Set by both the ripple hit and the killer bullet, so the puff and the drop happen at most
	/// once.
	/// </summary>
	bool destroyedByRipple;
	
	private void OnEnable() {
		// Paired with the removal in OnDisable so the static event never calls a disabled object.
		ComboBar.gameOver += gameOver;
	}
	
	private void OnDisable() {
		ComboBar.gameOver -= gameOver;
	}
	
	void Update(){
		if(collider.isTrigger){
			// Keeps the monster's body collider active exactly while this collider is a trigger;
			// each state is checked first so SetActive only runs on a change.
			if (!mainMonsterController.transform.FindChild("Collider - Body").gameObject.activeSelf){
				mainMonsterController.transform.FindChild("Collider - Body").gameObject.SetActive(true);
			}
		}
		else{
			if (mainMonsterController.transform.FindChild("Collider - Body").gameObject.activeSelf){
				mainMonsterController.transform.FindChild("Collider - Body").gameObject.SetActive(false);
			}
		}
	}
	
	private void gameOver() {
		gameHasEnded = true;
	}
	
	void OnTriggerEnter(Collider other) {
		//Do enemy crushing stuff.
		if(other.gameObject.name == "RippleObject" && !destroyedByRipple && puffCloud != null){
			destroyedByRipple = true;
			GameObject puffCloudInstance = Instantiate(puffCloud, this.transform.position, this.transform.rotation) as GameObject;
			Vector3 newPos = mainMonsterController.gameObject.transform.position;
			// Moves the monster down rather than destroying it, e.g. y = 50 becomes -150.
			newPos.y -= 200;
			mainMonsterController.gameObject.transform.position = newPos;
			puffCloudInstance.transform.parent = this.transform.parent;
		}
		
		if (gameHasEnded){
			return;
		}
		
		//Collects word orbs by contacting with them.
		if (other.gameObject.tag=="Word"){
			// Reaches the orb and its ancestors; an orb with no handler raises no error.
			other.SendMessageUpwards("objectWasCollected", SendMessageOptions.DontRequireReceiver);
		}
		
		//Hit by enemy bullet handler.
		if (other.gameObject.tag == "EnemyBullet"){
			Game gameController = GameObject.FindObjectOfType(typeof(Game)) as Game;
			// The hit effect spawns even when the Shield is hit.
			Instantiate(gameController.obstacleHitPlayerEffectPrefab, transform.position, transform.rotation);
			
			
			
			// A Shield contact only logs, but the bullet is still destroyed below.
			if (this.gameObject.name != "Shield"){

				if (other.gameObject.name == "KillerBullet" && !destroyedByRipple){
					destroyedByRipple = true;
					PersistentGameplayData.displayResultsOnMenuLoad = true;
					GameObject.Find("ComboBar").GetComponent<ComboBar>().GameOver();
					//Hit by a killer bullet: the game ends and the monster is removed.
					if (puffCloud != null){
						GameObject puffCloudInstance = Instantiate(puffCloud, this.transform.position, this.transform.rotation) as GameObject;
						Vector3 newPos = mainMonsterController.gameObject.transform.position;
						newPos.y -= 200;
						mainMonsterController.gameObject.transform.position = newPos;
						puffCloudInstance.transform.parent = this.transform.parent;
					}
				}
				//Hit by a bad bullet handler.
				else if (other.gameObject.name == "BadBullet"){
					// A bad bullet counts as three misses, while any other enemy bullet counts as
					// one.
					GameObject.Find("ComboBar").GetComponent<ComboBar>().Missed(0, false);
					GameObject.Find("ComboBar").GetComponent<ComboBar>().Missed(0, false);
					GameObject.Find("ComboBar").GetComponent<ComboBar>().Missed(0, false);
					
					MusicEventHandler.stunnedAtTime = Time.time;
				}
				//Hit by any other enemy bullet handler.
				else {
					GameObject.Find("ComboBar").GetComponent<ComboBar>().Missed(0, false);
					MusicEventHandler.stunnedAtTime = Time.time;
				}
			}
			else{
				Debug.LogError("ENEMY BULLET HIT THE SHIELD");
			}
			//Destroys the enemy bullet when it and the player collide.
			Destroy(other.gameObject);
		}
		
		//Handler for when player picks up an ammo pack.
		if (other.gameObject.name == "AmmoPack_A(Clone)"){
			// Matches only this exact clone name, so renamed or other ammo instances are ignored.
			other.gameObject.SendMessage("PickedUp", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnTriggerExit(Collider other) {
		// After game over, word orbs are no longer told that the player left.
		if (gameHasEnded){
			return;
		}
		if (other.gameObject.tag=="Word"){
			other.SendMessageUpwards("objectLeftPlayer", SendMessageOptions.DontRequireReceiver);
		}
	}
	
}

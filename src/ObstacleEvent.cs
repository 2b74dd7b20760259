/*
 * Drives one pooled falling obstacle. ObjSetup looks up scene objects and loads three palette
 * animations, then InitObject resets per-spawn state and starts a coroutine that lerps the
 * obstacle from the spawner down toward a kill height while growing its sprite. objectWasCollected
 * applies a penalty by obstacle type through the static WordMissed delegate. Pause and reset
 * arrive as static MusicEventHandler events that either set a flag or send the object back to the
 * event pool, and the flags beingDestroyed, gameIsPaused, objIsInUse and hasBeenSynced gate the
 * per-frame work.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EasyMotion2D;

public class ObstacleEvent : MonoBehaviour {
	
	public delegate void obstacleEvent(string obstacleLevelId);

	public enum obstacleTypes {
		normal,
		bad,
		killer
	}
	
	public delegate void syncEvents(int scoreAmt, bool isEventHittingFloor);
	/// <summary>
	/// Subscribers receive the obstacle's point value on a hit; a bad obstacle invokes it twice.
	/// </summary>
	public static syncEvents WordMissed;
	
	public static obstacleEvent obstacleHit;
	private obstacleTypes myObstacleType;
	
	public float SyncDistance = 25f;
	
	public bool debugSyncTiming = false;
	
	
	/// <summary>
	/// Kill node height; the coroutine treats falling to or below it as hitting the player.
	/// </summary>
	private float killAtYPosition;
	private float timelapsed;
	private float timesnapshot;
	
	private float currScalePercent;
	
	private Vector2 startScale = Vector2.zero;
	private Vector3 startBGScale = Vector2.zero;
	private Vector2 targetScale = new Vector2(0.25f,0.25f);
	private Vector3 targetBGScale = Vector3.one;
	private Vector2 scaleShrinkFromValue;
	
	private Vector3 startPos;
	private Vector3 targetPos;
	
	/// <summary>
	/// Set on the first collection so each spawn penalizes at most once; while set, the coroutine
	/// no longer moves the object.
	/// </summary>
	private bool hasBeenSynced;
	private bool gameIsPaused;
	private bool beingDestroyed;
	private bool objIsInUse;
	
	private int PointValue;
	
	private float obstacleShrinkSpeed = 3f;
	private float obstacleShrinkYPosition = -48.68753f;
	private bool obstacleIsShrinking = false;
	private float obstacleShrinkProgress;
	private float obstacleBaseScale = 1f;
	
    private ComboBar comboBar;

	private GameObject spawner;
	private GameObject syncer;	
	private MusicEventHandler eventHandler;
	private float dropSpeed;

	public exSpriteAnimation obstacleAnim;
	private exSprite obstacleSprite;
	
	private bool setupObstacle = false;
	private float totalDistance;
	
	/// <summary>
	/// Pairing this with OnDisable means an inactive pooled object gets no pause or reset
	/// callbacks.
	/// </summary>
	private void OnEnable () {
		MusicEventHandler.gameWasPaused += gameWasPaused;
		MusicEventHandler.gameWasUnPaused += gameWasUnpaused;
        MusicEventHandler.gameplayWasReset += gameplayWasReset;
	}


	private void OnDisable () {
		MusicEventHandler.gameWasPaused -= gameWasPaused;
		MusicEventHandler.gameWasUnPaused -= gameWasUnpaused;
        MusicEventHandler.gameplayWasReset -= gameplayWasReset;
	}
	
	
	/// <summary>
	/// Must run before InitObject, which reads obstacleSprite, eventHandler and the positions set
	/// here. The target y is one unit below the kill height, so the descent reaches the kill check
	/// before the lerp ends.
	/// </summary>
	public void ObjSetup () {
		if(beingDestroyed) return;
		
		eventHandler = GameObject.Find("EventHandler").GetComponent<MusicEventHandler>();
		killAtYPosition = GameObject.Find("Node_EventKillPoint_Icons").transform.position.y;
		spawner = GameObject.Find("Spawner");
		syncer = GameObject.Find("DesiredSyncPosition");
	    comboBar = GameObject.Find("ComboBar").GetComponent<ComboBar>();
		totalDistance = spawner.transform.position.y - syncer.transform.position.y;	
		startPos = spawner.transform.position;
		targetPos = startPos;
		targetPos.y = killAtYPosition - 1f;
		
		obstacleAnim.AddAnimation(PersistentGameplayData.activeEventBubblePallete.normalObstacle);
		obstacleAnim.AddAnimation(PersistentGameplayData.activeEventBubblePallete.badObstacle);		
		obstacleAnim.AddAnimation(PersistentGameplayData.activeEventBubblePallete.killerObstacle);
		obstacleSprite = obstacleAnim.GetComponent<exSprite>();
	}
	
	/// <summary>
	/// A difficulty not listed in the switch leaves dropSpeed at its previous value. Only x comes
	/// from the current transform; y still comes from the spawner, so the first frame places the
	/// object at spawner height.
	/// </summary>
	public void InitObject () {
		if(beingDestroyed) return;
		obstacleIsShrinking = false;
		switch(DifficultyManager.currentDifficulty){
		case DifficultyManager.GameDifficulty.Easy:
			dropSpeed = 0.35f;
			break;
		case DifficultyManager.GameDifficulty.Medium:
			dropSpeed = 0.4375f;
			break;
		case DifficultyManager.GameDifficulty.Hard:
			dropSpeed = 0.65f;
			break;
		}
		currScalePercent = 0f;
		hasBeenSynced = false;
		
		timesnapshot = Time.time;
		
		obstacleSprite.scale = Vector2.zero;
		objIsInUse = true;
		startPos.x = this.transform.position.x;
		targetPos.x = this.transform.position.x;
		this.gameObject.SetActiveRecursively(true);
		StartCoroutine(moveObjectDown());
	}
	
	public void setupAsNormal(){
	    myObstacleType = obstacleTypes.normal;
	    string animName = "Obstacle - Normal";
	    obstacleAnim.Play(animName); 
	}	
	
	public void setupAsBad(){
	    myObstacleType = obstacleTypes.bad;
	    string animName = string.Empty;	
		for(int i = 0; i < obstacleAnim.animations.Count; i++){
			if(obstacleAnim.animations[i].name == "Obstacle - Bad"){
				Debug.Log("Spawning BAD OBSTACLE.");
				animName = obstacleAnim.animations[i].name;
				break;
			}
		}    
	    obstacleAnim.Play(animName); 
	}
		
	public void setupAsKiller(){
	    myObstacleType = obstacleTypes.killer;
	    string animName = string.Empty;	
		for(int i = 0; i < obstacleAnim.animations.Count; i++){
			if(obstacleAnim.animations[i].name == "Obstacle - Killer"){
				Debug.Log("Spawning KILLER OBSTACLE.");
				animName = obstacleAnim.animations[i].name;
				break;
			}
		}    
	    obstacleAnim.Play(animName); 
	}
	
	public void setPointLossValue(int points){
	    PointValue = points;
	}
	
	/// <summary>
	/// Spins at 50 degrees per second once the song start time has passed; inside FixedUpdate
	/// Time.deltaTime is the fixed step, so the rate does not depend on frame rate.
	/// </summary>
	private void FixedUpdate () {
	    if(beingDestroyed || gameIsPaused || !objIsInUse) return;
	    if(eventHandler.beginSongAtTime < Time.time){
	        obstacleAnim.transform.Rotate(new Vector3(0f, 0f, 50f * Time.deltaTime));
	        }
	}

	/// <summary>
	/// positionVal grows by dropSpeed per second of unpaused frames and Lerp clamps it to 1, so on
	/// Easy (0.35) the full run takes about 1 / 0.35 ≈ 2.9 s. A pause skips the step without
	/// advancing positionVal, so the fall resumes where it stopped.
	/// </summary>
	private IEnumerator moveObjectDown () {
		
		float positionVal = 0f;
		while(this.transform.position.y > targetPos.y){
			if(hasBeenSynced == false && !gameIsPaused){
				this.transform.position = Vector3.Lerp(startPos,targetPos,positionVal);
				// Scale uses half of positionVal, so it is at most 0.375 at the lerp's end;
				// positionVal 0.5 gives 0.1875.
				obstacleSprite.scale = Vector2.Lerp(Vector2.zero,new Vector2(0.75f,0.75f),positionVal/2f);
				
				// Position and rotation are captured before the pool return and then used to spawn
				// the hit effect.
				if(this.transform.position.y <= killAtYPosition){
					Vector3 pos = this.transform.position;
					Quaternion rot = this.transform.rotation;
					returnObjToPool();
					Game game = FindObjectOfType(typeof(Game)) as Game;
					GameObject.Instantiate(game.obstacleHitPlayerEffectPrefab,pos,rot);
				}
					obstacleSprite.scale = Vector2.Lerp(Vector2.zero,new Vector2(0.75f,0.75f),positionVal/2f);
				
				positionVal += dropSpeed * Time.deltaTime;
			}	
			yield return new WaitForEndOfFrame();
		}
		
    }
    
    public void returnObjToPool () {
        objIsInUse = false;
        eventHandler.returnObjectToEventPool(this.gameObject);
    }
	
	/// <summary>
	/// God mode skips everything, leaving the object in play.
	/// </summary>
	public void objectWasCollected () {
	    if(comboBar.EnableGodMode) return;

		if(!hasBeenSynced){
			hasBeenSynced = true;
			if(debugSyncTiming){
				timelapsed = Time.time - timesnapshot;
				Debug.Log("Time Alive: " + timelapsed);
			}
			
			// With no WordMissed subscribers there is no effect and no penalty, but the object
			// still returns to the pool.
			if(WordMissed != null){
			
				Game game = FindObjectOfType(typeof(Game)) as Game;
				GameObject.Instantiate(game.obstacleHitPlayerEffectPrefab,transform.position,transform.rotation);
		        // An active shield keeps the effect but skips the penalty and the
		        // hitObstacleDuringSong flag.
		        if(!eventHandler.activeMonster.GetComponent<MonsterMain>().shieldIsActive){
			        switch (myObstacleType) {
			            case obstacleTypes.normal:
							MusicEventHandler.stunnedAtTime = Time.time;
			                WordMissed.Invoke(PointValue, false);		        
			                break;
			            case obstacleTypes.bad:
							MusicEventHandler.stunnedAtTime = Time.time;
			                WordMissed.Invoke(PointValue, false);		        
			                WordMissed.Invoke(PointValue, false);		        
			                break;
			            case obstacleTypes.killer:
			                // A killer ends the game and marks results for the menu, except for
			                // the Zombie variety, which takes a normal penalty instead.
			                if(PersistentGameplayData.selectedMonsterVariety.varietyName != "Zombie"){  
			                    PersistentGameplayData.displayResultsOnMenuLoad = true;
			                    comboBar.GameOver();      
			                } else{
			                    MusicEventHandler.stunnedAtTime = Time.time;
			                    WordMissed.Invoke(PointValue, false);		        
                            }
			                break;
			        }
				    PersistentGameplayData.hitObstacleDuringSong = true;
		        }
			}
			
			eventHandler.returnObjectToEventPool(this.gameObject);
		}
		objIsInUse = false;
	}
	
	private void gameWasPaused () {
		gameIsPaused = true;
	}
	
	private void gameWasUnpaused () {
		gameIsPaused = false;
	}
	
	/// <summary>
	/// Returns the object to the pool whether or not it is in use.
	/// </summary>
	private void gameplayWasReset () {
		eventHandler.returnObjectToEventPool(this.gameObject);
	}
	
	/// <summary>
	/// The flag stops later setup, init and FixedUpdate work on this instance.
	/// </summary>
	private void OnDestroy () {
		beingDestroyed = true;
		if(this.gameObject.GetComponent<SpriteAnimation>() != null) this.gameObject.GetComponent<SpriteAnimation>().Stop();
	}
	
}

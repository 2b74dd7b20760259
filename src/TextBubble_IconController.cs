/*
 * Drives one pooled falling icon: set-up calls configure it, a coroutine lerps it from the spawner
 * toward a point just below the kill height while growing its icon, want star and ground shadow,
 * and FixedUpdate decides its fate each physics step. It ends by being caught (plain or as a timed
 * hold), reaching the floor, being captured by an enemy, being hit by a ripple, or a gameplay
 * reset, and these endings hand it back through eventHandler.returnObjectToEventPool. ObjSetup
 * must run first because later calls use the scene references it caches; InitObject clears the
 * want flags that setIconImage sets, and setStartPosition starts the movement. Scores and misses
 * go out through static delegates shared by all instances, while pause and reset arrive from
 * MusicEventHandler's static events.
 */
using UnityEngine;
using System.Collections;
using System;
public class TextBubble_IconController : MonoBehaviour {
	/// <summary>
	/// Raised with the point value when a plain icon is caught; being static, one subscriber hears
	/// every icon instance.
	/// </summary>
	public static syncEvents WordSynced;
	/// <summary>
	/// Raised with the point value and true when an untouched icon reaches the floor, or with false
	/// when an enemy captures it.
	/// </summary>
	public static syncEvente WordMissed;
	
	public MeshFilter meshFilterObj;
	public GameObject iconObject;
	public GameObject shadowObject;
	public GameObject wantStarObject;
	/// <summary>
	/// Set by InitObject; FixedUpdate does nothing until it is true.
	/// </summary>
	public bool launched;
	public AudioClip chimeSound;
	public GameObject heldEventEffect;
	public GameObject shredEventEffect;
	public exSpriteFont sliceTapText;
		
	public Color sliceTextColor = Color.white;
	public Color tapTextColor 	= Color.white;
		
	
	public MeshRenderer meshRenderObj;
	
	public bool isGold 						= false;
	bool gameIsPaused = false;
	bool beingDestroyed										= false;
	public int PointValue;

	/// <summary>
	/// World height below which the shadow starts growing; above it the shadow keeps the zero scale
	/// InitObject gave it.
	/// </summary>
	private float shadowStartYPosition 						= 15.68753f;
	/// <summary>
	/// Fraction of the path covered per second by moveObjectDown, chosen by difficulty in
	/// InitObject; 0.35 means about 2.9 seconds from spawner to target, 0.65 about 1.5 seconds.
	/// </summary>
	private float dropSpeed;
	/// <summary>
	/// Final icon scale; the negative y mirrors the icon vertically.
	/// </summary>
	private Vector3 targetScale 							= new Vector3(0.5458579f, -0.5458579f, 0f);
	
	/// <summary>
	/// Height of the kill-point node; an untouched icon at or below it counts as a miss.
	/// </summary>
	private float killAtYPosition;
	private float totalDistance;
	private float currScalePercent							= 0f;
	private float movementDistance;
	private float totalDistFromShadowStart;
	
	
	private Vector3 starFullSize = new Vector2(0.2494021f, 0.2494021f);
	private Vector3 startPos;
	private Vector3 targetPos;
	private bool hasBeenSynced;
	private bool isImpulseWant 								= false;
	private bool isTrueWant 								= false;

	private GameObject spawner;
	private GameObject syncer;
	
	
	private MusicEventHandler eventHandler;
	private exSprite wantStarSprite;
	private string currIconName;
	


	/// <summary>
	/// Height an icon is moved to when a held event is caught, where it stays for the hold.
	/// </summary>
	private float heldEventJumpYPoint 						= -35f;
	/// <summary>
	/// Time the hold timer starts, 0.1 s after the catch; FixedUpdate sets it back to 0 once passed
	/// and fills heldEventEndTime.
	/// </summary>
	private float heldEventStartTime 						= 0f;
	/// <summary>
	/// Time the hold succeeds; it stays 0 until the start delay has passed, which keeps the
	/// prompt-hiding check off.
	/// </summary>
	private float heldEventEndTime 							= 0f;
	private float heldEventDuration							= 0f;
	private float heldEventNextScoreTime					= 0f;
	
	private bool isHeldEvent 								= false;
	private bool isShredEvent 								= false;
	public GameObject myEgg;
	public GameObject myBrokenEgg;
	
	private bool hasBeenTouched								= false;
	private bool heldEventActionsBegun 						= false;
	private bool heldEventFailed							= false;
	public GameObject shredPopParticle;
	
	
	public delegate void iconEvent(int scoreAmt, bool isShredEvent, GameObject go);
    public static iconEvent heldEventBegun;
    /// <summary>
    /// heldEventBegun carries PointValue on the catch; heldEventEnded carries 0 after a completed
    /// hold and PointValue when the player leaves early.
    /// </summary>
    public static iconEvent heldEventEnded;
    
    
	public delegate void syncEvente(int scoreAmt, bool isEventHittingFloor);
	public delegate void syncEvents(int scoreAmt);
	private int trueWantRewardGiven = 0;
	/// <summary>
	/// Time the current drop began, set by moveObjectDown and used only for the lifetime log.
	/// </summary>
	private float startTime = 0.0f;

	public GameObject destroyedByEnemyEffect;
	
	/// <summary>
	/// Subscribes only while enabled, so disabled icons ignore pause, unpause and reset broadcasts.
	/// </summary>
	void OnEnable(){
		MusicEventHandler.gameWasPaused 	+= gameWasPaused;
		MusicEventHandler.gameWasUnPaused 	+= gameWasUnpaused;
		MusicEventHandler.gameplayWasReset	+= gameplayWasReset;
	}
	
	void OnDisable(){
		MusicEventHandler.gameWasPaused 	-= gameWasPaused;
		MusicEventHandler.gameWasUnPaused 	-= gameWasUnpaused;
		MusicEventHandler.gameplayWasReset	-= gameplayWasReset;
	}
	
	/// <summary>
	/// Caches scene objects found by name and derives the drop geometry, doing nothing on an object
	/// being destroyed. The target sits one unit under the kill point so the lerp carries the icon
	/// past the kill height and FixedUpdate's floor check fires before the coroutine stops;
	/// setStartPosition later overwrites startPos and, in most cases, the target x.
	/// </summary>
	public void ObjSetup(){
		if(beingDestroyed){ return; }
		eventHandler 		= GameObject.Find("EventHandler").GetComponent<MusicEventHandler>();
		spawner				= GameObject.Find("Spawner");
		syncer				= GameObject.Find("DesiredSyncPosition");
		killAtYPosition 	= GameObject.Find("Node_EventKillPoint_Icons").transform.position.y;
		totalDistance		= spawner.transform.position.y - syncer.transform.position.y;

		
		wantStarSprite		= wantStarObject.GetComponent<exSprite>();
		
		//Set Positions
		startPos 									= spawner.transform.position;
		
		targetPos 									= startPos;
		targetPos.y 								= killAtYPosition-1;
		
		// Span from shadow-start height to kill height, the divisor for the shadow's growth in
		// moveObjectDown.
		totalDistFromShadowStart					= shadowStartYPosition - killAtYPosition;
	}

	
	private void PopTheBubble(){
		if(isShredEvent){
			GameObject tempPopParticle = Instantiate(shredPopParticle, transform.position, transform.rotation) as GameObject;
			tempPopParticle.name = "SHRED POP EFFECT";
			Destroy(tempPopParticle, 2f);
			heldEventEffect.SetActiveRecursively(true);
			shredEventEffect.SetActiveRecursively(false);
			if(isTrueWant){
				wantStarObject.SetActiveRecursively(true);
			}
			iconObject.renderer.enabled = true;
			sliceTapText.text 			= "Tap";
			sliceTapText.topColor 		= tapTextColor;
			sliceTapText.botColor 		= tapTextColor;
			myEgg.SetActiveRecursively(false);
			
			
			GameObject tempObj = GameObject.Instantiate(myBrokenEgg, 
				new Vector3(transform.position.x, transform.position.y, -671), Quaternion.identity) as GameObject;
			Destroy(tempObj, 3f);
		}
	}
	
	public void setPointValue(int newPointValue){
		PointValue 								= newPointValue;
	}
	
	public void setIsGold(bool newIsGold){
		isGold 									= newIsGold;
	}
	
	/// <summary>
	/// Needs ObjSetup's eventHandler and wantStarSprite. An impulse want wins over a true want and
	/// gets the bronze star; a true want gets the badge and can earn its reward during a hold. The
	/// star is zeroed so the coroutine can grow it with the drop.
	/// </summary>
	public void setIconImage(string iconName){
		eventHandler.songIconAtlasData.assignIconTextureToObject(meshFilterObj, iconName);
		currIconName			= iconName;
		
		if(eventHandler.currentImpulseWantIconList.Contains(iconName)){
			isImpulseWant 		= true;
			wantStarObject.SetActiveRecursively(true);
			wantStarSprite.SetSprite(wantStarSprite.atlas, wantStarSprite.atlas.GetIndexByName("Star_Bronze"), false);
		} else if(PersistentGameplayData.selectedMonsterVariety.currentTrueWantIconName == iconName){
			isTrueWant 			= true;
			wantStarObject.SetActiveRecursively(true);
			wantStarSprite.SetSprite(wantStarSprite.atlas, wantStarSprite.atlas.GetIndexByName("Badge02"), false);
		} else {
			wantStarObject.SetActiveRecursively(false);
		}
		wantStarSprite.scale = Vector2.zero;	
	}
	
	/// <summary>
	/// A time of exactly 0 means a plain event; any other value becomes a hold of that many
	/// seconds. Holds of 0.75 s or more are shred events when Random.Range(0, 99), which returns 0
	/// to 98, falls below 66, that is on 66 of 99 values, two in three.
	/// </summary>
	public void setHeldEvent(float heldEventTime){
		if (heldEventTime == 0f){
			isHeldEvent 						= false;
			heldEventDuration 					= 0;
		} else {
			isHeldEvent 						= true;
			if(heldEventTime >= 0.75f){
				if (UnityEngine.Random.Range(0, 99) < 66){
					isShredEvent 				= true;
				} else {
					isShredEvent 				= false;
				}
			} else {
				isShredEvent 					= false;
			}
			heldEventDuration 					= heldEventTime;
		}
		
		if(isHeldEvent){
			// Shred visuals appear only when slicing is allowed; otherwise the event keeps
			// isShredEvent but shows the tap look. The true-want check here relies on setIconImage
			// having already run.
			if(isShredEvent && GamePlayEventController.allowSlice){
				if(isTrueWant){
					wantStarObject.SetActiveRecursively(false);
				}
				heldEventEffect.SetActiveRecursively(false);
				sliceTapText.text 			= "Slice";
				sliceTapText.topColor 		= sliceTextColor;
				sliceTapText.botColor 		= sliceTextColor;
				myEgg.SetActiveRecursively(true);
				iconObject.renderer.enabled = false;
			} else {
				shredEventEffect.SetActiveRecursively(false);
				sliceTapText.text 			= "Tap";
				sliceTapText.topColor 		= tapTextColor;
				sliceTapText.botColor 		= tapTextColor;
				myEgg.SetActiveRecursively(false);
				iconObject.renderer.enabled = true;
			}
		} else {
			heldEventEffect.SetActiveRecursively(false);
			shredEventEffect.SetActiveRecursively(false);
			myEgg.SetActiveRecursively(false);
			iconObject.renderer.enabled = true;
		}
		
		// The prompt stays hidden until objectWasCollected shows it for a held catch.
		sliceTapText.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Resets per-drop state for reuse from the pool. If the difficulty matches none of the three
	/// cases, dropSpeed keeps its previous value. Zeroing the icon and shadow scales lets the icon
	/// grow from nothing and hides the shadow until the icon passes shadowStartYPosition.
	/// </summary>
	public void InitObject(){
		if(beingDestroyed){ return; }
		
		iconObject.renderer.sharedMaterial 	= eventHandler.songIconAtlasData.atlasMaterial;
		switch (DifficultyManager.currentDifficulty){
			case DifficultyManager.GameDifficulty.Easy: dropSpeed = 0.35f; 		break;
			case DifficultyManager.GameDifficulty.Medium: dropSpeed = 0.4375f; 	break;
			case DifficultyManager.GameDifficulty.Hard: dropSpeed = 0.65f; 		break;
		}
		
		
		hasBeenSynced 							= false;
		currScalePercent 						= 0f;
		movementDistance 						= 0f;
			
		heldEventActionsBegun 					= false;
		heldEventNextScoreTime 					= 0f;
		heldEventEndTime 						= 0f;
		heldEventFailed							= false;
		trueWantRewardGiven 					= 0;
		
		hasBeenTouched							= false;
		
		// Clearing the want flags here means setIconImage must follow InitObject for a want icon
		// to be recognised.
		isImpulseWant 							= false;
		
		isTrueWant 								= false;
		
		launched 								= true;
		
		meshFilterObj.transform.localScale 		= Vector2.zero;
		shadowObject.transform.localScale 		= Vector3.zero;
	}
	
	/// <summary>
	/// Places the icon and picks its landing x: straight down in Normal mode, or in Pong mode a
	/// random diagonal from one of four lanes. Only the y of targetPos comes from ObjSetup, so that
	/// must have run first.
	/// </summary>
	public void setStartPosition(Vector3 startingPosition){
		transform.position 						= startingPosition;
		startPos 								= startingPosition;
		
		if(GamePlayMode.CurrentMode == GamePlayMode.Mode.Normal){
			targetPos.x = startingPosition.x;
		} else if(GamePlayMode.CurrentMode == GamePlayMode.Mode.Pong){
			float leftMost 		= -255f;
	        float leftMiddle 	= -180f;
			float rightMiddle 	= -105f;
	        float rightMost 	= -30f;
	        float middleLeft 	= 30f;
	        float middleRight 	= 105f;
	        float leftInMiddle 	= 180f;
	        float rightInMiddle = 255f;
			
			
			 // Each lane maps to one of two targets; Random.Range(0, 99) gives 0 to 98, so the >=
			 // 50 side is taken on 49 of 99 values. For example a start at -105 heads to -255 or
			 // to 30. Any other start x keeps the target x it already had.
			 if (Mathf.Approximately(startPos.x, rightMiddle)){
		 		int tempNum = UnityEngine.Random.Range(0, 99);
		        if (tempNum >= 50){
		            targetPos.x = leftMost;
		        } else {
		            targetPos.x = middleLeft;
		        }
		    }
			
		    if (Mathf.Approximately(startPos.x, rightMost)){
		        int tempNum = UnityEngine.Random.Range(0, 99);
		        if (tempNum >= 50){
		            targetPos.x = leftMiddle; 
		        } else {
		            targetPos.x = middleRight;
		        }
		    }
			
		    if (Mathf.Approximately(startPos.x, middleLeft)){
	        	int tempNum = UnityEngine.Random.Range(0, 99);
		        if (tempNum >= 50){
		            targetPos.x = rightMiddle;
		        } else {
		            targetPos.x = leftInMiddle;
		        }
		    }
			
		    if (Mathf.Approximately(startPos.x, middleRight)){
		        int tempNum = UnityEngine.Random.Range(0, 99);
		        if (tempNum >= 50){
		            targetPos.x = rightMost;
		        } else {
		            targetPos.x = rightInMiddle;
		        }
		    }
		} 
		
		// The shadow sits on a fixed ground plane under the landing x; moveObjectDown then slides
		// its x along with the icon.
		Vector3 shadowPos 						= targetPos;
		shadowPos.y 							= -86.97131f;
		shadowPos.z 							= 51.96455f;
		
		
		// Moving the shadow to the icon's parent keeps it from inheriting the icon's motion; the
		// pool-return paths in FixedUpdate, objectWasCollected, objectCaptured and OnTriggerEnter
		// parent it back first so it travels with the pooled icon.
		shadowObject.transform.parent 			= base.gameObject.transform.parent;
		shadowObject.transform.position 		= shadowPos;
		StartCoroutine(moveObjectDown());
	}

	
	// We need to pause movement if the game is paused
	private void gameWasPaused(){ // Pause delegate
		gameIsPaused = true;
	}
	private void gameWasUnpaused(){ //Unpause delegate
		gameIsPaused = false;
	}


	/// <summary>
	/// Icons in an active hold take the first branch; the rest either fall toward the kill point
	/// or, once caught, wait for the deep fallback.
	/// </summary>
	void FixedUpdate(){
		if(beingDestroyed){ return; }
		if(gameIsPaused){ return; }
		if(!launched){ return; }

		if(heldEventActionsBegun){
			RaycastHit hit;
			// While held, an obstacle straight above the icon whose collider's parent name
			// contains SongEvent_Obstacle is sent back to its pool; a null reference during that
			// lookup is logged and the step goes on.
			if(Physics.Raycast(transform.position , Vector3.up, out hit)){
				try{
				if(hit.collider.transform.parent.gameObject.name.Contains("SongEvent_Obstacle") && hit.collider.transform != null){
					hit.collider.transform.parent.gameObject.GetComponent<ObstacleEvent>().returnObjToPool();
				}
			} catch(NullReferenceException e){
				Debug.LogError("NULL EXCEPT: " + e.Message);
			}
			}
			
			// The trueWantRewardGiven flag makes sure the true-want reward is granted once per drop,
			// not on every physics step.
			if(isTrueWant && trueWantRewardGiven == 0){
				Debug.LogError("GOT TRUE WANT FROM HELD EVENT");
				PersistentGameplayData.selectedMonsterVariety.dayCollectedTrueWant 	= DateTime.Now;
				eventHandler.QueueTrueWantCooldown = true;
				eventHandler.addStarsToEarnedStars(1, currIconName);
				eventHandler.trueWantIconCaught 		= true;
				trueWantRewardGiven = 1;
			}


			// Hides the prompt 0.25 s before the hold ends.
			if(heldEventEndTime > 0 && heldEventEndTime-0.25f < Time.time){
				if(sliceTapText.gameObject.activeSelf){
					sliceTapText.gameObject.SetActive(false);
				}
			}
			
			
			// Two-stage timer: once the 0.1 s delay after the catch has passed, the end time is
			// fixed at now plus heldEventDuration, and when that passes the hold ends with 0
			// points. Example: caught at 10.0 with a 2 s hold, the timer starts at the first step
			// after 10.1, the prompt hides after about 11.85 and the hold completes after about
			// 12.1.
			if(heldEventStartTime > 0){
				if (heldEventStartTime < Time.time){
					heldEventStartTime = 0;
					heldEventEndTime = Time.time + heldEventDuration;
				} 
			} else {
				if(heldEventEndTime < Time.time){
					Debug.Log("Held Event Ended Successfully!");
					if(heldEventEnded != null){ heldEventEnded(0, isShredEvent, gameObject); }
					shadowObject.transform.parent 		= base.gameObject.transform;
					Game inGame = FindObjectOfType(typeof(Game)) as Game;
					Instantiate(inGame.collectedEventPrefab, transform.position, transform.rotation);
					eventHandler.returnObjectToEventPool(gameObject);
				}
			}
		} else{
			// An icon never caught, or whose hold was abandoned in objectLeftPlayer, lands here.
			if(!hasBeenSynced){
				if(transform.position.y <= killAtYPosition){
					GameObject hitGround		= eventHandler.getAvailableEventHitGroundObj();
					hitGround.active 			= true;
					hitGround.transform.position 				= gameObject.transform.position;
					
					// An icon abandoned mid-hold still has hasBeenTouched set, so it is pooled
					// without a miss. The dropped counter rises even when WordMissed has no
					// subscriber.
					if(!hasBeenTouched){
						//The player 'missed' / 'dropped' an event because it hit the floor without ever being touched
						if(WordMissed != null){
							PersistentGameplayData.lastEventHitGroundPosition 	= transform.position;
							WordMissed(PointValue, true);
						}
						MusicEventHandler.totalEventsDropped++;
					}
					shadowObject.transform.parent 					= base.gameObject.transform;
					eventHandler.returnObjectToEventPool(gameObject);
				} else {
				if(GamePlayMode.CurrentMode == GamePlayMode.Mode.Normal){
	
				} else if(GamePlayMode.CurrentMode == GamePlayMode.Mode.Pong){
		            // Pong bounce: past x -150 or 135 the lerp endpoints are rewritten so the same
		            // progress value now leads back toward the centre. Example: start -105, target
		            // -255, crossing -150 at progress 0.3; the new start -190 and target -30 give
		            // x = -190 + 160 * 0.3 = -142, heading right.
		            if (transform.position.x < -150f){
		                if (Mathf.Approximately(-30f, startPos.x)){
							startPos		= new Vector3(targetPos.x, startPos.y, startPos.z);
		                    targetPos 		= new Vector3(-105f, targetPos.y, targetPos.z);
		                }
		                if (Mathf.Approximately(-105f, startPos.x)){
		                    targetPos 		= new Vector3(-30f, targetPos.y, targetPos.z);
							startPos		= new Vector3(-190f, startPos.y, startPos.z);
						}
		            }
		            if (transform.position.x > 135f){
		                if (Mathf.Approximately(105f, startPos.x)){
		                    targetPos 		= new Vector3(30f, targetPos.y, targetPos.z);
							startPos		= new Vector3(190f, startPos.y, startPos.z);
						}
		                if (Mathf.Approximately(30f, startPos.x)){
							startPos		= new Vector3(targetPos.x, startPos.y, startPos.z);
		                    targetPos 		= new Vector3(105f, targetPos.y, targetPos.z);
		                }
		            }
				}
				}
			} else {
				if(transform.position.y <= killAtYPosition-200){ //Just some arbitrary number JIC they somehow fall into the abyss
					shadowObject.transform.parent 		= base.gameObject.transform;
					eventHandler.returnObjectToEventPool(gameObject);
				}
				
				if(transform.position.y <= targetPos.y){
					Debug.LogError("ICON Lived for " + (Time.time-startTime).ToString() + " seconds");
					Debug.LogError("ICON Lived for " + (Time.time-startTime).ToString() + " seconds");
					Debug.LogError("ICON Lived for " + (Time.time-startTime).ToString() + " seconds");
					Debug.LogError("ICON Lived for " + (Time.time-startTime).ToString() + " seconds");
					Debug.LogError("ICON Lived for " + (Time.time-startTime).ToString() + " seconds");
				}
			}
		}
	}
	
	
	/// <summary>
	/// Lerps position and scales by one progress value that grows by dropSpeed * deltaTime each
	/// frame while the icon is not synced, held or paused; Vector3.Lerp clamps at 1, so the icon
	/// stops exactly on targetPos and the loop ends. The star reaches only half size because it
	/// uses half the progress. The shadow ratio is about 1 at shadow-start height and 0 at the
	/// target, so its scale grows from 0 to 1.
	/// </summary>
	IEnumerator moveObjectDown(){
		float positionVal = 0.0f;
		startTime = Time.time;
		while (transform.position.y > targetPos.y){
			if(!hasBeenSynced && !heldEventActionsBegun && !gameIsPaused){
				transform.position 		= Vector3.Lerp(startPos, targetPos, positionVal);
				
				iconObject.transform.localScale 	= Vector2.Lerp(Vector2.zero, targetScale, positionVal);
				wantStarSprite.scale 	= Vector2.Lerp(Vector2.zero, Vector2.one, positionVal/2);
				if(transform.position.y <= shadowStartYPosition){
					float shadowDistance 					= transform.position.y - targetPos.y;
					shadowObject.transform.localScale 		= Vector3.Lerp(Vector3.one, Vector3.zero, shadowDistance/totalDistFromShadowStart);
					shadowObject.transform.position 		= new Vector3(transform.position.x, shadowObject.transform.position.y, shadowObject.transform.position.z);
				}
				
				positionVal += dropSpeed*Time.deltaTime;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Ends an active hold early, reporting PointValue through heldEventEnded. Clearing
	/// heldEventActionsBegun and hasBeenSynced lets moveObjectDown resume and sends FixedUpdate
	/// down the fall branch, while hasBeenTouched stays set so the icon is neither caught again nor
	/// counted as a miss.
	/// </summary>
	public void objectLeftPlayer(){
		if(heldEventActionsBegun && heldEventEndTime > 0 && heldEventEndTime > Time.time){
			sliceTapText.gameObject.SetActiveRecursively(false);
			if(heldEventEnded != null){ heldEventEnded(PointValue, isShredEvent, gameObject); }
			heldEventActionsBegun 			= false;
			isHeldEvent 					= false;
			if(hasBeenTouched){
				hasBeenSynced 								= false;
				heldEventFailed								= true;
			}
		}
	}
	
	/// <summary>
	/// The hasBeenSynced and hasBeenTouched guards stop a second catch, also of an abandoned hold,
	/// from scoring twice. A held event stays alive
	/// and pinned at the jump point, while a plain one goes back to the pool at once.
	/// </summary>
	public void objectWasCollected(){
		if(!hasBeenSynced && !hasBeenTouched){
			hasBeenSynced 									= true;
			hasBeenTouched									= true;
				
			if(isHeldEvent){
				Debug.Log("Held Event Collected!");
				sliceTapText.gameObject.SetActiveRecursively(true);
				heldEventActionsBegun 						= true;
				PersistentGameplayData.lastGameEventsHit++;
				MusicEventHandler.totalEventsDropped++;
				// Setting heldEventActionsBegun above freezes the coroutine, so this jump position
				// holds for the whole hold.
				Vector3 heldPosition 				= transform.position;
				heldPosition.y 						= heldEventJumpYPoint;
				transform.position 					= heldPosition;
				
				if(heldEventBegun != null){ heldEventBegun(PointValue, isShredEvent, gameObject); }
				// The 0.1 s delay before the hold timer starts is resolved in FixedUpdate.
				heldEventStartTime 					= Time.time + 0.1f;
			} else {
				if(WordSynced != null){ WordSynced(PointValue); }
				PersistentGameplayData.lastGameEventsHit++;
				MusicEventHandler.totalEventsDropped++;
				
				Game inGame = FindObjectOfType(typeof(Game)) as Game;
				Instantiate(inGame.collectedEventPrefab, transform.position, transform.rotation);
				
				shadowObject.transform.parent 		= base.gameObject.transform;
				eventHandler.returnObjectToEventPool(gameObject);
			}
		}
	}
	
	/// <summary>
	/// An active hold ignores capture. Otherwise both effects spawn, the icon is pooled, counted as
	/// dropped and reported as a miss with false rather than as a floor hit.
	/// </summary>
	public void objectCaptured(){
		if(isHeldEvent && heldEventActionsBegun){ return; }
		
		Game inGame = FindObjectOfType(typeof(Game)) as Game;
		Instantiate(inGame.obstacleHitPlayerEffectPrefab, transform.position, transform.rotation);
		Instantiate(destroyedByEnemyEffect, transform.position, transform.rotation);
		
		
		shadowObject.transform.parent 		= base.gameObject.transform;
		eventHandler.returnObjectToEventPool(gameObject);
		MusicEventHandler.totalEventsDropped++;
		
		if(WordMissed != null){ WordMissed(PointValue, false); }
	}
	
	/// <summary>
	/// Pools the icon without parenting the shadow back; zero scale hides the shadow instead.
	/// </summary>
	private void gameplayWasReset(){
		eventHandler.returnObjectToEventPool(gameObject);
		shadowObject.transform.localScale = Vector3.zero;
	}
	
	private void Unlaunch(){
		launched 								= false;
	}
	
	
	/// <summary>
	/// The flag stops ObjSetup, InitObject and FixedUpdate from working on an object Unity is
	/// tearing down.
	/// </summary>
	void OnDestroy(){
		beingDestroyed 								= true;
	}
	
	//This handles if the lyric/icon lands on collider spawned by a RIPPLE ability
	void OnTriggerEnter(Collider other) {
		// Ripple removal pools the icon with no score, miss or dropped count.
		if(other.gameObject.name == "RippleObject"){
			Debug.Log("Lyric hit by Ripple", gameObject);
			Game inGame = FindObjectOfType(typeof(Game)) as Game;
			Instantiate(inGame.obstacleHitPlayerEffectPrefab, transform.position, transform.rotation);
			shadowObject.transform.parent 					= base.gameObject.transform;
			eventHandler.returnObjectToEventPool(gameObject);
		}
	}
}

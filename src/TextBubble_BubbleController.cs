/*
 * Controls one pooled lyric bubble. After ObjSetup finds the scene nodes, InitObject picks a drop
 * speed from the difficulty and setHeldEvent decides whether the bubble is plain, tap-and-hold or
 * slice. setStartPosition then places it and starts the moveObjectDown coroutine, which lerps it
 * from start to target while its shadow grows below. FixedUpdate watches the kill line, times the
 * hold once a held bubble is caught, and in Pong mode swaps start and target to bounce the bubble
 * off the side lanes. Player contact calls objectWasCollected and objectLeftPlayer, obstacles call
 * objectCaptured, and results go out through the static delegates before the bubble returns to the
 * event pool.
 */
using UnityEngine;
using System.Collections;
 
public class TextBubble_BubbleController : MonoBehaviour {

	//declaring delegates/events
	public delegate void syncEvents ( int scoreAmt );
	/// <summary>
	/// Raised with PointValue when a plain bubble is caught.
	/// </summary>
	public static syncEvents WordSynced;
	
	public delegate void syncEvente ( int scoreAmt , bool isEventHittingFloor );
	/// <summary>
	/// Raised on a miss; the flag is true when the bubble reached the kill line and false when an
	/// obstacle captured it.
	/// </summary>
	public static syncEvente WordMissed;

	public delegate void bubbleEvent ( int scoreAmt , bool isShredEvent, GameObject go );
	/// <summary>
	/// Raised when a hold starts and when it ends; the end carries 0 for a completed hold and
	/// PointValue when the player lets go early.
	/// </summary>
	public static bubbleEvent heldEventBegun;	
	public static bubbleEvent heldEventEnded;



	//define our components
	public Transform	eventContainer;

	public exSprite 	eventBackground;
	public exSpriteFont eventText;
	
	public GameObject	shadowObject;
	
	public bool			isGold;
	/// <summary>
	/// Set by InitObject and cleared by Unlaunch; while it is false, FixedUpdate does nothing.
	/// </summary>
	public bool			launched = false;
	
	public GameObject	heldEventEffect;
	public GameObject 	shredEventEffect;
	public GameObject 	myEgg;
	public GameObject 	myBrokenEgg;
	
	public exSpriteFont sliceTapText;
	public Color		sliceTextColor = Color.white;
	public Color		tapTextColor = Color.white;
	
	//booleans
	private bool		gameIsPaused;
	private bool		beingDestroyed;
	
	public int			PointValue;

	//floats
	private float		dropSpeed;
	/// <summary>
	/// World y below which the shadow starts to scale up as the bubble nears the ground.
	/// </summary>
	private float		shadowStartYPosition = 15.68753f;
	private float		killAtYPosition;
	/// <summary>
	/// World y the bubble jumps to when a held bubble is caught.
	/// </summary>
	private float		heldEventJumpYPoint = -35f;
	
	private float 		totalDistance;
	private float 		currScalePercent;
	
	/// <summary>
	/// Height from the shadow start to the kill line, used as the divisor for the shadow scale.
	/// </summary>
	private float		totalDistFromShadowStart;
	
	//bools
	private bool		hasBeenSynced;
	
	//Transforms
	private Vector3		startPos;
	private Vector3		targetPos;
	
	//Game Objects
	private GameObject	spawner;
	private GameObject	syncer;
	
	//misc. Objects
	private MusicEventHandler	eventHandler;

	private float 		heldEventStartTime;
	private float 		heldEventEndTime;
	private float 		heldEventDuration;
	private float 		heldEventNextScoreTime;
	private bool 		isHeldEvent;
	private bool 		isShredEvent;
	private bool 		heldEventActionsBegun;
	private bool 		heldEventFailed;
	/// <summary>
	/// Set on the first catch and cleared only by InitObject; it blocks a second collection and
	/// suppresses WordMissed for a bubble whose hold failed.
	/// </summary>
	private bool 		hasBeenTouched;
	
	public GameObject shredPopParticle;
	public GameObject destroyedByEnemyEffect;
	
	/// <summary>
	/// Unity called when the GameObject is enabled
	/// </summary>
	void OnEnable (  )
	{
		//attach to the pause, unpause and reset events
		MusicEventHandler.gameWasPaused += gameWasPaused;
		MusicEventHandler.gameWasUnPaused += gameWasUnpaused;
		MusicEventHandler.gameplayWasReset += gameplayWasReset;
	}
	
	
	/// <summary>
	/// Unity called when the GameObject is disable
	/// </summary>
	void OnDisable (  )
	{
		//detach from the pause, unpause and reset events
		MusicEventHandler.gameWasPaused -= gameWasPaused;
		MusicEventHandler.gameWasUnPaused -= gameWasUnpaused;
		MusicEventHandler.gameplayWasReset -= gameplayWasReset;
	}
	
	
	
	/// <summary>
	/// Setup our object.
	/// </summary>
	public void ObjSetup(  )
	{
		if ( beingDestroyed == true )
			return;
		
		//attach game objects
		eventHandler = GameObject.Find( "EventHandler" ).GetComponent<MusicEventHandler>();
		
		spawner = GameObject.Find( "Spawner" );
		syncer = GameObject.Find( "DesiredSyncPosition" );
		
		// The kill line sits 0.3 above the node and the lerp target 1 below that, so the fall
		// crosses the kill line and FixedUpdate sees it before the coroutine stops.
		killAtYPosition = GameObject.Find( "Node_EventKillPoint_Words" ).transform.position.y + 0.3f;
		
		//distances
		totalDistance = spawner.transform.position.y - syncer.transform.position.y;
		
		//start and target pos & vectors
		startPos = spawner.transform.position;
		// The target keeps the spawner's x and z; setStartPosition later sets its x according to
		// the mode.
		targetPos = startPos;
		targetPos.y = killAtYPosition - 1f;
		
		totalDistFromShadowStart = shadowStartYPosition - killAtYPosition;
	}
	
	
	
	/// <summary>
	/// Sets the value of the point.
	/// </summary>
	/// <param name="newPointValue">New point value.</param>
	public void setPointValue ( int newPointValue )
	{
		PointValue = newPointValue;
	}



	/// <summary>
	/// Sets the is gold.
	/// </summary>
	/// <param name="newIsGold">If set to <c>true</c> new is gold.</param>
	public void setIsGold ( bool newIsGold )
	{
		isGold = newIsGold;
	}

	
	
	/// <summary>
	/// Sets the lyric text.
	/// </summary>
	/// <param name="lyricString">Lyric string.</param>
	public void setLyricText ( string lyricString )
	{
		eventText.text = lyricString;
	}
	

	/// <summary>
	/// Sets the held event.
	/// </summary>
	/// <param name="heldEventTime">Held event time.</param>
	public void setHeldEvent ( float heldEventTime )
	{
		// A zero time marks a plain bubble; any other value makes it a held bubble of that length
		// in seconds.
		if ( heldEventTime == 0f )
		{
			isHeldEvent = false;
			isShredEvent = false;
			heldEventDuration = 0f;
		}
		else
		{
			isHeldEvent = true;
			
			if (heldEventTime >= 0.75f)
				isShredEvent = (Random.Range(0,99) < 66) ? true : false;
			else
				isShredEvent = false;
			
			heldEventDuration = heldEventTime;
			
		} 
		
		
		if (isHeldEvent)
		{
			// The slice look (egg, Slice label, hidden lyric) shows only when slicing is allowed;
			// otherwise the tap look is used even if isShredEvent is set.
			if (isShredEvent && GamePlayEventController.allowSlice)
			{
				heldEventEffect.SetActiveRecursively(false);
				sliceTapText.text = "Slice";
				sliceTapText.topColor = sliceTextColor;
				sliceTapText.botColor = sliceTextColor;
				myEgg.SetActiveRecursively(true);
				eventText.gameObject.SetActiveRecursively(false);
			}
			else
			{
				shredEventEffect.SetActiveRecursively(false);
				sliceTapText.text = "Tap";
				sliceTapText.topColor = tapTextColor;
				sliceTapText.botColor = tapTextColor;
				myEgg.SetActiveRecursively(false);
				eventText.gameObject.SetActiveRecursively(true);
			}
		}
		else
		{
			heldEventEffect.SetActiveRecursively(false);
			shredEventEffect.SetActiveRecursively(false);
			myEgg.SetActiveRecursively(false);
			eventText.gameObject.SetActiveRecursively(true);
		}
		// The label stays hidden until the bubble is caught.
		sliceTapText.gameObject.SetActiveRecursively(false);
	}

	
	/// <summary>
	/// Inits the object.
	/// </summary>
	public void InitObject ()
	{
		if ( beingDestroyed == true )
			return;
			
		//set Drop Speed Based On Difficulty
		switch (DifficultyManager.currentDifficulty){
			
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
		
		// Per-use state is cleared here because the same bubble comes back from the event pool.
		hasBeenSynced = false;
		
		currScalePercent = 0f;
		
		eventContainer.localScale = Vector2.one;
		
		heldEventActionsBegun = false;
		heldEventNextScoreTime = 0f;
		heldEventEndTime = 0f;
		heldEventFailed = false;
		hasBeenTouched = false;
		
		launched = true;
		
		// The shadow stays hidden until the coroutine starts scaling it.
		shadowObject.transform.localScale = Vector3.zero;

	}


	///<summary>
	///Pops the bubble.
	///</summary>
	private void PopTheBubble ()
	{
		if (isShredEvent)
		{
			// For a slice event the pop switches to the tap look, and the pop particle and broken
			// egg remove themselves after 2 s and 3 s.
			GameObject tempParticle = Instantiate(shredPopParticle, transform.position, transform.rotation) as GameObject;
			
			tempParticle.name = "SHRED POP EFFECT";
			Destroy( tempParticle , 2f );
			
			heldEventEffect.SetActiveRecursively(true);
			shredEventEffect.SetActiveRecursively(false);
			sliceTapText.text = "Tap";
			sliceTapText.topColor = tapTextColor;
			sliceTapText.botColor = tapTextColor;
			myEgg.SetActiveRecursively(false);
			eventText.gameObject.SetActiveRecursively(true);
			
			
			//drop egg
			GameObject brokenEgg = Instantiate(myBrokenEgg, new Vector3(transform.position.x, transform.position.y, -671f), Quaternion.identity) as GameObject;
			Destroy(brokenEgg, 3f);
		}
	}	



	/// <summary>
	/// Sets the start position.
	/// </summary>
	/// <param name="startingPosition">Starting position.</param>
	public void setStartPosition ( Vector3 startingPosition )
	{
		//set start position to the arg
		transform.position = startingPosition;
		// startPos drives the lerp in moveObjectDown, and the lane checks below compare it for
		// exact equality.
		startPos = startingPosition;
		

		// Normal drops straight down; Pong can angle the drop toward another lane.
		if (GamePlayMode.CurrentMode == GamePlayMode.Mode.Normal)
		{
			targetPos.x = startingPosition.x;
		}
		else if (GamePlayMode.CurrentMode == GamePlayMode.Mode.Pong)
		{
			//need to get random end position IF at 4 positions
			
			//positions = -255,-180,-105,-30,30,105,180,255
			float farLeft = -255;	float leftmost = -180;
			float left = -105;		float right = -30;
			float left2 = 30;		float right2 = 105;
			float rightmost = 180;	float farRight = 255;
			
			//-105
			if (startPos.x == left)
			{
				//random left or right
				int randomVal = Random.Range(0,99);
				// Range(0,99) yields 0–98, so 50–98 (49 of 99 values) pick the outer lane and 0–49
				// cross inward: from -105 the target becomes -255 or 30. A start x outside the
				// four listed lanes keeps the previous targetPos.x.
				if (randomVal >= 50)
					targetPos.x = farLeft;
				else
					targetPos.x = left2;
			}
			//-30
			if (startPos.x == right)
			{
				//random left or right
				int randomVal = Random.Range(0,99);
				if (randomVal >= 50)
					targetPos.x = leftmost;
				else
					targetPos.x = right2;
			}
			//30
			if (startPos.x == left2)
			{
				//random left or right
				int randomVal = Random.Range(0,99);
				if (randomVal >= 50)
					targetPos.x = left;
				else
					targetPos.x = rightmost;
			}
			//105
			if (startPos.x == right2)
			{
				//random left or right
				int randomVal = Random.Range(0,99);
				if (randomVal >= 50)
					targetPos.x = right;
				else
					targetPos.x = farRight;
			}
		}
		

		// The shadow is parked at the target lane at a fixed ground height and moved under the
		// bubble's parent, so it stays on the ground while the bubble falls. Every return-to-pool
		// path except a reset reparents it back first.
		Vector3 temp = targetPos;
		temp.y = -86.97131f;
		temp.z = 51.96455f;
		
		shadowObject.transform.parent = gameObject.transform.parent;
		shadowObject.transform.position = temp;
		
		// Each call starts a new fall coroutine.
		StartCoroutine(moveObjectDown());
	}
	
	
	
	
	/// <summary>
	/// Game was paused.
	/// </summary>
	void gameWasPaused (  )
	{
		gameIsPaused = true;
	}



	/// <summary>
	/// Game was unpaused.
	/// </summary>
	void gameWasUnpaused (  )
	{
		gameIsPaused = false;
	}



	/// <summary>
	/// Called every fixed frame
	/// </summary>
	void FixedUpdate (  )
	{
		//if objs being destroyed or game is paused, return;
		if ( beingDestroyed == true || gameIsPaused == true || launched == false )
			return;
			
		
			
		if ( heldEventActionsBegun == true )
		{
			RaycastHit hit;
			// While a hold is active, an upward ray finds what is above the bubble and returns any
			// obstacle whose parent's name contains SongEvent_Obstacle to its pool. A hit collider
			// with no parent throws, and the exception is caught and logged.
			if (Physics.Raycast(transform.position, Vector3.up, out hit))
			{
				
				Debug.Log("RAYCAST FROM HELD EVENT UPWARDS HIT: " + hit.collider.gameObject.name);
				Debug.DrawLine(transform.position, hit.point);
				try{
					if (hit.collider.transform.parent.gameObject.name.Contains("SongEvent_Obstacle"))
						hit.collider.transform.parent.gameObject.GetComponent<ObstacleEvent>().returnObjToPool();
                
				}
				catch (System.NullReferenceException e){Debug.LogError("Null Reference: " + e.Message);}
			}
			
			// The Tap/Slice label is hidden in the last 0.25 s of the hold.
			if ( heldEventEndTime > 0 && heldEventEndTime - 0.25f < Time.time)
			{
				Debug.LogError("TAP EVENT IS ABOUT TO RUN OUT");
				if (sliceTapText.gameObject.activeSelf)
					sliceTapText.gameObject.SetActive(false);
			}
			
			// The hold has two phases. First the start time (catch + 0.1 s) is waited out; then it
			// is zeroed and the end time is set to now + duration. Caught at 10.0 with a 1.5 s
			// hold, the end is about 11.6 and the hold completes on the first step after that.
			if ( heldEventStartTime > 0 )
			{
				if ( heldEventStartTime < Time.time )
				{
					heldEventStartTime = 0f;
					heldEventEndTime = Time.time + heldEventDuration;
				}
			}
			else
			{
				if ( heldEventEndTime < Time.time )
				{
					Debug.Log("Held Event Ended Successfully!");
					if (heldEventEnded != null)
						heldEventEnded( 0 , isShredEvent, gameObject );
						
					shadowObject.transform.parent = gameObject.transform;
					
					Game mainGameScript = FindObjectOfType(typeof(Game)) as Game;
					Instantiate( mainGameScript.collectedEventPrefab , transform.position, transform.rotation);
					
                    eventHandler.returnObjectToEventPool( gameObject );
                }
			}
		}
		else
		{
			// Covers a bubble not yet collected, and also a failed hold, because objectLeftPlayer
			// clears hasBeenSynced.
			if ( hasBeenSynced == false )
			{			
				//if missed (y pos below a certain point)
				if ( transform.position.y <= killAtYPosition )
				{
					if (isGold)
					{
						// Ground-hit effects come from the handler's pools, gold or normal
						// according to isGold.
						GameObject tempGroundHitObj = eventHandler.getAvailableGoldEventHitGroundObj();
						
						tempGroundHitObj.active = true;
						tempGroundHitObj.transform.position = gameObject.transform.position;
						
					}
					else
					{
						GameObject tempGroundHitObj = eventHandler.getAvailableEventHitGroundObj();
						
						tempGroundHitObj.active = true;
						tempGroundHitObj.transform.position = gameObject.transform.position;
					}
						
						
					// Only a bubble that was never touched counts as missed; a failed hold already
					// counted its drop when it was caught and reported its loss through
					// heldEventEnded.
					if (!hasBeenTouched)
					{	
						if (WordMissed != null)
						{
							PersistentGameplayData.lastEventHitGroundPosition = transform.position;
							WordMissed( PointValue, true );
						}
					
						MusicEventHandler.totalEventsDropped ++;
					}
					
					shadowObject.transform.parent = gameObject.transform;
					eventHandler.returnObjectToEventPool( gameObject );
				}
				else
				{
					if (GamePlayMode.CurrentMode == GamePlayMode.Mode.Normal)
					{
						//do nothing
					}
					else if (GamePlayMode.CurrentMode == GamePlayMode.Mode.Pong)
					{
						// Pong bounce: past x ±135 the start and target are replaced, so the
						// running lerp keeps its progress but heads back toward an inner lane. For
						// example, a bubble from -105 heading to -255 is retargeted to -30 with
						// start -190. Since startPos no longer matches, each swap happens once.
						if (transform.position.x < -135)
						{
							if (startPos.x == -105)
							{
								targetPos = new Vector3(-30, targetPos.y, targetPos.z);
								startPos = new Vector3(-190, startPos.y, startPos.z);
							}
							if (startPos.x == -30)
							{
								targetPos = new Vector3(-105, targetPos.y, targetPos.z);
								startPos = new Vector3(-180, startPos.y, startPos.z);
							}
						}
						
						if (transform.position.x > 135)
						{
							if (startPos.x == 105)
							{
								targetPos = new Vector3(30, targetPos.y, targetPos.z);
								startPos = new Vector3(190, startPos.y, startPos.z);
							}
							if (startPos.x == 30)
							{
								targetPos = new Vector3(105, targetPos.y, targetPos.z);
								startPos = new Vector3(190-10, startPos.y, startPos.z);
							}
						}
					}
					
				}
			}
			else
            {
                // A synced bubble that is not in a hold goes back to the pool only after falling
                // 200 below the kill line.
                if ( transform.position.y <= killAtYPosition - 200f )
                {
					shadowObject.transform.parent = gameObject.transform;
					eventHandler.returnObjectToEventPool( gameObject );
                }
			}
		}
	}
	
	
	/// <summary>
	/// Moves the object down.
	/// </summary>
	/// <returns>The object down.</returns>
	IEnumerator moveObjectDown ()
	{
		float positionVal = 0;
	
		// Runs until the bubble reaches targetPos.y; while the bubble is synced, holding or
		// paused, it only waits a frame and keeps its progress.
		while ( transform.position.y > targetPos.y )
		{
			if (!hasBeenSynced && !heldEventActionsBegun && !gameIsPaused)
			{
				transform.position = Vector3.Lerp (startPos, targetPos, positionVal);
				eventContainer.transform.localScale = Vector2.Lerp (Vector2.zero, Vector2.one, positionVal);
				
				// Shadow scale = Lerp(one, zero, height above target / shadow span), clamped by
				// Vector3.Lerp: zero at the shadow start, full size at the target, about half-size
				// halfway down.
				if (transform.position.y <= shadowStartYPosition )
				{
					float shadowDistance = transform.position.y - targetPos.y;
					
					shadowObject.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, shadowDistance / totalDistFromShadowStart);
					// The shadow follows the bubble's x, which changes in Pong mode.
					shadowObject.transform.position = new Vector3 (transform.position.x, shadowObject.transform.position.y, shadowObject.transform.position.z);
				}
				
				// Progress per frame is dropSpeed × deltaTime, so a full lerp takes about
				// 1/dropSpeed seconds of unpaused time: about 2.9 s on Easy, 2.3 s on Medium and
				// 1.5 s on Hard.
				positionVal += dropSpeed * Time.deltaTime;
			}
			
			yield return new WaitForEndOfFrame ();
		}
	}
	
	
	
	/// <summary>
	/// Objs was collected.
	/// </summary>
	public void objectWasCollected (  )
	{
		//if not synced already then collect and launch into scorexplosion
		if ( hasBeenSynced == false && hasBeenTouched == false )
		{
			// Setting this first stops a second touch from scoring twice; an abandoned hold stays touched.
			hasBeenSynced = true;
			hasBeenTouched = true;
		
			// A held bubble is lifted to heldEventJumpYPoint and scored through heldEventBegun;
			// FixedUpdate starts timing the hold 0.1 s later.
			if ( isHeldEvent == true )
			{
				Debug.Log( "Held Event Collected!" );
				
				sliceTapText.gameObject.SetActiveRecursively(true);
				
				heldEventActionsBegun = true;
				PersistentGameplayData.lastGameEventsHit++;
				MusicEventHandler.totalEventsDropped ++;
				
				Vector3 temp = transform.position;
				temp.y = heldEventJumpYPoint;
				transform.position = temp;
				
				//launch the object and score
				if (heldEventBegun != null)
					heldEventBegun( PointValue, isShredEvent, gameObject );
					
				heldEventStartTime = Time.time + 0.1f;
			}
			else
			{
				//register point
				Game mainGameScript = FindObjectOfType(typeof(Game)) as Game;
				// A plain bubble scores at once and goes straight back to the pool.
				Instantiate( mainGameScript.collectedEventPrefab , transform.position, transform.rotation);
				
				if (WordSynced != null)
					WordSynced( PointValue );
					
				PersistentGameplayData.lastGameEventsHit++;
				MusicEventHandler.totalEventsDropped ++;

				shadowObject.transform.parent = gameObject.transform;
				eventHandler.returnObjectToEventPool( gameObject );
			}

		}
		
	}
	
	
	
	/// <summary>
	/// Objs left player.
	/// </summary>
	public void objectLeftPlayer (  )
	{
		// Letting go counts only during an active hold, after its end time is set and before that
		// time passes; a release in the first 0.1 s or after the end does nothing.
		if ( heldEventActionsBegun == true && heldEventEndTime > 0 && heldEventEndTime > Time.time )
		{
			if (heldEventEnded != null)
				heldEventEnded( PointValue, isShredEvent, gameObject );
				
			heldEventActionsBegun = false;
			
			sliceTapText.gameObject.SetActiveRecursively(false);

			// Clearing isHeldEvent lets objectCaptured remove the bubble later. Clearing
			// hasBeenSynced below puts the bubble back under the kill-line check and lets the fall
			// coroutine, if still running, move it again.
			isHeldEvent = false;
			
			//if started, means they failed it
			if ( hasBeenTouched == true )
			{
				hasBeenSynced = false;
				heldEventFailed = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// Objs captured aka hit by a obsticle.
	/// </summary>
	public void objectCaptured ()
	{
		//do nothing if a held object
		if (isHeldEvent && heldEventActionsBegun)
		{
			// Obstacles cannot remove a bubble while its hold is running.
			return;
		}
		else
		{
			MusicEventHandler.totalEventsDropped++;
			
			Game mainGameScript = FindObjectOfType(typeof(Game)) as Game;
			Instantiate( mainGameScript.obstacleHitPlayerEffectPrefab , transform.position, transform.rotation);
			
			Instantiate( destroyedByEnemyEffect , transform.position, transform.rotation);
		
			shadowObject.transform.parent = gameObject.transform;
			// WordMissed is raised after the bubble has been handed back to the pool.
			eventHandler.returnObjectToEventPool( gameObject );
			
			if ( WordMissed != null )
				WordMissed( PointValue, false );	
		}	
	}



	/// <summary>
	/// Gameplay was reset.
	/// </summary>
	void gameplayWasReset ()
	{
		// A reset returns the bubble and hides its shadow without reparenting it.
		eventHandler.returnObjectToEventPool( gameObject );
		
		shadowObject.transform.localScale = Vector3.zero;
	}



	/// <summary>
	/// Unlaunch this instance.
	/// </summary>
	void Unlaunch ()
	{
		// Stops FixedUpdate until InitObject sets launched again.
		launched = false;
	}
	


	/// <summary>
	/// rCalled when the object is destroyed.
	/// </summary>
	void OnDestroy (  )
	{
		//prevent errors
		beingDestroyed = true;
	}
	
	
	void OnTriggerEnter ( Collider other )
	{
		
		// A ripple removes the bubble with the hit effect but raises no miss and changes no
		// counters.
		if (other.gameObject.name == "RippleObject")
		{
			 Debug.Log ("Lyric hit by Ripple", gameObject);
			
			Game mainGameScript = FindObjectOfType(typeof(Game)) as Game;
			Instantiate( mainGameScript.obstacleHitPlayerEffectPrefab , transform.position, transform.rotation);
		
			shadowObject.transform.parent = gameObject.transform;
			eventHandler.returnObjectToEventPool( gameObject );
		}
	}
}

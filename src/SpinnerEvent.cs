/*
 * Runs one pooled spinner pickup. It falls from the spawner toward the sync point and grows as it
 * drops. If the player catches it above a fixed height, it slides side to side, flips direction
 * every one to two seconds, and pays PointValue every half second until its hold time runs out.
 * Pause, unpause and reset come in as static MusicEventHandler events. ObjSetup has to run before
 * InitObject, which reads the handler that ObjSetup finds, and outcomes go out through the static
 * spinner delegates before returnObjToPool hands the object back.
 */
using UnityEngine;

public class SpinnerEvent : MonoBehaviour {
	
	public delegate void spinnerEventAction();
	/// <summary>
	/// These three are raised when the player catches the spinner, drops it, or holds it for its
	/// full duration, and each is null-checked before it is raised.
	/// </summary>
	public static  spinnerEventAction spinnerHitPlayer;
	public static  spinnerEventAction spinnerLeftPlayer;
	public static  spinnerEventAction spinnerCompletedSuccessfully;

	public delegate void syncEvents(int scoreAmt);
	/// <summary>
	/// Raised every half second while the spinner is held, with PointValue as the score.
	/// </summary>
	public static syncEvents WordSynced;
	
	public bool debugSyncTiming;
	public ParticleSystem scoringParticles;
	
	/// <summary>
	/// World y read from the kill node in ObjSetup; a falling spinner at or below it counts as
	/// missed and is returned to the pool.
	/// </summary>
	private float killAtYPosition;
	
	private float totalDistance;
	private float timelapsed;
	private float currScalePercent;
	
	/// <summary>
	/// Seconds the spinner must be held, set by setSpinnerDuration and added to the catch time in
	/// objectWasCollected.
	/// </summary>
	private float spinnerDurationFromActivate;
	private float spinnerSuccessCompletionTime;
	private float nextSpinnerDirectionChangeTime;
	private float nextSpinnerPointEarnTime;
	
	public  float SyncDistance = 25f;
	private bool gameIsPaused;
	private bool beingDestroyed;
	
	private bool objIsInUse;
	private int PointValue;
	private bool spinnerInAction;
	/// <summary>
	/// A spinner whose y is below this height can no longer be caught.
	/// </summary>
	private float spinnerMissedByPosition = -48.68753f;
	private bool spinnerMovingLeft;
	/// <summary>
	/// Set when the player drops a caught spinner; it blocks a second catch until InitObject clears
	/// it.
	/// </summary>
	private bool spinnerWasDropped;
	
	private GameObject spawner;
	private GameObject syncer;
	private exSprite spinnerSprite;
	
	private MusicEventHandler eventHandler;
	
	private float dropSpeed;
	
	private Vector2 startScale = Vector2.zero;
	/// <summary>
	/// Sprite scale on reaching the sync point; startScale (zero) is the scale at the spawner.
	/// </summary>
	private Vector2 targetScale = new Vector2( 0.25f , 0.25f );
	
		
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable ()
	{
		// The same handlers are removed in OnDisable, so a disabled spinner does not react to
		// pause or reset.
		MusicEventHandler.gameWasPaused += gameWasPaused;
		MusicEventHandler.gameWasUnPaused += gameWasUnpaused;
		MusicEventHandler.gameplayWasReset += gameplayWasReset;
	}
	
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable ()
	{
		MusicEventHandler.gameWasPaused -= gameWasPaused;
		MusicEventHandler.gameWasUnPaused -= gameWasUnpaused;
		MusicEventHandler.gameplayWasReset -= gameplayWasReset;
	}
	
	
	
	/// <summary>
	/// Objs setup. called as soon as the object is born.
	/// </summary>
	public void ObjSetup ()
	{
		if ( beingDestroyed == true )
			return;
			
		// Scene objects are looked up by name; if any named object is missing, the chained member
		// access throws NullReferenceException.
		eventHandler = GameObject.Find( "EventHandler" ).GetComponent<MusicEventHandler>();		
		
		killAtYPosition = GameObject.Find( "Node_EventKillPoint_Words" ).transform.position.y;
		
		spawner = GameObject.Find( "Spawner" );
		syncer = GameObject.Find( "DesiredSyncPosition" );
		
		// Vertical span from spawner to sync point, used in FixedUpdate to turn the current height
		// into a scale factor.
		totalDistance = spawner.transform.position.y - syncer.transform.position.y;
		
		scoringParticles.Stop();
		
		spinnerSprite = transform.FindChild( "Spinner Sprite" ).GetComponent<exSprite>();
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
	/// Sets the spinner duration.
	/// </summary>
	/// <param name="durationTime">Duration time.</param>
	public void setSpinnerDuration ( float durationTime )
	{
		spinnerDurationFromActivate = durationTime;
	}
	
	
	/// <summary>
	/// Inits the object.
	/// </summary>
	public void InitObject ()
	{
		if ( beingDestroyed == true )
			return;
		
		// Drop speed is copied at activation, so later changes on the handler do not affect a
		// spinner already in play.
		dropSpeed = eventHandler.dropSpeed;
			
		spinnerInAction = false;
		spinnerWasDropped = false;
		
		spinnerSuccessCompletionTime = 0f;
		nextSpinnerDirectionChangeTime = 0f;
		// A zero payout time means the first payout fires on the first step after a catch.
		nextSpinnerPointEarnTime = 0f;
		
		scoringParticles.Stop();
		
		objIsInUse = true;
	}



	/// <summary>
	/// Sets the point loss value.
	/// </summary>
	/// <param name="points">Points.</param>
	public void setPointLossValue ( int points )
	{
		// Writes the same field as setPointValue, so whichever setter runs last decides the amount
		// paid per tick.
		PointValue = points;
	}
	
	
	
	/// <summary>
	/// R called every XXms in order to control the speed of the game.
	/// </summary>
	void FixedUpdate ()
	{
		// While skipped, a caught spinner's completion deadline moves 0.03 s later on each fixed
		// step, so skipped steps do not use up the hold time.
		if ( beingDestroyed == true || gameIsPaused == true || objIsInUse == false )
		{
			if ( spinnerInAction == true )
				spinnerSuccessCompletionTime += 0.03f;
				
			return;
		}
		
		// Nothing moves until the song start time set on the handler has passed.
		if ( eventHandler.beginSongAtTime < Time.time )
		{
			if ( spinnerInAction == true )
			{
				// The spinner is caught and its deadline has passed: report success, spawn the
				// collect effect and return to the pool.
				if ( spinnerSuccessCompletionTime < Time.time )
				{
					Debug.Log ( "Spinner - Player successfully completed the spinner!" );
					
					if ( spinnerCompletedSuccessfully != null )
						spinnerCompletedSuccessfully();
				
					Game mainGameScript = FindObjectOfType(typeof(Game)) as Game;
					Instantiate( mainGameScript.collectedEventPrefab , transform.position, transform.rotation);
				
					returnObjToPool();
				}
				else
				{
					if ( nextSpinnerDirectionChangeTime < Time.time )
						setSpinnerMoveDirection();
					
					if ( spinnerMovingLeft == true )
					{
						// Sideways speed per step is dropSpeed × 10 × fixedDeltaTime; for example,
						// speed 0.4 with a 0.02 s step moves 0.08 units. Inside FixedUpdate,
						// Time.deltaTime equals the fixed step, so the sprite turns 70 degrees per
						// second, one way when moving left and the other way when moving right.
						transform.Translate( new Vector3(-dropSpeed / 1f * 10f * Time.fixedDeltaTime , 0f , 0f) );
						spinnerSprite.transform.Rotate( new Vector3 ( 0f , 0f , 70f * Time.deltaTime ) );
					}
					else
					{
						transform.Translate( new Vector3( dropSpeed / 1f * 10f * Time.fixedDeltaTime , 0f , 0f) );
						spinnerSprite.transform.Rotate( new Vector3 ( 0f , 0f , -70f * Time.deltaTime ) );
					}
						
					// Pays PointValue and then waits 0.5 s, so a 3 s hold pays about six or seven
					// times.
					if ( nextSpinnerPointEarnTime < Time.time )
					{
						nextSpinnerPointEarnTime = Time.time + 0.5f;
						WordSynced( PointValue );
					}
				}
			}
			else
			{
				// The factor is 1 at the spawner and 0 at the sync point, so the Lerp grows the
				// sprite from zero to 0.25 and gives 0.125 halfway down. Below the sync point the
				// factor goes negative, Vector3.Lerp clamps it, and the full size holds.
				float distanceFromSpawner = transform.position.y - syncer.transform.position.y;
				currScalePercent = distanceFromSpawner / totalDistance;
				spinnerSprite.transform.localScale = Vector3.Lerp( targetScale , startScale , currScalePercent );
			
				// Falls by dropSpeed × 10 × fixedDeltaTime each step.
				transform.Translate( new Vector3( 0 , -dropSpeed * 10f * Time.fixedDeltaTime , 0) );
				
				//if missed (y pos below a certain point)
				if ( transform.position.y <= killAtYPosition )
				{
					Game mainGameScript = FindObjectOfType(typeof(Game)) as Game;
					Instantiate( mainGameScript.obstacleHitPlayerEffectPrefab , transform.position, transform.rotation);

					
					returnObjToPool();
				}
			}
		}
	}
	
	
	private void setSpinnerMoveDirection ()
	{
		// Each call flips the direction and schedules the next flip 1 to 2 seconds later.
		nextSpinnerDirectionChangeTime = Time.time + Random.Range(1f, 2f);
		spinnerMovingLeft = !spinnerMovingLeft;
	}

	
	/// <summary>
	/// Objs set inactive.
	/// </summary>
	public void returnObjToPool ()
	{		
		scoringParticles.Stop();
		
		objIsInUse = false;
		// objIsInUse is cleared here, so FixedUpdate ignores the object until InitObject runs
		// again.
		eventHandler.returnObjectToEventPool( gameObject );
	}
	
	
	
	/// <summary>
	/// Objs was collected.
	/// </summary>
	public void objectWasCollected ()
	{
		// A catch is accepted only while the spinner is above spinnerMissedByPosition, not already
		// held and not dropped earlier.
		if ( transform.position.y >= spinnerMissedByPosition && spinnerInAction == false && spinnerWasDropped == false )
		{
			Debug.Log( "Spinner - Player Caught the Spinner!" );
			
			if ( spinnerHitPlayer != null )
				spinnerHitPlayer();
			
			// Deadline = catch time + duration: caught at 12 s with a 3 s duration, it completes
			// after 15 s, or later if steps were skipped.
			spinnerSuccessCompletionTime = Time.time + spinnerDurationFromActivate;
			
			spinnerInAction = true;
			scoringParticles.Play();
			
			// Starts the side-to-side motion; the first flip is relative to whatever direction was
			// left from the previous use.
			setSpinnerMoveDirection();
		}
	}
	
	
	
	/// <summary>
	/// Objs left player.
	/// </summary>
	public void objectLeftPlayer ()
	{
		// Only a held spinner can be dropped. Dropping stops scoring and blocks a re-catch, so
		// FixedUpdate goes back to the falling branch until the kill height.
		if ( spinnerInAction == true )
		{
			Debug.Log ( "Spinner - Player Dropped the Spinner!" );
			
			if ( spinnerLeftPlayer != null )
				spinnerLeftPlayer();
				
			spinnerWasDropped = true;
			spinnerInAction = false;
			scoringParticles.Stop();


		}
		
	}



	/// <summary>
	/// Game was paused.
	/// </summary>
	void gameWasPaused ()
	{
		gameIsPaused = true;
	}



	/// <summary>
	/// Game was unpaused.
	/// </summary>
	void gameWasUnpaused ()
	{
		gameIsPaused = false;
	}
	
	
	
	/// <summary>
	/// Gameplay was reset.
	/// </summary>
	void gameplayWasReset ()
	{
		// A reset sends the spinner back to the pool whatever its state.
		returnObjToPool();

	}
	
	
	
	/// <summary>
	/// R called when the object is destroyed.
	/// </summary>
	void OnDestroy ()
	{
		// This flag is checked by ObjSetup, InitObject and FixedUpdate so a destroyed spinner does
		// no more work.
		beingDestroyed = true;
		
		if ( gameObject.GetComponent<EasyMotion2D.SpriteAnimation>() != null )
			gameObject.GetComponent<EasyMotion2D.SpriteAnimation>().Stop();
	}
	
	
}

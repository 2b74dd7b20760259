/*
 * Runs one song of gameplay: it loads the song's audio clip and event data, starts the music after
 * a short delay, and on each fixed step launches the next song event from pooled objects, so the
 * event falls from the spawner and reaches the sync position at its time in the music. Update
 * drives the start delay, the fade-out at 87 seconds, the pause button state, the song-end game
 * over and the resume countdown. Button methods handle pause, the purchase screens, restart and
 * quit, and announce them through static events. Restart rebuilds the pool and runs initialization
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;

/// <summary>
/// Several inspector references, such as the song title displays, starsEarnedDisplay,
/// pauseButtonSprite, PauseResumeCountdownObj and helpMenuRoot, are used without null checks, so
/// they must be assigned in the scene.
/// </summary>
public class MusicEventHandler : MonoBehaviour {
	/// <summary>
	/// Signature shared by the static events below; handlers take no arguments, so listeners read
	/// any state they need from static fields.
	/// </summary>
	public delegate void musicEventAction ();
	/// <summary>
	/// Set true in OnEnable and false in OnDisable, so it follows whether this component is
	/// enabled, not whether audio is sounding.
	/// </summary>
	public static bool isPlayingSong;
	
	/// <summary>
	/// Raised by pauseGameButtonPressed and by both purchase-screen coroutines, each time after
	/// gameIsPaused has been set and before the music is paused.
	/// </summary>
	public static event musicEventAction gameWasPaused;
	/// <summary>
	/// Raised when the resume countdown finishes, and also during a restart before the pool is torn
	/// down.
	/// </summary>
	public static event musicEventAction gameWasUnPaused;
	/// <summary>
	/// Raised by the restart button before scores, statistics and the pool are reset.
	/// </summary>
	public static event musicEventAction gameplayWasReset;
	/// <summary>
	/// Raised at the end of DoInit, just before songInitialized lets events start dropping.
	/// </summary>
	public static event musicEventAction gameplayBegun;
	public static event musicEventAction showHelpDialog;
	
	public bool QueueTrueWantCooldown = false;
	
	public GameObject musicPlayerObj;
    private string songName;
    public AudioSource musicPlayer;
    public GameObject eventPool;
    public GameObject bubblePrefab;
    public GameObject bubbleIconPrefab;
    public GameObject obstaclePrefab;
    public GameObject eventHitGroundPrefab;
    public GameObject spinnerPrefab;

    /// <summary>
    /// Per-difficulty speeds chosen in DoInit. CalculateDropSpeedOffset later overwrites dropSpeed
    /// with its own per-difficulty values, so these only shape the first travel-time estimate made
    /// in DoInit.
    /// </summary>
    public float easyDropSpeed = 8.0f;
    public float mediumDropSpeed = 9.0f;
    public float hardDropSpeed = 10.0f;

    /// <summary>
    /// Start sets this to a negative time, which is earlier than any value Time.time can have.
    /// </summary>
    public static float stunnedAtTime;
	
	/// <summary>
	/// Static so other components can read it. Update recomputes it on each unpaused frame: true
	/// only while the music is playing and at least 3.5 seconds in. pauseGameButtonPressed refuses
	/// to pause without it.
	/// </summary>
	public static bool canPauseTheGame = false;
    
    public GameObject activeMonster;
    
    public GameObject monsterStartNode;
    public GameObject bulletPurchaseScreen;
    public GameObject powerupPurchaseScreen;
    public GameObject standardEventHitGround;
    public GameObject goldEventHitGround;
    public GameObject playerCollectedImpulseWant;
    public GameObject playerCollectedTrueWant;
    public GameObject playerCollectedAnyWantScoreEffect;
    public GameObject playerCollectedTrueWantScoreEffect;
    
    public exSpriteFont ArtistNameDisplay;
    public exSpriteFont ByTextDisplay;
    public exSpriteFont SongTitleDisplay;
    
    public List<string> currentImpulseWantIconList;
    public songIconAtlas songIconAtlasData;
    
    /// <summary>
    /// Time at which the resume countdown ends; zero means no countdown is running. Update only
    /// looks at it while the game is paused.
    /// </summary>
    private float unpauseAtTime;
    /// <summary>
    /// Time at which Update starts the music. While it is above zero, Update does nothing else that
    /// frame. DoInit sets it 1.5 seconds ahead, or to the current time on a restart.
    /// </summary>
    public float beginSongAtTime;
    
    // CONNECTIONS BACK TO SCENE
    private GameObject spawnerObject;
    private GameObject syncObject;
    private SpawnerMover spawnerMoverObj;
	
	private ComboBar comboBarObject;
	public bool sceneEndTransitionBegun;
	
	public bool trueWantIconCaught;
	public int currStarsEarnedInSong;
	public exSpriteFont starsEarnedDisplay;
	
	public Texture2D iconAtlasImage;
	
	public exSpriteFont PauseResumeCountdownObj;
   
    // INIT 
    public SongData currentSongData;
    /// <summary>
    /// Taken from PersistentGameplayData.currentSongData at each init; a restart rebuilds the event
    /// list from it, so the live copy never carries events left over from the previous run.
    /// </summary>
    private SongData currSongDataBackup;
    /// <summary>
    /// Update treats a stopped player as the end of the song only after this is true, so the
    /// silence before the first Play does not end the game.
    /// </summary>
    private bool songPlayingStarted;
    private bool gameIsOver;
    private bool gameIsPaused;
    /// <summary>
    /// Number of lyric and icon events. DoInit takes this count before ObstacleGenerator runs.
    /// </summary>
    public static int TotalEventCountBeforeObstacleGeneration;
    
    private bool sceneFirstLoadComplete;
    private bool musicIsFadingOut;
    
    public UIController uiController;
    
    public AudioClip shieldActivateSound;
    
    private GameObject colliderBody;
    
    private bool eventPoolPopulated;
    private bool iconAtlasGenerated;
    
    public UISprite pauseButtonSprite;
    
    private bool gameplayResetActive;
    
    public GameObject POWERUP_HUD_DISPLAY;
    
    private MonsterMain monsterMain;
    
    public UILabel earlyGameEndLabel;
    public static bool declinedEarlyEnd;
    public static bool metGoalAtSixySeconds;
    
    public GameObject[] displayIconObjs;
    public GameObject[] displayStarObjs;
    public GameObject trueIconObj;
    public GameObject trueStarObj;
    public exSpriteFont requestTextFontObj;
    
    private float nextLerpValue;
   	private float currentLerpValue;
	
	/// <summary>
	/// Distance an event covers per second. CalculateDropSpeedOffset sets it to eventTravelDistance
	/// / eventTravelTime, which reduces to dropSpeed * 11; a dropSpeed of 8 gives 88 units per
	/// second.
	/// </summary>
	public float eventSpeedPerSecond = 0;
	/// <summary>
	/// Latest event time that may be launched this step: the music time plus the travel time, or a
	/// fixed 5 for early events.
	/// </summary>
	private float offsetTime = 0;
	/// <summary>
	/// Vertical distance from the spawner down to the sync position, measured in world units.
	/// </summary>
	private float eventTravelDistance = 0;
	public float dropSpeed = 8.0f;
	/// <summary>
	/// Seconds an event takes to fall from the spawner to the sync position. For example, a
	/// distance of 44 with dropSpeed 8 gives 44 / (8 * 11) = 0.5 s.
	/// </summary>
	private float eventTravelTime = 0;
	/// <summary>
	/// Makes CalculateDropSpeedOffset run only once per song. beginSongPlay clears it after a
	/// pause-menu restart, so the next step measures the positions again.
	/// </summary>
	private bool offsetCalculated = false;
	/// <summary>
	/// Point values sent to icon and lyric events when they are launched.
	/// </summary>
	public int iconPointValue = 50;
	public int lyricPointValue = 10;
	
	public static bool showingBP;
	public static bool showingBPFromMenu;
	public static bool showingPP;
	public static bool showingPPFromMenu;
	
	public GameObject helpMenuRoot;
	
	/// <summary>
	/// Each kind of pooled object has an available list and an in-use list. The getAvailable
	/// methods move the first available object to in-use, and returnObjectToEventPool moves it
	/// back, matching the object by its name.
	/// </summary>
	private List<GameObject> availableBubbleEventObjects = new List<GameObject>();
	private List<GameObject> inUseBubbleEventObjects = new List<GameObject>();
	private List<GameObject> availableTextEventObjects = new List<GameObject>();
	private List<GameObject> inUseTextEventObjects = new List<GameObject>();
	private List<GameObject> availableObstacleEventObjects = new List<GameObject>();
	private List<GameObject> inUseObstacleEventObjects = new List<GameObject>();
	private List<GameObject> availableSpinnerEventObjects = new List<GameObject>();
	private List<GameObject> inUseSpinnerEventObjects = new List<GameObject>();
	private List<GameObject> availableIconEventObjects = new List<GameObject>();
	private List<GameObject> inUseIconEventObjects = new List<GameObject>();
	private List<GameObject> availableEventHitGroundObjects = new List<GameObject>();
	private List<GameObject> inUseEventHitGroundObjects = new List<GameObject>();
	private List<GameObject> availableGoldEventHitGroundObjects = new List<GameObject>();
	private List<GameObject> inUseGoldEventHitGroundObjects = new List<GameObject>();
	
	/// <summary>
	/// Gaps passed to ObstacleGenerator for easy, medium and hard difficulty.
	/// </summary>
	private float obstacleGap_Easy = 1.4f;
	private float obstacleGap_Medium = 0.6f;
	private float obstacleGap_Hard = 0.6f;
	
	private bool checkThisFrame;
	
	// Power Up Hack
	
	public GameObject[] sceneObjectsToDeleteForMonstersWithNoPowerup = new GameObject[1];
	
	// Shake
	
	private float LowPassFilterFactor;
	
	/// <summary>
	/// With 1/60 s per update and a one-second kernel, the factor is about 0.0167, so each filter
	/// call moves the smoothed value about 1.7% of the way toward the current reading.
	/// </summary>
	private float AccelerometerUpdateInterval = 1.0f / 60.0f;
	private float LowPassKernelWidthInSeconds = 1.0f;
	
	private float shakeDetectionThreshold = 1.1f;
	
	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 deltaAcceleration = Vector3.zero;
	
	/// <summary>
	/// Exponential smoothing. Each call blends lowPassValue toward Input.acceleration by the fixed
	/// factor, so the result follows slow changes such as gravity and lags behind quick jolts.
	/// </summary>
	private Vector3 LowPassFilterAccelerometer() 
	{
		LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
		return lowPassValue;
	}
	
	/// <summary>
	/// Selects which of the two ComboBar.GameOver calls Update makes at the end of the song.
	/// </summary>
	private bool fakeAWin;
	
	private float lastdeltaCheck = 0.0f;
	
	private float deltaValue;
    
    // SONG LOAD INFO
    private bool songInitialized = false;
    
    /// <summary>
    /// Set by the restart button. It blocks event processing until beginSongPlay has started the
    /// music again, and beginSongPlay then clears it together with offsetCalculated.
    /// </summary>
    private bool restartingFromPauseMenu;
    
    /// <summary>
    /// Denominator for the percent and perfect goals in LevelGoalMet; it is reset in Start and on
    /// restart.
    /// </summary>
    public static int totalEventsDropped = 0;
    
	/// <summary>
	/// Clears per-song static state first, because static fields keep their values across scene
	/// loads, and then starts the initialization coroutine.
	/// </summary>
	void Start() 
	{
        declinedEarlyEnd = false;
        totalEventsDropped = 0;
        
        stunnedAtTime = -50;
		
		if (GameObject.Find("BackgroundStateContainer") != null)
		{
			StartCoroutine(GameObject.Find("BackgroundStateContainer").GetComponent<MultiplierStateManager>().GetCameraForSpriteObjects());
		}
		
		
		PersistentGameplayData.didFailCurrentSong = false;
		
		// Seeds the filter with the current reading, so the first shake check does not mistake the
		// jump from zero for a shake.
		lowPassValue = Input.acceleration;
		
		helpMenuRoot.SetActive(false);
		
		Application.targetFrameRate = 50;
		
        InitSong();
	}
	
	// SHAKE
	
	private bool CheckForShaking() 
	{
		// The setting defaults to "On". When it is off, the method returns false without calling
		// the filter, so the smoothed value stops updating.
		if (PlayerPrefs.GetString("ShakeEnabled", "On") == "On")
		{
			Vector3 currentAccelerometerEvent = Input.acceleration;
			
			// Threshold is 4 - 3 * sensitivity: sensitivity 1 gives 1.0, 0.5 gives 2.5, and 0
			// gives 4. A higher sensitivity therefore lowers the bar for a shake.
			shakeDetectionThreshold = 4.0f - (PlayerPrefs.GetFloat("ShakeSensitivity", 1.0f) * 3);
			
			// The shake is the part of the reading the smoothed value has not caught up with. The
			// filter is advanced in the same expression, after the current reading has been
			// sampled.
			deltaAcceleration = currentAccelerometerEvent - LowPassFilterAccelerometer();
			
			// Comparing the squared length avoids a square root. A sensitivity-1 threshold of 1.0
			// means a jolt of at least 1 g.
			if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
			{
				return true;
			}
		}
		
		return false;	
	}
	
	void OnGUI() 
	{
	}
	
	// INIT
				
	private void InitSong()
	{
		// Entry point for both the first load and a restart. The restart path comes back here
		// after destroying the pool.
		StartCoroutine(DoInit());
	}
	
	/// <summary>
	/// Runs over several frames. It waits for the monster and the sync marker to exist, builds the
	/// song's working data and pools, sets timing, and only then sets songInitialized, which lets
	/// FixedUpdate start dropping events.
	/// </summary>
	private IEnumerator DoInit()
	{
		Debug.Log("--- Initializing Song.");

		// The one-frame wait happens only on the first load; a restart skips it.
		if (!sceneFirstLoadComplete)
		{
			sceneFirstLoadComplete = true;
            declinedEarlyEnd = false;
            yield return new WaitForEndOfFrame();
		}
		
		PersistentGameplayData.hitObstacleDuringSong = false;
				
		// DoGenerateMonster may have to load the prefab from a bundle first, so the loop below
		// polls once per frame until the instance exists.
		if (activeMonster == null)
		{
			// Player monster didn't grab monster in the main menu for some reason
			generateMonster();
		}
		
		while (activeMonster == null)
		{
			Debug.Log("Wait for monster to spawn...");
			yield return new WaitForEndOfFrame();
		}
		spawnerObject = GameObject.Find("Spawner");
	    spawnerMoverObj = spawnerObject.GetComponent<SpawnerMover>();
		musicPlayerObj = GameObject.Find("MusicPlayer");
		
		comboBarObject = GameObject.Find("ComboBar").GetComponent<ComboBar>();
		starsEarnedDisplay.text = "0";
		
		spawnerMoverObj.setFirstPosition();
		
		/////////////////////////
		// Get Music Player
		
	    this.musicPlayer = musicPlayerObj.GetComponent<AudioSource>();
		BundleManager bundleMan = BundleManager.Instance;
		
		// Only logged. If the clip is also missing from the player, Instantiate below receives
		// null.
		if (bundleMan.bundleSongFile == null)
		{
			Debug.LogError("bundleMan.bundleSongFile IS NULL !!!!! AudioClip was not assigned from the bundle properly.");
		}
		
		// On a restart the player keeps the clip it already has, so the bundle clip is
		// instantiated only once.
		if (musicPlayer.clip == null)
		{
			
			AudioClip currentAudio = (AudioClip) Instantiate(bundleMan.bundleSongFile);
			// Instantiate appends "(Clone)" to the name. The bundle clip's name is restored
			// because songName is read from the clip.
			if (currentAudio.name.Contains("(Clone)"))
			{
				Debug.Log("Removing \"Clone\" from audio file name.");
				currentAudio.name = bundleMan.bundleSongFile.name;
			}
			
		    musicPlayer.clip = currentAudio;
		}
	    
		if (musicPlayer.clip == null)
		{
			Debug.LogWarning("Audio Clip still didnt get assigned.");
		}
		
		songName = musicPlayer.clip.name;
		Debug.Log("Playing AudioFile named: " + songName);
		
		// Refreshed on every init, so a restart copies from whatever the shared data holds at that
		// moment.
		currSongDataBackup = PersistentGameplayData.currentSongData;
		
		Debug.LogWarning(" <('.'<)  PersistentGameplayData.currentSongData at gameplay start = " + PersistentGameplayData.currentSongData);
	    
		// First load: clones the shared song data into a new object under the gameplay container,
		// so launching events changes the clone and leaves the shared data alone.
		if (currentSongData == null)
		{	
			currentSongData = Instantiate(currSongDataBackup) as SongData;
			currentSongData.name = "Current Song Data";
			currentSongData.transform.parent = GameObject.Find ("Gameplay Container").transform;
	       	
	       	currentSongData.livingEvents.Clear();
	        currentSongData.nextEvent = 0;
		}
		else 
		{
		   	// Restart: clears the living events and rewinds to the first event.
		   	currentSongData.livingEvents.Clear();
	        currentSongData.nextEvent = 0;
			// A restart starts again from the song's own events, without the obstacles generated last time.
			currentSongData.events = new List<SongEvents>(currSongDataBackup.events);
		}
	    
		ArtistNameDisplay.text = currentSongData.artistName;
		ByTextDisplay.text = "By";
		SongTitleDisplay.text = currentSongData.songName;
		// Plays the animation on the parent of the artist display, which shows the artist and
		// title.
		ArtistNameDisplay.transform.parent.gameObject.animation.Play();
		
		Debug.Log("currentImpulseWantIconList now contains " + currentImpulseWantIconList.Count);
	    
		// Set again here so both branches above leave playback at the first event.
		currentSongData.nextEvent = 0;
	
	    if (activeMonster != null) 
		{
	        // The pool is built once per run; restart clears eventPoolPopulated so it is rebuilt
	        // after being destroyed.
	        if (!eventPoolPopulated)
			{
				eventPoolPopulated = true;
	        	populateEventPool();
			}
	    }
	    
		Debug.Log("first after currentimpulse");
	    
	    // The icon atlas is built once per scene, and a restart reuses it.
	    if (!iconAtlasGenerated)
		{
			songIconAtlasData = DynamicAtlasGenerator.SetupIconSpritesForSong(currentSongData);
			iconAtlasGenerated = true;
		}
	    
		
		Debug.Log("ICON TEXTURES UNLOADED");
	    
	    // Counted from the shared song data, before obstacles are generated.
	    TotalEventCountBeforeObstacleGeneration = countScorableEventsInCurrentSong();
	    
	    if (GamePlayEventController.obstaclesEnabled)
		{
	    	ObstacleGenerator.GenerateObstacles(obstacleGap_Easy, obstacleGap_Medium, obstacleGap_Hard);
		}
	    
		Debug.Log("third after currentimpulse");
	    
	    monsterMain = FindObjectOfType(typeof(MonsterMain)) as MonsterMain;
	    
		Debug.Log("fourth after currentimpulse");
	    
	    ShowMonsterWantAndMoodDisplay();
		
		Debug.Log("fifth after currentimpulse");
		
	    Metrics.SongPlayed(currentSongData.songID);
		
		PauseResumeCountdownObj.text = "";
	    
		// A difficulty outside these three cases leaves dropSpeed unchanged.
		switch (DifficultyManager.currentDifficulty)
		{
		case DifficultyManager.GameDifficulty.Easy:
			dropSpeed = easyDropSpeed;
			break;
		case DifficultyManager.GameDifficulty.Medium:
			dropSpeed = mediumDropSpeed;
			break;
		case DifficultyManager.GameDifficulty.Hard:
			dropSpeed = hardDropSpeed;
			break;
		}
		
		Debug.Log("sixth after currentimpulse");
		
		// Polls once per frame until the sync marker exists, because the travel distance below
		// needs its position.
		while (GameObject.Find("DesiredSyncPosition") == null)
		{
			yield return new WaitForEndOfFrame();
		}
		if (syncObject == null)
		{
			syncObject = GameObject.Find("DesiredSyncPosition");
		}
		
		Vector3 syncPos = syncObject.transform.position;
		Vector3 spawnerPos = spawnerObject.transform.position;
	
		eventTravelDistance = spawnerPos.y - syncPos.y;
		// First travel-time estimate. CalculateDropSpeedOffset repeats this with its own speeds
		// the first time events are processed.
		eventTravelTime = eventTravelDistance / (dropSpeed * 11.0f);
		
		Debug.Log("seventh after currentimpulse");
		
		if (activeMonster != null)
		{	
			// A restart starts the music at the next Update; the first load waits 1.5 seconds.
			if (gameplayResetActive)
			{
				beginSongAtTime = Time.time;	
			}
			else
			{
	        	beginSongAtTime = Time.time + 1.5f;
			}
		}
		
		Debug.Log("eighth after currentimpulse");
		
		if (gameplayBegun != null)
		{
			gameplayBegun();
		}
		
	    songInitialized = true;
	    
		Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^    ----songInitialized = " + songInitialized + " and Music Player's Audio File Length in Seconds is: " + musicPlayer.clip.length);
	}
	
	/// <summary>
	/// Counts lyric and icon events in the shared song data, which are the events that can be
	/// scored; returns 0 when that data or its event list is null.
	/// </summary>
	public static int countScorableEventsInCurrentSong()
	{
		if (PersistentGameplayData.currentSongData != null && PersistentGameplayData.currentSongData.events != null)
		{
			int sum = 0;
			
			for (int i = 0; i < PersistentGameplayData.currentSongData.events.Count; i++)
			{
				if (PersistentGameplayData.currentSongData.events[i].objectType == SongEvents.objectTypes.Lyric 
					|| PersistentGameplayData.currentSongData.events[i].objectType == SongEvents.objectTypes.Icon)
				{
					sum++;
				}
			}
			
			return sum;
		}
		
		return 0;
	}
    
    //INIT END
    
    void OnEnable() 
	{
		// The subscriptions below are made on the static events of other classes, which keep
		// references to this instance, so OnDisable removes each one.
		isPlayingSong = true;
		
		Debug.Log("Gameplay started.");
		ComboBar.gameOver += OnGameOver;
        UIController.activateMonsterShield += shieldActivated;   
        MonsterMain.playerUsedPowerUp += CheckPowerupTimeLimit;
	}
	
	void OnDisable() 
	{
		isPlayingSong = false;
		
		Debug.Log("Gameplay ended.");
		
		ComboBar.gameOver -= OnGameOver;
		MonsterMain.playerUsedPowerUp -= CheckPowerupTimeLimit;
		UIController.activateMonsterShield -= shieldActivated;
	}	
	
	private void shieldActivated()
   	{
    }
    
    // END GAME
    
    private void OnGameOver() 
	{	
        // From here on ProcessEvents stops launching events.
        gameIsOver = true;
    }
    
    //UPDATE
    
    public void fadeOutMusic()
	{
        // Update then lowers the volume each frame and stops the player once it reaches zero.
        musicIsFadingOut = true;
    }
    
    /// <summary>
    /// Plays the mood animation after the delay; the null check covers a monster that was destroyed
    /// during the wait.
    /// </summary>
    private IEnumerator PlayMonsterAnimationWithDelay(float time)
    {
    	yield return new WaitForSeconds(time);
        if (activeMonster != null) 
		{
	        activeMonster.GetComponent<MonsterMain>().playMoodAnimation();
	    }
    }
    
    /// <summary>
    /// Started by Update when beginSongAtTime passes. If the game is paused it waits, then applies
    /// the volume setting, plays from the start, and sets songPlayingStarted so that a later stop
    /// counts as the end of the song.
    /// </summary>
    private IEnumerator beginSongPlay()
	{
	    while (gameIsPaused)
		{
			Debug.Log("Waiting while game is paused...");
			yield return new WaitForEndOfFrame();
		}
		
		PlayerPrefs.SetString("Has Played a Song", "true");
		PlayerPrefs.SetString("LastGenrePlayed", PersistentGameplayData.currentSongData.songGenre);
		
		// Volume is set here because the fade-out lowers it and a restart must begin at full
		// setting.
		musicPlayer.volume = PlayerPrefs.GetFloat("GamePlayVolume", 1.0f);
		musicPlayer.pitch = 1.0f;
        Debug.Log("-----PRERUN LENGTH: " + musicPlayer.clip.length);
        Debug.Log(currentSongData.events.Count + " events in this song. Starting music now.");
        musicPlayer.Play();
		songPlayingStarted = true;
		Debug.Log("---- STARTED PLAYING SONG");
        StartCoroutine(PlayMonsterAnimationWithDelay(1.6f));
		
		// The screen fade runs only on the first start; a restart clears the reset flag instead,
		// so the next restart is handled the same way.
		if (!gameplayResetActive)
		{
		        GameObject.Find("Fade Plane").GetComponent<ScreenFadeControl>().toggleFadeOut();
		}
		else
		{
			 gameplayResetActive = false;
		}
		
		// Lets ProcessEvents run again, and makes it measure the drop timing afresh against the
		// restarted music.
		if (restartingFromPauseMenu)
		{
			restartingFromPauseMenu = false;
			offsetCalculated = false;
		}
	}

	/// <summary>
	/// Checks input for the shield and processes at most one song event per fixed step. The S key
	/// triggers the shield without the cooldown and pause checks that the shake path applies.
	/// </summary>
	private void FixedUpdate() 
	{
		if (Input.GetKeyDown(KeyCode.S))
		{
			uiController.hud_activateMonsterShieldwithShake();
		}
		
		if (CheckForShaking())
		{
			// The shake path requires the monster's next allowed shield time to be zero and the
			// game not to be paused.
			if (monsterMain != null && monsterMain.nextMonsterShieldAllowedTime == 0 
				&& !gameIsPaused)
			{
				uiController.hud_activateMonsterShieldwithShake();
			}
		}
		
		ProcessEvents();
	}
		
	// Early Game End Clicks
	
	private void Accept_EarlyGameEnd()
	{
	  	// Sets songPlayingStarted and clears the pause, because Update only checks for the song's
	  	// end while unpaused. On the next frame the stopped player then leads to GameOver.
	  	if (musicPlayer != null)
	    {
			// Stop Song
			musicPlayer.Stop();
	        songPlayingStarted = true;	
			gameIsPaused = false;
	    }	
	}
	
	/// <summary>
	/// Starts the same three-second countdown as the play button; declinedEarlyEnd records the
	/// choice for the rest of the run.
	/// </summary>
	private void Decline_EarlyGameEnd()
	{
		unpauseAtTime = Time.time + 3;
		declinedEarlyEnd = true;
		
	}
	
	// Level Goal
	
	private bool LevelGoalMet()
	{
		// Basically break this completionRequirement string into separate strings
		string[] reqs = GamePlayEventController.completionRequirement.Split(new char[1] { '|' });
    	
    	// Loop through each string
    	foreach(string req in reqs )
    	{
    		// Requirements are separated by '|'. A "Complete" token returns at once either way, so
    		// tokens after it are not checked.
    		if (req == "Complete")
    		{
				if (musicPlayer.time >= 87.0f)
					return true;
				else
					return false;
    		}
    		else if (req.StartsWith("Percent="))
    		{
    			// Drops the 8 characters of "Percent=", so "Percent=80" gives 80. Convert.ToSingle
    			// throws on text that is not a number.
    			string text = req.Remove(0, 8);
    			float per = Convert.ToSingle(text);
				// Hits as a floored percentage of events dropped: 45 hits of 50 gives 90. With
				// nothing dropped, any hits give infinity, clamped to 100, while zero hits give
				// NaN, which fails the comparison below.
				float calculation = Mathf.Clamp(Mathf.Floor(((float)PersistentGameplayData.lastGameEventsHit / (float)totalEventsDropped) * 100f), 0, 100);
    			if (musicPlayer != null && musicPlayer.time >= 87.0f)
    			{
    				if (calculation >= per)
					{
						Debug.Log("Reached the goal for percentage.");
	    				return true;
					}
				}
    			
    		}
    		else if (req.StartsWith("Streak="))
    		{
    			// Drops the 7 characters of "Streak=". Convert.ToInt16 throws on text that is not
    			// a number or is above 32767.
    			string text = req.Remove(0, 7);
				if (PersistentGameplayData.currentSongLiveStreak >= Convert.ToInt16(text) && musicPlayer.time >= 87.0f)
				{
					Debug.Log("Reached the STREAK goal of " + text);
					return true;
				}
    		}
    		else if (req == "Perfect")
    		{
    			if (musicPlayer != null && musicPlayer.time >= 87.0f)
				{
					Debug.Log("Have we gotten a perfect? " + comboBarObject.hitEvents + "/" + totalEventsDropped);
					// A perfect needs the combo bar's hit count to reach the number of events
					// dropped.
					if (comboBarObject.hitEvents >= totalEventsDropped)
					{
						Debug.Log("Reached the PERFECT goal.");
						return true;
					}
				}
    		}
    	}
    	
    	return false;
		
	}
	
	/// <summary>
	/// Runs every frame: it shows or hides the power-up display, waits for the song start time,
	/// fades the music, sets the pause button state, ends the scene when the song stops, and drives
	/// the resume countdown while paused.
	/// </summary>
	private void Update() 
	{	
		// The power-up display is shown or hidden only while a power-up time limit is set, and it
		// is hidden during pauses.
		if (MonsterMain.powerUpMAXTIME != 0)
		{
			if (POWERUP_HUD_DISPLAY != null)
			{
				if (gameIsPaused == true)
				{
					if (POWERUP_HUD_DISPLAY.activeSelf == true)
						POWERUP_HUD_DISPLAY.SetActive(false);
				}
				else
				{
					if (POWERUP_HUD_DISPLAY.activeSelf == false)
						POWERUP_HUD_DISPLAY.SetActive(true);
				}
			}
		}
		
		if (beginSongAtTime > 0)
		{
			// Clearing the start time first makes this fire once. Stop resets the player before
			// beginSongPlay plays from the start.
			if (beginSongAtTime < Time.time)
			{
				beginSongAtTime = 0;
				musicPlayer.Stop();
		        StartCoroutine(beginSongPlay());
			}
			
			// Nothing below runs until the song has been started.
			return;
		}
		
		if (musicIsFadingOut && musicPlayer != null)
		{
            if (musicPlayer.volume > 0)
			{
                // About a third of full volume per second, so a fade from 1.0 lasts roughly 3
                // seconds before Stop.
                musicPlayer.volume -= 0.333333f*Time.deltaTime;
            }
			else 
			{
                musicPlayer.Stop();
            }
        }	
		
		// Short play mode: after 20 seconds of music, the same fade-out is started.
		if (musicPlayer != null && PersistentGameplayData.limitSongPlayToTwentySeconds && musicPlayer.time >= 20)
		{
			fadeOutMusic();
		}
		
		
		if (musicPlayer != null && !gameIsPaused)
		{
			// Songs are cut at 87 seconds, the same mark LevelGoalMet uses for its goals.
			if (musicPlayer.time >= 87f)
			{
                musicIsFadingOut = true;
            }
			
			if (musicPlayer.isPlaying)
			{
				if (musicPlayer.time >= 3.5f)
				{
					canPauseTheGame = true;	
				}
				else
				{
					canPauseTheGame = false;	
				}
			}
			else
			{
				canPauseTheGame = false;	
			}
			
			if (canPauseTheGame)
			{
				pauseButtonSprite.color = Color.white;
			}
			else
			{
				pauseButtonSprite.color = Color.gray;
			}
			
			// The player has stopped after having started, which means the fade ended or the early
			// end was accepted. sceneEndTransitionBegun makes GameOver run only once.
			if (!musicPlayer.isPlaying && songPlayingStarted && !sceneEndTransitionBegun)
			{	
				sceneEndTransitionBegun = true;
				
				// The score is copied out before GameOver, so the shared data holds the final
				// score.
				PersistentGameplayData.lastGameScore = comboBarObject.currentScore;
				if (fakeAWin)
				{
					comboBarObject.GameOver(false, true, true);
				}
				else
				{
					comboBarObject.GameOver(false, true, false);
				}
			}
		}
		else if (gameIsPaused && unpauseAtTime > 0)
		{
			Debug.Log("Restarting Song After a Pause");
			// Resume happens when the countdown time passes, and the label is cleared.
			if (unpauseAtTime < Time.time)
			{
				unpauseAtTime = 0;
				
				finishUnpauseAction();
				PauseResumeCountdownObj.text = "";
			}
			else
			{
				// Shows the whole seconds left, rounded up: 2.5 s left shows "3", 1.5 s shows "2",
				// 0.4 s shows "1".
				float timeCalc = unpauseAtTime - Time.time;
				
				if (timeCalc < 2)
				{
					if (timeCalc < 1)
					{
						PauseResumeCountdownObj.text = "1";
					}
					else
					{
						PauseResumeCountdownObj.text = "2";
					}
				}
				else
				{
					PauseResumeCountdownObj.text = "3";
				}
			}
		}
	}
	
	/// <summary>
	/// The objects are found before the wait, so they must already exist when the coroutine starts.
	/// The goal and emotion texts copy the level name's fade settings so all three pulse alike, and
	/// the emotion text starts only after the level name's hold time.
	/// </summary>
	private IEnumerator DoShowMonsterWantAndMoodDisplay(string moodText)
	{
		GameObject levelNameText = GameObject.Find("Level Name");
        GameObject levelGoalText = GameObject.Find("Level Goal");
		GameObject monEmTxt = GameObject.Find("Monster Emotion Text");
		
		yield return new WaitForSeconds(1.5f);
       
       	levelGoalText.GetComponent<TextFadePulse>().fadeSpeed = levelNameText.GetComponent<TextFadePulse>().fadeSpeed;
		levelGoalText.GetComponent<TextFadePulse>().holdTime = levelNameText.GetComponent<TextFadePulse>().holdTime;
		levelGoalText.GetComponent<TextFadePulse>().startFadeVal = levelNameText.GetComponent<TextFadePulse>().startFadeVal;
		                  
       levelGoalText.GetComponent<TextFadePulse>().fadeInPulse();
        
        levelNameText.GetComponent<TextFadePulse>().fadeInPulse();
        yield return new WaitForSeconds(levelNameText.GetComponent<TextFadePulse>().holdTime);
       	
       	monEmTxt.GetComponent<TextFadePulse>().fadeSpeed = levelNameText.GetComponent<TextFadePulse>().fadeSpeed;
		monEmTxt.GetComponent<TextFadePulse>().holdTime = levelNameText.GetComponent<TextFadePulse>().holdTime;
		monEmTxt.GetComponent<TextFadePulse>().startFadeVal = levelNameText.GetComponent<TextFadePulse>().startFadeVal;
       
        monEmTxt.GetComponent<exSpriteFont>().text = moodText;
        
        monEmTxt.GetComponent<TextFadePulse>().fadeInPulse();
	}
	
	private void ShowMonsterWantAndMoodDisplay()
    {
    	if (activeMonster == null)
		{
			return;
		}
		
		// The mood text is the mood's magnitude text, a line break, then the mood's catchphrase,
		// both taken from the selected monster variety.
		string moodText = activeMonster.GetComponent<MonsterMain>().getMagnitudeTextForMood(PersistentGameplayData.selectedMonsterVariety.currentMood, PersistentGameplayData.selectedMonsterVariety.moodValue)
			+ "\n" + activeMonster.GetComponent<MonsterMain>().getCatchphraseForMood(PersistentGameplayData.selectedMonsterVariety.currentMood);
		
        StartCoroutine(DoShowMonsterWantAndMoodDisplay(moodText));
    }
    
    private void generateMonster() 
	{
        StartCoroutine(DoGenerateMonster());

    }
    
    private IEnumerator DoGenerateMonster()
    {
    	// The variety is chosen by the selected character index. If its prefab is not loaded yet,
    	// the coroutine waits for the bundle load to finish before instantiating.
    	PersistentGameplayData.selectedMonsterVariety = Game.Monsters.monsterVarietyList[Game.SelectedCharacter];
    	
    	if (PersistentGameplayData.selectedMonsterVariety.activeMonsterPrefab == null)
    	{
    		yield return StartCoroutine(BundleManager.Instance.GetMonsterData(PersistentGameplayData.selectedMonsterVariety));
    	}
    	

        GameObject monsterPrefab = PersistentGameplayData.selectedMonsterVariety.activeMonsterPrefab;
        
        Debug.Log(PersistentGameplayData.selectedMonsterVariety);
        Debug.Log(PersistentGameplayData.selectedMonsterVariety.activeMonsterPrefab);
        
        // The instance is placed at the start node. DoInit polls for activeMonster, so assigning
        // it here is what releases DoInit.
        activeMonster = Instantiate(monsterPrefab, monsterStartNode.transform.position, Quaternion.identity) as GameObject;
    
        activeMonster.name = "Monster";
        activeMonster.GetComponent<MonsterMain>().initMonster();
    }
    
    /// <summary>
    /// Fills the bubble, icon and hit-ground pools, and the obstacle pool when obstacles are
    /// enabled, with 40 objects each, all parented under the pool and inactive. Forty is therefore
    /// the most of each kind that can be on screen at once.
    /// </summary>
    private void populateEventPool() 
	{
        // Parks pooled objects at local z 35 until they are launched.
        Vector3 eventStartPos = new Vector3(0, 0, 35);

        int numberOfIconsToCreate = 40; 
	
	    for(int i = 0; i < numberOfIconsToCreate; i++) 
		{
            GameObject newBubbleEvent = Instantiate(bubblePrefab) as GameObject;
            newBubbleEvent.transform.parent = eventPool.transform;
            newBubbleEvent.transform.localPosition = eventStartPos;
            newBubbleEvent.GetComponent<TextBubble_BubbleController>().ObjSetup();
            newBubbleEvent.isStatic = true;
            newBubbleEvent.SetActiveRecursively(false);
            availableBubbleEventObjects.Add(newBubbleEvent);
			
			GameObject newIcon = Instantiate(bubbleIconPrefab) as GameObject;
            newIcon.transform.parent = eventPool.transform;
            newIcon.transform.localPosition = eventStartPos;
            newIcon.GetComponent<TextBubble_IconController>().ObjSetup();
			newIcon.isStatic = true;
			newIcon.active = false;
            availableIconEventObjects.Add(newIcon);
			
			if (GamePlayEventController.obstaclesEnabled)
			{
				GameObject newObs = Instantiate(obstaclePrefab) as GameObject;
	            newObs.transform.parent = eventPool.transform;
	            newObs.transform.localPosition = eventStartPos;
	            newObs.GetComponent<ObstacleEvent>().ObjSetup();
				newObs.isStatic = true;
				newObs.active = false;
	            availableObstacleEventObjects.Add(newObs);
			}
			
			GameObject newEventHit = Instantiate(eventHitGroundPrefab) as GameObject;
            newEventHit.transform.parent = eventPool.transform;
            newEventHit.transform.localPosition = Vector3.zero;
			newEventHit.active = false;
			// Marks the effect as pooled, so the particle component hands it back instead of
			// destroying it.
			newEventHit.GetComponent<AutoDestructParticleWhenComplete>().isPoolObj = true;
            availableEventHitGroundObjects.Add(newEventHit);
        }

    }
    
    /// <summary>
    /// Resets the object's parent and position, deactivates it, and asks it to unlaunch. It then
    /// moves the object back to its pool by name. Instantiate names clones after their prefab plus
    /// "(Clone)", so an object with any other name is parked but stays in its in-use list.
    /// </summary>
    public void returnObjectToEventPool(GameObject obj) 
	{       
        obj.transform.parent = eventPool.transform;
        obj.transform.position = eventPool.transform.position;
		obj.SetActiveRecursively(false);

        obj.SendMessage("Unlaunch", SendMessageOptions.DontRequireReceiver);
        
        if (obj.name == "SongEvent_Obstacle(Clone)") 
		{
            inUseObstacleEventObjects.Remove(obj);
            availableObstacleEventObjects.Add(obj);
        }
        else if (obj.name == "SongEvent_Icon(Clone)") 
		{
			inUseIconEventObjects.Remove(obj);
            availableIconEventObjects.Add(obj);
        }
		else if (obj.name == "SongEvent_TextBubble(Clone)") 
		{
            inUseBubbleEventObjects.Remove(obj);
            availableBubbleEventObjects.Add(obj);
        }
		else if (obj.name == "Standard Event Hit Ground(Clone)") 
		{
            inUseEventHitGroundObjects.Remove(obj);
            availableEventHitGroundObjects.Add(obj);
        }
        else if (obj.name == "Gold Event Hit Ground(Clone)") 
		{
            inUseGoldEventHitGroundObjects.Remove(obj);
            availableGoldEventHitGroundObjects.Add(obj);
        }
		else if (obj.name == "SongEvent_Spinner(Clone)") 
		{
            inUseSpinnerEventObjects.Remove(obj);
            availableSpinnerEventObjects.Add(obj);
        }
    }
    
    /// <summary>
    /// Hands out the first available bubble. An empty pool is logged, and then indexing element 0
    /// throws.
    /// </summary>
    private GameObject getAvailableBubbleObj() 
	{
		if (availableBubbleEventObjects.Count == 0)
		{
			Debug.LogError("FATAL ERROR - No more bubble events available in pool!");
		}
		
        // Remove finds the object at index 0. Returned objects are appended, so the pool cycles
        // through its objects in order.
        GameObject newObj = availableBubbleEventObjects[0];
        availableBubbleEventObjects.Remove(newObj);
        inUseBubbleEventObjects.Add(newObj);

        return newObj;
    }
	
    /// <summary>
    /// Same pattern as the bubble pool, for text objects.
    /// </summary>
    private GameObject getAvailableTextBubbleObj() 
	{
		if (availableTextEventObjects.Count == 0)
		{
			Debug.LogError("FATAL ERROR - No more text events available in pool!");
		}
		
        GameObject newObj = availableTextEventObjects[0];
	    availableTextEventObjects.Remove(newObj);
	    inUseTextEventObjects.Add(newObj);

	    return newObj;
    }
	
    /// <summary>
    /// Same pattern, for icon objects.
    /// </summary>
    private GameObject getAvailableIconBubbleObj() 
	{
		if (availableIconEventObjects.Count == 0)
		{
			Debug.LogError("FATAL ERROR - No more icon events available in pool!");
		}
		
        GameObject newObj = availableIconEventObjects[0];
	    availableIconEventObjects.Remove(newObj);
	    inUseIconEventObjects.Add(newObj);

	    return newObj;
    }
	
	/// <summary>
	/// Same pattern, for obstacles.
	/// </summary>
	private GameObject getAvailableObstacleObj()
	{	
		if (availableObstacleEventObjects.Count == 0)
		{
			Debug.LogError("FATAL ERROR - No more obstacle events available in pool!");
		}
		
        GameObject newObj = availableObstacleEventObjects[0];
        availableObstacleEventObjects.Remove(newObj);
        inUseObstacleEventObjects.Add(newObj);
		
		return newObj;
	}
	
	/// <summary>
	/// Same pattern, but with no log before indexing an empty list.
	/// </summary>
	private GameObject getAvailableSpinnerObj()
	{	
        GameObject newObj = availableSpinnerEventObjects[0];
        availableSpinnerEventObjects.Remove(newObj);
        inUseSpinnerEventObjects.Add(newObj);
		
		return newObj;
	}
	
    /// <summary>
    /// Public so other components can take a ground-hit effect; the effect goes back through
    /// returnObjectToEventPool.
    /// </summary>
    public GameObject getAvailableEventHitGroundObj() 
	{
		if (availableEventHitGroundObjects.Count == 0)
		{
			Debug.LogError("FATAL ERROR - No more hit ground objects available in pool!");
		}
		
        GameObject newObj = availableEventHitGroundObjects[0];
        availableEventHitGroundObjects.Remove(newObj);
        inUseEventHitGroundObjects.Add(newObj);

        return newObj;
    }
	
    /// <summary>
    /// Same pattern, for the gold ground-hit effect.
    /// </summary>
    public GameObject getAvailableGoldEventHitGroundObj() 
	{
		if (availableGoldEventHitGroundObjects.Count == 0)
		{
			Debug.LogError("FATAL ERROR - No more gold hit ground objects available in pool!");
		}
		
        GameObject newObj = availableGoldEventHitGroundObjects[0];
        availableGoldEventHitGroundObjects.Remove(newObj);
        inUseGoldEventHitGroundObjects.Add(newObj);

        return newObj;
    }
    
    /// <summary>
    /// Logs an error for each icon event whose name is not among the atlas's lookup names; nothing
    /// else is changed.
    /// </summary>
    public void verifyEventIcons()
    {
    	Debug.Log("----------------------- Verifyng Event Icons.");
    	bool wasFound;
    	foreach(SongEvents songEve in currentSongData.events)
    	{		
    		if (songEve.objectType == SongEvents.objectTypes.Icon)
    		{
    			// Array.IndexOf returns -1 when the name is absent.
    			wasFound = Array.IndexOf(songIconAtlasData.imageLookupNames, songEve.lyric) >= 0;
    			
    			if (!wasFound)
    			{
    				Debug.LogError("Icon by name of \"" + songEve.lyric + "\" could not be found");
    			}
    		}
    	}
    	Debug.Log("----------------------- Verifyng Event Icons Completed.");
    }
    
    private void ProcessEvents()
	{
		if (!songInitialized)
		{
			return;
		}
		
		// Looks only at the event at nextEvent, so events are handled strictly in list order, one
		// per fixed step at most. Events sharing a time therefore launch on consecutive steps.
		ProcessEvents(currentSongData.nextEvent, false);
	}
	
	/// <summary>
	/// Measures the travel distance, picks the speed for the difficulty, and derives the travel
	/// time and speed per second. It runs once until offsetCalculated is cleared.
	/// </summary>
	private void CalculateDropSpeedOffset()
	{
		if (offsetCalculated)
			return;
	    Vector3 syncPos = syncObject.transform.position;
		Vector3 spawnerPos = spawnerObject.transform.position;
	
		eventTravelDistance = spawnerPos.y - syncPos.y;
		
		// These speeds replace the ones DoInit chose, and a difficulty outside these three cases
		// keeps the current dropSpeed.
		switch (DifficultyManager.currentDifficulty)
		{
		case DifficultyManager.GameDifficulty.Easy:									
			dropSpeed = 7.99995f;
			break;
		case DifficultyManager.GameDifficulty.Medium:
			dropSpeed = 9.999938f;
			break;
		case DifficultyManager.GameDifficulty.Hard:
			dropSpeed = 14.85705f;
			break;
		}	
		
	   
		eventTravelTime = eventTravelDistance / (dropSpeed * 11.0f);
	   
		eventSpeedPerSecond = eventTravelDistance / eventTravelTime;
		offsetCalculated = true;
	}
    
    /// <summary>
    /// Decides, for one event, whether it is already past, due for launch, or not yet due. A due
    /// event is launched at the spawner, or for early events at the height it would have reached by
    /// now. nextEvent advances only when an event is consumed and the call is not for early events.
    /// </summary>
    private void ProcessEvents(int eventIndex, bool processingEarlyEvents)
	{
		if (restartingFromPauseMenu)
		{
			return;
		}
		
		// The flag is set right before it is checked, so the block below runs on every call.
		checkThisFrame = true;
	
		if (checkThisFrame)
		{	
	        //music must be playing and no more events exist to be processed
	        if (currentSongData == null || activeMonster == null || gameIsOver) 
			{
	            return;
	        }
	
	        // If we have reached our last event, we are done..
	        if(eventIndex >= currentSongData.events.Count) 
			{
	            // Past the last event there is nothing left to do, and nextEvent stays at the
	            // event count.
	            return;
	        }
			
			CalculateDropSpeedOffset();
	
	        // Check the actual time of our upcoming event, make sure it should be launched before adding an extra offset for drop speed.
			
			if (processingEarlyEvents)
			{
				// Early events are launched whenever their time is at most 5 seconds.
				offsetTime = 5.0f;
				Debug.Log("PROCESSING EARLY EVENTS!!!!! Offset time is: " + offsetTime);
				Debug.LogWarning("Early Event Type and Name: " + currentSongData.events[eventIndex].objectType.ToString() + ", " + currentSongData.events[eventIndex].lyric);
			}
			else
			{
				// An event is due once the music has come within one travel time of it. With a
				// travel time of 0.5 s, an event at 10.0 s launches at music time 9.5 s, so it
				// reaches the sync position at 10.0 s.
				offsetTime = musicPlayer.time + eventTravelTime;
			}
			
	        // Past events are skipped, but a mood event still plays its animation and the perfect
	        // check. This branch needs the music to be playing, so nothing is skipped while
	        // paused.
	        if (currentSongData.events[eventIndex].time <= musicPlayer.time && musicPlayer.isPlaying)
			{
				if (currentSongData.events[eventIndex].objectType == SongEvents.objectTypes.PlayMonsterMood)
				{
					monsterMain.playMoodAnimation();
					Debug.Log("---- LOAD MOOD");
					comboBarObject.performPerfectCheckAndDisplay();
				}
				// An event whose time has passed is not launched, but the song moves on to the next.
				if (!processingEarlyEvents)
				{
					currentSongData.nextEvent++;
				}
			}
	        else if (currentSongData.events[eventIndex].time <= offsetTime) 
			{		
				// Normal launches also need the music to be playing, so nothing launches during a
				// pause or before Play.
				if (!processingEarlyEvents && !musicPlayer.isPlaying)
				{
					return;
				}
				
				if (processingEarlyEvents)
				{
					Debug.Log("EARLY EVENT MET CRITERIA!!!!! Offset time is: " + offsetTime);
				}
	
	            Vector3 currPos = Vector3.zero;
				
				if (processingEarlyEvents)
				{
					// Places an early event as far above the sync position as it travels in its
					// event time. At 88 units per second, an event at 2 s starts 176 units up.
					float distancePer = (eventSpeedPerSecond * currentSongData.events[eventIndex].time);
					float newYpos = syncObject.transform.position.y + distancePer;
					currPos = new Vector3(spawnerObject.transform.position.x, newYpos, 45f);					
				}
				else
				{
	            	currPos = new Vector3(spawnerObject.transform.position.x, spawnerObject.transform.position.y, 45f);
				}
	            Quaternion rot = new Quaternion(0.0f,0.0f,0.0f,0.0f);
	
	            // The spawner is updated before launch, but currPos was read above, so this launch
	            // uses the position from before the update.
	            spawnerMoverObj.UpdatePosition();
	
				if (currentSongData.events[eventIndex].objectType == SongEvents.objectTypes.PlayMonsterMood)
				{
					monsterMain.playMoodAnimation();
					Debug.Log("---- LOAD MOOD B");
					comboBarObject.performPerfectCheckAndDisplay();
				}
				
				else if (currentSongData.events[eventIndex].objectType == SongEvents.objectTypes.Icon)
				{
					// A held icon is one with a positive held time; the time itself is also passed
					// along.
					bool heldIcon = false;
					
					if (currentSongData.events[eventIndex].heldEventTime > 0)
					{
						heldIcon = true;
					}
					
		            setupIconEvent(iconPointValue, false, currentSongData.events[eventIndex].lyric, currPos, rot, currentSongData.events[eventIndex].heldEventTime, heldIcon);
	
	            }
				else if (currentSongData.events[eventIndex].objectType == SongEvents.objectTypes.Obstacle)
				{
		            GameObject obstacleObject = setupObstacleEvent(
		                0, 
		                ObstacleEvent.obstacleTypes.normal, 
		                currPos, 
		                rot
		            );

	            }
				else if (currentSongData.events[eventIndex].objectType == SongEvents.objectTypes.Bad)
				{
		            GameObject obstacleObject = setupObstacleEvent(
		                0, 
		                ObstacleEvent.obstacleTypes.bad, 
		                currPos, 
		                rot
		            );
				}
				else if (currentSongData.events[eventIndex].objectType == SongEvents.objectTypes.Killer)
				{
		            GameObject obstacleObject = setupObstacleEvent(
		                0, 
		                ObstacleEvent.obstacleTypes.killer, 
		                currPos, 
		                rot
		            );
				}
	            else
				{
		            // Every event type not handled above, including lyrics, becomes a text bubble.
		            // Only lyrics get text and points, and any other type keeps an empty text and
		            // 0 points.
		            GameObject symbol = getAvailableBubbleObj();
		            symbol.transform.rotation = rot;		
		            symbol.SetActiveRecursively(true);
		            currentSongData.livingEvents.Add(symbol);
		            
					
		            int pointVal = 0;
					bool isGold = false;
	
					string lyricText = "";
					float heldSpot = currentSongData.events[eventIndex].heldEventTime;
					
					if (currentSongData.events[eventIndex].objectType == SongEvents.objectTypes.Lyric)
					{
						lyricText = currentSongData.events[eventIndex].lyric;
						pointVal = lyricPointValue;
					}
					
		            // The bubble is configured through messages. setStartPosition comes after
		            // InitObject, unlike obstacles, which are positioned directly.
		            symbol.SendMessage("setPointValue", pointVal);
		            symbol.SendMessage("setIsGold", isGold);
		            symbol.SendMessage("setLyricText", lyricText);
		            symbol.SendMessage("InitObject");
		            symbol.SendMessage("setStartPosition",  currPos);
					symbol.SendMessage("setHeldEvent",  heldSpot);
		        }
					
		        // A launched event is consumed, and the next fixed step looks at the following
		        // one.
		        if (!processingEarlyEvents)
				{
			       	currentSongData.nextEvent++;
		        }
		    }
	    }
	}

	/// <summary>
	/// Takes an icon from the pool, activates it, registers it as a living event, and configures it
	/// through messages. The image name is sent after the start position.
	/// </summary>
	GameObject setupIconEvent(int newPointValue, bool isGold, string eventIconName, Vector3 pos, Quaternion rot, float heldEventTime, bool isHeld)
	{
	    GameObject symbol = getAvailableIconBubbleObj();
	    symbol.transform.rotation = rot;
	    symbol.SetActiveRecursively(true);
	    currentSongData.livingEvents.Add(symbol);

	    symbol.SendMessage("setPointValue", newPointValue);
	    symbol.SendMessage("setIsGold", isGold);
		
	    symbol.SendMessage("InitObject");
	    symbol.SendMessage("setStartPosition",  pos);
	    symbol.SendMessage("setIconImage", eventIconName);
		
		symbol.SendMessage("setHeldEvent",  heldEventTime);
		
	    return symbol;
	}

	/// <summary>
	/// Takes an obstacle from the pool, places it, registers it as a living event, sets its point
	/// loss and type, then initializes it. The type is set before InitObject.
	/// </summary>
	GameObject setupObstacleEvent(int newPointValue, ObstacleEvent.obstacleTypes newObsType, Vector3 pos, Quaternion rot)
	{
	    GameObject obstacle = getAvailableObstacleObj();
		
	    obstacle.transform.position = pos;
	    obstacle.transform.rotation = rot;
	    obstacle.active = true;
	    currentSongData.livingEvents.Add(obstacle);
	    
	    obstacle.SendMessage("setPointLossValue", newPointValue);
		
		switch (newObsType)
		{		
		case ObstacleEvent.obstacleTypes.normal :
			obstacle.SendMessage("setupAsNormal");
			break;
		case ObstacleEvent.obstacleTypes.bad :
			obstacle.SendMessage("setupAsBad");
			break;
		case ObstacleEvent.obstacleTypes.killer :
			obstacle.SendMessage("setupAsKiller");
			break;
		}
		
	    obstacle.SendMessage("InitObject");
		
	    return obstacle;
	}
	
	/// <summary>
	/// Ignored before 3.5 seconds of playing music and when already paused. Otherwise it pauses,
	/// announces the pause, and pauses the player.
	/// </summary>
	public void pauseGameButtonPressed()
	{
		if (!canPauseTheGame)
		{
			return;
		}
		
		if (gameIsPaused)
		{
			return;
		}
		
		gameIsPaused = true;
		
        if (gameWasPaused != null)
		{
			gameWasPaused();
		}
		
        if (musicPlayer != null) 
		{
            musicPlayer.Pause();
        }
	}
	
	/// <summary>
	/// Records that the bullet screen came from the menu, then shows it the same way as in play.
	/// </summary>
	public void pauseGameAndShowBulletPurchasePageFromMenu()
	{
		showingBPFromMenu = true;
		pauseGameAndShowBulletPurchasePage();
	}
	
	public void CheckPowerupTimeLimit(float timeRemaining)
	{
		
	}
	
	public void pauseGameAndShowBulletPurchasePage()
	{
		bulletPurchaseScreen.SetActive(true);
		StartCoroutine(DoShowBulletPurchase());
	}
	
	/// <summary>
	/// showingBP is set at once, but the game pause and music pause follow 0.5 seconds after the
	/// screen is activated.
	/// </summary>
	private IEnumerator DoShowBulletPurchase()
	{
		showingBP = true;
        
        yield return new WaitForSeconds(0.5f);
		
		gameIsPaused = true;
        if (gameWasPaused != null)
		{
			gameWasPaused();
		}
		
        if (musicPlayer != null) 
		{
            musicPlayer.Pause();
        }
	}
	
	/// <summary>
	/// Records that the power-up screen came from the menu, then shows it the same way as in play.
	/// </summary>
	public void pauseGameAndShowPowerupPurchasePageFromMenu()
	{
		showingPPFromMenu = true;
		pauseGameAndShowPowerupPurchasePage();
	}
	
	public void pauseGameAndShowPowerupPurchasePage()
	{
		powerupPurchaseScreen.SetActive(true);
		StartCoroutine(DoShowPowerupPurchase());
	}
	
	/// <summary>
	/// Same timing as the bullet screen: the flag is set at once, and the pause follows after 0.5
	/// seconds.
	/// </summary>
	private IEnumerator DoShowPowerupPurchase()
	{
		showingPP = true;
        
        yield return new WaitForSeconds(0.5f);
		
		gameIsPaused = true;
        if (gameWasPaused != null)
		{
			gameWasPaused();
		}
		
        if (musicPlayer != null) 
		{
            musicPlayer.Pause();
        }
	}
	
	/// <summary>
	/// Adds to the running star count and refreshes the display.
	/// </summary>
	public void addStarsToEarnedStars(int starCount, string earnedIconName)
	{
		currStarsEarnedInSong += starCount;
		starsEarnedDisplay.text = PersistentGameplayData.convertIntToDisplayableNum(currStarsEarnedInSong);
	}
	
	/// <summary>
	/// Resets run state and statistics, raises the reset event, stops and rewinds the music,
	/// unpauses, destroys every pooled object, and runs DoInit again. The reset flag makes that
	/// init start the music immediately.
	/// </summary>
	public void pauseDialog_restartGameButtonPressed()
	{	
		gameplayResetActive = true;
		declinedEarlyEnd = false;
		metGoalAtSixySeconds = false;
		// Blocks event processing until beginSongPlay has restarted the music.
		restartingFromPauseMenu = true;
		musicIsFadingOut = false;
		
   		if (gameplayWasReset != null)
		{
			gameplayWasReset();
		}
		
		totalEventsDropped = 0;
		
		PersistentGameplayData.lastGameEventsHit = 0;
		PersistentGameplayData.lastGameScore = 0;
		PersistentGameplayData.currentHighStreak = 0;
		PersistentGameplayData.currentSongLiveStreak = 0;
		
        trueWantIconCaught = false;
        
		songPlayingStarted = false;
		// Stopping here and clearing songPlayingStarted first means Update does not read the stop
		// as the end of the song.
		musicPlayer.Stop();
		musicPlayer.time = 0;
		currStarsEarnedInSong = 0;
		starsEarnedDisplay.text = "0";
       	
       	if (gameWasUnPaused != null)
    	{
			gameWasUnPaused();
		}
		
        // Unpaused before InitSong, so beginSongPlay does not wait.
        gameIsPaused = false;
		
		
		availableIconEventObjects.Clear();
		availableGoldEventHitGroundObjects.Clear();
		availableEventHitGroundObjects.Clear();
		availableTextEventObjects.Clear();
		availableBubbleEventObjects.Clear();
		availableObstacleEventObjects.Clear();
		
		// Walks the children from last to first because DestroyImmediate detaches each child at
		// once, which would shift the indices of a forward loop.
		for (int i = eventPool.transform.childCount - 1; i >= 0; i--)
		{
			GameObject eventObj = eventPool.transform.GetChild(i).gameObject;
			eventObj.SetActiveRecursively(false);
			
			DestroyImmediate(eventObj);
		}
		
		// Makes DoInit build a fresh pool after the old one is destroyed.
		eventPoolPopulated = false;
		
		InitSong();
	}
	
	/// <summary>
	/// Returns to level select, unloads the song's icons, and clears the flags the menu reads on
	/// load, so the menu shows no results and no failed song.
	/// </summary>
	public void pauseDialog_menuButtonPressed() 
	{
		
        Game.returnToLevelSelectScreen();
        DynamicAtlasGenerator.unloadIconsFromScene();
        PersistentGameplayData.displayResultsOnMenuLoad = false;
        PersistentGameplayData.reloadCurrentStageOnMenuLoad = false;
        PersistentGameplayData.completedSongToTheEnd = false;
        PersistentGameplayData.didFailCurrentSong = false;
        // No game over is raised on a quit, so the menu music is switched back on here.
        (FindObjectOfType(typeof(MenuMusic)) as MenuMusic).enabled = true;
	}
	
	public void pauseDialog_helpButtonPressed()
	{
		ShowHelpMenu();
	}
	
	public void HideHelpMenu()
	{
		helpMenuRoot.SetActiveRecursively(false);
	}
	
	public void ShowHelpMenu()
	{
		helpMenuRoot.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Starts the three-second countdown instead of resuming at once. Update shows the digits and
	/// calls finishUnpauseAction when the time passes.
	/// </summary>
	public void pauseDialog_playButtonPressed()
	{
		unpauseAtTime = Time.time + 3;
		
		// Both purchase screens are closed, whichever one led to the pause.
		showingBP = false;
		showingPP = false;
		bulletPurchaseScreen.SetActive(false);
		powerupPurchaseScreen.SetActive(false);
	}
	
	/// <summary>
	/// Resumes the player from where it paused and announces the unpause. songPlayingStarted is set
	/// again so that the music stopping later counts as the end of the song.
	/// </summary>
	private void finishUnpauseAction() 
	{
		if (musicPlayer != null) 
		{
            musicPlayer.Play();
        }
        
        if (gameWasUnPaused != null)
    	{
			gameWasUnPaused();
		}
		
		songPlayingStarted = true;
        gameIsPaused = false;
	}
}

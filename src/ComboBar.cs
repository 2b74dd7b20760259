/*
 * Keeps score, multiplier, combo-bar position and streak for one song, and turns a miss into the
 * end of the song. In OnEnable it subscribes to the static caught and missed events of several
 * gameplay classes. Synced advances the bar, raises the multiplier, adds points and refreshes the
 * indicator sprites. Missed calls GameOver, which runs only once: it saves progress, fades the
 * music and sets a timer, and Update later uses that timer to fade out and load the menus. Other
 * components follow the game through the static events, and most cross-scene values go through
 * PersistentGameplayData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComboBar : MonoBehaviour {

	public string bestScoreText = "BEST SCORE!";
	public string perfectScoreText = "PERFECT SCORE!";
	
	public string hundredPercectText = "100%";
	
	public string NewSongBonusScore_Text = "New Song Bonus 10,000 Points!";

	public AudioClip ughSound;
	public AudioClip enemyDeathSound;
	
	public GameObject comboBarObj;
	public Transform PositiveContainer;
	public Transform NegativeContainer;
	
	public Transform ScoreTextObj;
	
	public exSpriteFont MultiplierTextObj;
	
	public exSpriteFont scoreText;
	public GameObject bestScoreTextObj;
	public MusicEventHandler eveHandlerObj;
	
	public GameObject perfectSongTextObj;
	public GameObject HundredPercentSongTextObj;
	
	public GameObject NewSongBonusScore_TextObj;
	
	public int currentScore = 0;
	public int currentMultiplier = 1;
	/// <summary>
	/// Synced counts this up from 0. When a catch arrives at 10, the multiplier goes up and this
	/// resets to 0, then the same catch moves it to 1. From 0, the first level-up therefore comes
	/// on the 11th catch and each later one every 10 catches. At the multiplier cap of 99 there is
	/// no reset, so it climbs past 10 and AdjustDots leaves the sprites as they were.
	/// </summary>
	public int currentPosition = 0; // IE bar spaces between left end and right end, start used to be set to 0.
	public int currentStreak = 0;
	
	public int highestStreak = 0;
	public int highestMultiplier = 1;
	public int highestScore = 0;
	/// <summary>
	/// This is loaded in Start. GameOver reads it before adding this run, then saves it.
	/// </summary>
	public int playCount = 0;
	public int hitEvents = 0;

	public bool EnableGodMode = false;
	
	public bool MissingLowersScore = true;
	
	/// <summary>
	/// Each of these two flags lets its best-score or best-multiplier event fire at most once per
	/// instance. gameplayWasReset does not clear them.
	/// </summary>
	bool comboBarIsGlowing = false;
	bool multiplierIsGlowing = false;
	
	/// <summary>
	/// Set by the first GameOver call, which makes later calls return at once. The code shown never
	/// clears it.
	/// </summary>
	bool gameOverToggled = false;

	/// <summary>
	/// Each sprite's GameObject name must be an integer, because AdjustDots parses it with
	/// Convert.ToInt32 to decide the sprite's slot.
	/// </summary>
	public List<UISprite> positiveIndicators = new List<UISprite>();
	public List<UISprite> negativeIndicators = new List<UISprite>();

	public delegate void musicEventOccur(int data);
	public static event musicEventOccur newMultiplier;
	public static event musicEventOccur multiplierChanged;
	/// <summary>
	/// The best-score and best-multiplier events are raised with 0, and monsterStreakFailEvent with
	/// 500.
	/// </summary>
	public static event musicEventOccur bestScoreForSongReached;
	public static event musicEventOccur bestMultiplierForSongReached;
	public static event musicEventOccur monsterStreakFailEvent;
	
	public delegate void songEndEvent();
	/// <summary>
	/// gameOver is raised inside GameOver. finalGameOver is raised just before the menus scene is
	/// loaded.
	/// </summary>
	public static event songEndEvent gameOver;
	
	public static event songEndEvent finalGameOver;
	
	/// <summary>
	/// Looks up the ComboBar in the scene with FindObjectOfType on every call, so callers need no
	/// reference to it.
	/// </summary>
	public static void enemyKilledByPlayer()  // player killed enemy
	{
		ComboBar combo = FindObjectOfType(typeof(ComboBar)) as ComboBar;
		combo.playEnemyKilledSound();
	}
	
	public void playEnemyKilledSound() {
		NGUITools.PlaySound(enemyDeathSound, 1);
	}
	
	void OnEnable()
	{
		TextBubble_BubbleController.WordSynced += Synced;
		TextBubble_BubbleController.WordMissed += Missed;
		
		TextBubble_IconController.WordSynced += Synced;
		TextBubble_IconController.WordMissed += Missed;
		
		MoveWithMouse.WordSynced += Synced;
		ObstacleEvent.WordMissed += Missed;
		
		SpinnerEvent.WordSynced += Synced;
		
		MusicEventHandler.gameplayWasReset += gameplayWasReset;
		
		SpinnerEvent.spinnerHitPlayer += spinnerHitPlayer;
		SpinnerEvent.spinnerLeftPlayer += spinnerLeftPlayer;
		
		
		// A finished spinner uses the same handler as a spinner leaving the player, so both clear
		// the spinner flags.
		SpinnerEvent.spinnerCompletedSuccessfully += spinnerLeftPlayer;
	}
	
	void OnDisable()
	{
		// Each unsubscription mirrors a subscription in OnEnable, so the static events keep no
		// reference to a disabled or destroyed bar.
		TextBubble_BubbleController.WordSynced -= Synced;
		TextBubble_BubbleController.WordMissed -= Missed;
		
		TextBubble_IconController.WordSynced -= Synced;
		TextBubble_IconController.WordMissed -= Missed;
		
		MoveWithMouse.WordSynced -= Synced;
		ObstacleEvent.WordMissed -= Missed;
		
		SpinnerEvent.WordSynced -= Synced;
		
		MusicEventHandler.gameplayWasReset -= gameplayWasReset;
		
		SpinnerEvent.spinnerHitPlayer -= spinnerHitPlayer;
		SpinnerEvent.spinnerLeftPlayer -= spinnerLeftPlayer;
		
		
		SpinnerEvent.spinnerCompletedSuccessfully -= spinnerLeftPlayer;
	}
	
	// Use this for initialization
	void Start () {
		// This reset happens before the early return, so scenes without music also start from 0.
		PersistentGameplayData.currentHighStreak = 0;
		
		GameObject musicPlayer = GameObject.Find("MusicPlayer");
		// Without a MusicPlayer, Start returns before it loads stats, sets the multiplier or hides
		// the indicators.
		if(musicPlayer == null) {
			return; // must be in set up scene?
		}
		
		Debug.LogWarning("DID SATISFY NEW SONG WANT = " + PersistentGameplayData.didSatisfyNewSongWant);
		
		if(PersistentGameplayData.didSatisfyNewSongWant) {
			// The floor is copied into currentMultiplier below, and gameplayWasReset also returns
			// the multiplier to it.
			PersistentGameplayData.currentGameplayScoreMultiplierFloor = 3;
			Debug.LogWarning("SET MULTIPLIER TO 3 after MORE MUSIC want satisifaction. Enjoy!");
		}
		
			// The bonus is added once, here. gameplayWasReset sets the score back to 0 without it.
			if(PersistentGameplayData.newSongBonusScore != 0) {
			currentScore += PersistentGameplayData.newSongBonusScore;
			
			// This is the same rule LateUpdate uses: the number shows only after 3 seconds of
			// audio or once an event has been dropped; before that the label reads "Score".
			if( musicPlayer.audio.time > 3f ||
				MusicEventHandler.totalEventsDropped > 0) {
				scoreText.text = PersistentGameplayData.convertIntToDisplayableNum(currentScore);
			} else {
				scoreText.text = "Score";
			}
			
			NewSongBonusScore_TextObj.GetComponent<TextFadePulse>().fadeInPulse();
		}
		
		// --- edit number
		currentMultiplier = PersistentGameplayData.currentGameplayScoreMultiplierFloor;
		MultiplierTextObj.text = "x" + currentMultiplier.ToString();
		
		GameObject cameraPositionObj = GameObject.Find("LoadingCameraPosition");
		// SendCameraToLoadingPosition uses this cached position.
		loadingPosition = cameraPositionObj.transform.position;
		
		
		eveHandlerObj = GameObject.Find("EventHandler").GetComponent<MusicEventHandler>();
		
		bestScoreTextObj.GetComponent<exSpriteFont>().text = string.Empty;
		
		perfectSongTextObj.GetComponent<exSpriteFont>().text = string.Empty;
		HundredPercentSongTextObj.GetComponent<exSpriteFont>().text = string.Empty;
		
		if(comboBarObj != null)
		{
			comboBarObj.layer = LayerMask.NameToLayer("Default");
		}
		if(ScoreTextObj != null)
		{
			ScoreTextObj.gameObject.layer = LayerMask.NameToLayer("Default");
		}
		if(MultiplierTextObj != null)
		{
			MultiplierTextObj.gameObject.layer = LayerMask.NameToLayer("Default");
		}
		
		// The saved stats go through Convert.ToInt32, so a null value becomes 0. A saved best
		// score or best multiplier of 0 turns off the matching highlight in checkForHighestScore
		// and Synced.
		highestStreak = Convert.ToInt32(PersistentGameplayData.LoadLevelStats(PersistentGameplayData.SongSaveDataType.HighStreak));
		highestMultiplier = Convert.ToInt32(PersistentGameplayData.LoadLevelStats(PersistentGameplayData.SongSaveDataType.HighMultiplier));
		playCount = Convert.ToInt32(PersistentGameplayData.LoadLevelStats(PersistentGameplayData.SongSaveDataType.PlayCount));
		
		highestScore = Convert.ToInt32(PersistentGameplayData.LoadLevelStats(PersistentGameplayData.SongSaveDataType.HighScore));
		
		Debug.Log("Your High Streak for this song on this difficulty is " + highestStreak);
		Debug.Log("Your Highest Multiplier for this song on this difficulty is " + highestMultiplier);
		Debug.Log("Your Highest score for this song is " + highestScore);
		
		PersistentGameplayData.currentSongLiveStreak = 0;
		
		// MAKE SURE ALL UNEARNED MULTIPLIER STARS ARE VISUALLY OFF.
		foreach(UISprite sprite in positiveIndicators) {
			sprite.enabled = false;
		}
		
		foreach(UISprite sprite in negativeIndicators) {
			sprite.enabled = false;
		}
	}
	
	/// <summary>
	/// Lets Update announce a starting multiplier above 1 exactly once. Update only runs after the
	/// Start calls of objects present at scene load.
	/// </summary>
	bool ranThisOnce = false;
	
	// Update is called once per frame
	void Update () {
		
		if(!ranThisOnce) {
			ranThisOnce = true;
			
			if(currentMultiplier != 1) {
				multiplierChanged(currentMultiplier);
			}
		}
		
		// Zeroing the timer before loading keeps later frames from loading again.
		if(timeToPerformLoad > 0 && timeToPerformLoad < Time.time) {
			timeToPerformLoad = 0; // don't let this run again
			Game.loadMenusSceneFromGameOver(); // Goes to Menus!
		}
		
		// GameOver sets this time. While the winner animation runs, the transition waits until
		// WinnerAnimationFinished clears the flag.
		if(gameOverTransitionTime > 0 && !doingWinnerAnimation && gameOverTransitionTime < Time.time) {
			fadeToGameOverTransition();
			gameOverTransitionTime = 0;
		}
	}
	
	
	
	private GameObject musicPlayerObj ;
	bool doingWinnerAnimation = false;
	
	public Transform winner;
	
	public MonsterMain currentMonsterMain;
	
	void LateUpdate () {
		
		// The lookup is retried every frame until the MusicPlayer exists, then cached.
		if(musicPlayerObj == null) {
			musicPlayerObj = GameObject.Find("MusicPlayer");
		}
		
		if(musicPlayerObj == null) {
			return; // must be in set up or otehr scene without music
		}
			
		// Both labels are refreshed in LateUpdate, so changes made during this frame's Update show
		// in the same frame.
		MultiplierTextObj.text = "x" + currentMultiplier.ToString();
		
		// 0.5 was last val. Increased to 3 to account for 3 second freeplay intro
		
		if(	musicPlayerObj.audio.time > 3f ||
			MusicEventHandler.totalEventsDropped > 0) {
			scoreText.text = PersistentGameplayData.convertIntToDisplayableNum(currentScore);
		} else {
			scoreText.text = "Score";
		}
		
		// The best streak rises live during play and is mirrored into PersistentGameplayData.
		// currentSongLiveStreak keeps the longest streak since Start or the last reset.
		if(currentStreak > highestStreak)
		{
			highestStreak = currentStreak; // update on the fly like a boss
			PersistentGameplayData.currentHighStreak = highestStreak;
		}
		
		if(currentStreak > PersistentGameplayData.currentSongLiveStreak)
		{
			PersistentGameplayData.currentSongLiveStreak = currentStreak;
		}

	}
	
	// called every time player dies, or runs out of time.
	void gameplayWasReset() {
		if(comboBarObj != null)
		{
			comboBarObj.layer = LayerMask.NameToLayer("Default");
		}
		if(ScoreTextObj != null)
		{
			ScoreTextObj.gameObject.layer = LayerMask.NameToLayer("Default");
		}
		if(MultiplierTextObj != null)
		{
			MultiplierTextObj.gameObject.layer = LayerMask.NameToLayer("Default");
		}
		
		PersistentGameplayData.currentSongLiveStreak = 0;
		currentStreak = 0;
		currentScore = 0;
		currentMultiplier = PersistentGameplayData.currentGameplayScoreMultiplierFloor;
		currentPosition = 0; // 3 is a good starting point for testing because only 3 warning triangles show
		
		hitEvents = 0;
		
		// update highscores when song is reset
		highestMultiplier = Convert.ToInt32(PersistentGameplayData.LoadLevelStats(PersistentGameplayData.SongSaveDataType.HighMultiplier));
		
		MultiplierTextObj.useOutline = false;
		
		AdjustDots();
		
		multiplierChanged(currentMultiplier);
		newMultiplier(currentMultiplier);
	}
	
	/// <summary>
	/// Ends the song with the 3-second delay and without saving progress.
	/// </summary>
	public void GameOver(){
		GameOver(false);
	}
	
	/// <summary>
	/// Runs once per instance. With applyProgress set and no twenty-second limit, it adds to the
	/// play count (unless the "Facebook Mode" pref is nonzero), saves it, adds the score to the
	/// all-songs total and marks the song completed. Otherwise it clears both completion flags. It
	/// then fades the music, sets the transition time, raises gameOver and stores the score and
	/// stars. When handleSceneUnloadNow is false, it also runs the monster and win steps.
	/// </summary>
	public void GameOver(bool handleSceneUnloadNow, bool applyProgress = false, bool fakeAWin = false) {
		
		if(gameOverToggled) {
			return;
		}
		gameOverToggled = true;
		
		// ========================================================
		// container for ending song and setting proper variables
		
		// ===================================================
		// --- play count is iterated. Update PLAYCOUNT key:
		
		string debugLogMessage = "Increasing Play Count for the song " + PersistentGameplayData.currentSongData.songID + " from " + playCount.ToString();
		Debug.Log("ComboBar.playCount == " + playCount.ToString());
		
		// This tests the count from before this run. A song loaded with a count of 2 sets
		// lastFreePlay true.
		if(playCount >= 2) {
			PersistentGameplayData.lastFreePlay = true; // fixes bug where Free Play True always stayed active after levels.
		} else {
			PersistentGameplayData.lastFreePlay = false;
		}
		
		if(applyProgress & !PersistentGameplayData.limitSongPlayToTwentySeconds) {
			
			if(PlayerPrefs.GetInt("Facebook Mode", 0) == 0) {
				playCount++; // hmmm... confusing -_-
			}
			
			PersistentGameplayData.setCurrentSongData(PersistentGameplayData.SongSaveDataType.PlayCount, playCount.ToString());
			
			// ===================================================
			// --- downloaded score is iterated.
			
			PersistentGameplayData.Score_IncrementTotalScoreForAllSongs(currentScore);
			
			Debug.Log("------ APPLYING PROGRESS ------");
			
			PersistentGameplayData.completedSongToTheEnd = true; // This is used to determine is the crown shows on the next screen. Must always be true here b/c currentTime > toltaltime
	
		} else {
			
			PersistentGameplayData.completedSongToTheEnd = false;
			PersistentGameplayData.didFailCurrentSong = false;

		}
		
		Debug.LogWarning(debugLogMessage + " to " + playCount.ToString());
		
		eveHandlerObj.fadeOutMusic();
		
		// -- start transition timer
		
		if(!handleSceneUnloadNow) {
			// Update calls fadeToGameOverTransition the first frame after this time passes. With
			// "right now", that happens on the next Update.
			gameOverTransitionTime = Time.time + 3f; // wait 3 seconds until the trasnistion
		} else {
			gameOverTransitionTime = Time.time; // right now
		}
				
		// tell anyone else that the game is over
		if(gameOver != null) {
			// The gameOver listeners run before lastGameScore and lastStarScore are written below,
			// so during the callback those fields still hold earlier values.
			gameOver();
		}	
		
		PersistentGameplayData.lastGameScore = currentScore;
		PersistentGameplayData.lastStarScore = eveHandlerObj.currStarsEarnedInSong;
		
		// With an immediate unload, the monster fail event, mood update and animation and win check are all
		// skipped.
		if(!handleSceneUnloadNow) {
			
			// this prevents multiple monster fail states (destroys players... :(
			// The eventHandler, at the end of song, calls endFailure()
			if(!eveHandlerObj.sceneEndTransitionBegun) {
				// The fail event is raised only while the event handler has not begun its own end
				// transition.
				monsterStreakFailEvent(500);
			}
			
			eveHandlerObj.activeMonster.GetComponent<MonsterMain>().updateMonsterMoodBySong();
			eveHandlerObj.activeMonster.GetComponent<MonsterMain>().playMoodAnimation();
			performPerfectCheckAndDisplay();
			
		}
	}
	
	/// <summary>
	/// Reads the hit count needed to win from the text after the first '=' in
	/// completionRequirement. For example, "hits=40" needs 40. If lastGameEventsHit is at least
	/// that, the winner coroutine starts; otherwise, or when no event was hit, "Game Over!" pulses
	/// in. The 100% text is cleared either way.
	/// </summary>
	public void performPerfectCheckAndDisplay() {
		// --- manage displaying text encouragement for perfect songs
		
		if(PersistentGameplayData.lastGameEventsHit > 0) {
			
			String[] splitArray = GamePlayEventController.completionRequirement.Split(new char[] { '=' });
			int requiredVal = Convert.ToInt16(splitArray[1]);
			
			if(PersistentGameplayData.lastGameEventsHit >= requiredVal) {
				StartCoroutine(YouWinTheGame());
			} else {
				
				perfectSongTextObj.GetComponent<exSpriteFont>().text = "Game Over!";
				perfectSongTextObj.GetComponent<TextFadePulse>().fadeInPulse();
			}
		} else {
			perfectSongTextObj.GetComponent<exSpriteFont>().text = "Game Over!";
			perfectSongTextObj.GetComponent<TextFadePulse>().fadeInPulse();
		}
		
		HundredPercentSongTextObj.GetComponent<exSpriteFont>().text = string.Empty;
	}
	
	/// <summary>
	/// Raises doingWinnerAnimation so Update holds back the scene transition. It moves the Monster
	/// under winner and sends winner the PlayAnimation message, then shows "Winner!" two seconds
	/// later.
	/// </summary>
	IEnumerator YouWinTheGame() {
		doingWinnerAnimation = true;
		
		GameObject player = GameObject.Find("Monster");
		player.transform.parent = winner;
		winner.gameObject.SendMessage("PlayAnimation");
		
		yield return new WaitForSeconds (2);
		
		perfectSongTextObj.GetComponent<exSpriteFont>().text = "Winner!";
		perfectSongTextObj.GetComponent<TextFadePulse>().fadeInPulse();
	}
	
	/// <summary>
	/// Clears the flag, so the pending transition runs on the next Update if its time has already
	/// passed.
	/// </summary>
	public void WinnerAnimationFinished() {
		doingWinnerAnimation = false;
	}
	
	/// <summary>
	/// Needs scene objects named "Main Gameplay Camera" and "EndSong_FadePlane". Listeners of
	/// finalGameOver run before the menus load.
	/// </summary>
	private void fadeToGameOverTransition() {
		
		GameObject.Find("Main Gameplay Camera").GetComponent<exLayerMng>().enabled = false;
		
		GameObject endSongFadePlane = GameObject.Find("EndSong_FadePlane");
		endSongFadePlane.GetComponent<ScreenFadeControl>().toggleFadeIn();
		
		if(finalGameOver != null) {
			finalGameOver();
		}
		
		Game.loadMenusSceneFromGameOver();
	}

	/// <summary>
	/// Uses the position cached in Start. If Start returned early, it is still Vector3.zero.
	/// </summary>
	public void SendCameraToLoadingPosition(){
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		mainCamera.transform.position = loadingPosition;
		Debug.Log("Camera moved into Loading Position");
	}

	private float timeToPerformLoad = 0;
	private float gameOverTransitionTime = 0;
	private Vector3 loadingPosition = Vector3.zero;
	
	// ==========================================================
	
	bool rippleStarted = false;
	
	public AudioClip crashSound;
	public RippleBlast rippleObj;
	
	/// <summary>
	/// Every miss plays the crash sound. A miss at the floor also starts the ripple, at most once
	/// per instance, at the last ground-hit position. Any miss then ends the song with progress
	/// applied.
	/// </summary>
	public void Missed(int scoreAmt, bool isEventHittingFloor)
	{
		
		if(isEventHittingFloor) {
			NGUITools.PlaySound(crashSound);
			
			if(!rippleStarted) {
				rippleStarted = true;
				rippleObj.Grow(PersistentGameplayData.lastEventHitGroundPosition);
			}
			
		} else {
			NGUITools.PlaySound(crashSound);
		}

		GameOver(false, true); // false for game over. WE NEED TO GIVE THE MONSTER A SHOT TO PLAY THE FAILURE ANIMATIONS ^_^
	}	
	
	public AudioClip catchEventSound;
	
	/// <summary>
	/// The sound plays through this object's own AudioSource, which is added on first use. Its
	/// volume comes from the SFXVolume pref, default 1.
	/// </summary>
	public void Synced(int scoreAmt)
	{
		// since this object might be goofy with NGUI sounds, just use Sound w/ AudioClip param
		if(gameObject.audio == null) {
			gameObject.AddComponent<AudioSource>();
		}
		
		gameObject.audio.clip = catchEventSound;
		gameObject.audio.volume = PlayerPrefs.GetFloat("SFXVolume", 1f);
		gameObject.audio.Play();
		
		
		// The level-up check comes before the position moves, so the bump happens on the catch
		// after the bar reaches 10.
		if(currentPosition == 10) 
		{
			
			int possibleMaxWithGodMode = 99;
			
			if(currentMultiplier < possibleMaxWithGodMode) {
				
				currentMultiplier++;
				currentPosition = 0; // 3 is NICE for testing
				
				multiplierChanged(currentMultiplier);
				newMultiplier(currentMultiplier);
				
				// The glow requires a saved best above 0, so a song with no saved best multiplier
				// never glows here.
				if(highestMultiplier > 0 
					&& currentMultiplier > highestMultiplier 
					&& currentMultiplier > 0)
				{
					highestMultiplier = currentMultiplier;
					
					MultiplierTextObj.useOutline = true; // multipliertextobj
					
					if(!multiplierIsGlowing) // only invoke once 
					{
						multiplierIsGlowing = true;
						if(bestMultiplierForSongReached != null)
							bestMultiplierForSongReached(0);
					}
				}
			}
		}
		
		// The score uses the multiplier after any bump above. For example, 100 points at x3 adds
		// 300.
		currentScore += scoreAmt * currentMultiplier;
		
		hitEvents++;
		// The spinner handlers clear this flag when a spinner reaches or leaves the player.
		oneComboTickEarnedForSpinner = true;
		
		// then move position forward
		currentPosition++;		// multiplier tracked here
		currentStreak++;
		
		AdjustDots();
		checkForHighestScore();
	}
	
	/// <summary>
	/// Runs only while no glow is shown and a saved best exists. The first time the score passes
	/// the best, it turns the outline on and raises the event once; until then it forces the
	/// outline off. After the glow is set the check stops, so the outline stays on.
	/// </summary>
	private void checkForHighestScore() {
		
		if(!comboBarIsGlowing && highestScore > 0)
		{
			if(currentScore > highestScore)
			{
				if(ScoreTextObj != null) {
					ScoreTextObj.GetComponent<exSpriteFont>().useOutline = true;
				}
				
				comboBarIsGlowing = true;
				if(bestScoreForSongReached != null)
					bestScoreForSongReached(0);
			}
			else
			{
				if(ScoreTextObj != null) {
					ScoreTextObj.GetComponent<exSpriteFont>().useOutline = false;
				}
			}
		}
	}
	
	/// <summary>
	/// For positions 0 to 10, it shows each positive sprite whose numeric name is at or below the
	/// position; at 4, sprites named 1 to 4 show. For positions 0 to -10, it hides negative sprites
	/// named below the position and shows the rest. At 0 both passes run. Outside these ranges
	/// nothing changes.
	/// </summary>
	public void AdjustDots()
	{
		if(currentPosition >= 0 && currentPosition <= 10)
		{
			for(int i = 0; i < positiveIndicators.Count; i++)
			{
				int indicatorNumeric = Convert.ToInt32(positiveIndicators[i].name);
				
				if(indicatorNumeric <= currentPosition)
				{
					positiveIndicators[i].enabled = true;
				} 
				else 
				{
					positiveIndicators[i].enabled = false;
				}
			}
		}
		
		if(currentPosition <= 0 && currentPosition >= -10)
		{
			for(int i = 0; i < negativeIndicators.Count; i++)
			{
				int indicatorNumeric = Convert.ToInt32(negativeIndicators[i].name);
				
				if(indicatorNumeric < currentPosition)
				{
					negativeIndicators[i].enabled = false;
				}
				else
				{
					negativeIndicators[i].enabled = true;
				}
			}
		}
	}
	
	// ==================================================== CUE BALL SPINNER STUFF
	
	bool playerBalancingSpinner = false;
	bool oneComboTickEarnedForSpinner = false;
	
	/// <summary>
	/// The spinner handlers clear the earned tick when a spinner reaches or leaves the player.
	/// </summary>
	private void spinnerHitPlayer() {
		playerBalancingSpinner = true;
		oneComboTickEarnedForSpinner = false;
	}
	
	private void spinnerLeftPlayer() {
		playerBalancingSpinner = false;
		oneComboTickEarnedForSpinner = false;
	}
}

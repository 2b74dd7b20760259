/*
 * Turns a downloaded level catalog into static level settings and a list of timed enemy blocks,
 * then spawns pooled enemies against the music clock. gameplayBegun rebuilds the ten-object pool,
 * finds the music player and then starts LoadLevelScript, which reads that player's clip to scale
 * ammo, so that order matters. Update walks blockList by curLevelBlockIndex as music time passes.
 * It asks GetEventSpawnPosition for a clear spot and GetAvailableMineObject for an enemy.
 * gameplayWasReset puts active enemies back in the pool and destroys bullets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;

public class GamePlayEventController : MonoBehaviour {
	/// <summary>
	/// Filled in catalog order by LoadLevelScript and emptied at the start of each successful load;
	/// Update indexes it with curLevelBlockIndex.
	/// </summary>
	public List<LevelEventBlock> blockList = new List<LevelEventBlock>();

	public string levelName = string.Empty;
	public string levelDesc = string.Empty;
	public string levelTip = string.Empty;
	
	public Rect lastClickLocation = new Rect(0,20,100,20);
	
	/// <summary>
	/// Music time in seconds before which Update spawns nothing; the large starting value holds
	/// spawning off until a script sets it.
	/// </summary>
	private float firstEventStartsAt = 9000f;
	
	public GameObject slowBullet;
	public GameObject fastBullet;
	
	private static GameObject lazer;
	
	
	public Camera gameplayCamera;
	
	#region Global Level Settings
	/// <summary>
	/// Static so they outlive the controller; most are rewritten by LoadLevelScript, leaving the
	/// last loaded level's values for other scripts to read.
	/// </summary>
	public static int gameOverLevelThreshold = 0;
	public static int LevelJustPlayed = 0;
	public static string levelStreakSetting = "EASY";
	public static string completionRequirement = "Complete";
	public static float shieldDuration = 1.0f;
	public static float shieldCooldown = 10.0f;
	public static string gameType = "Normal";
	public static bool allowSlice = false;
	public static bool obstaclesEnabled = false;
	public static Vector3 obstacleProbabilites = Vector3.zero; //short,medium,long
	public static float stunLength = 0.5f;
	public static string levelBackgroundSceneName = "Campus";
	public static float monsterBulletSpeed = 150;
	public static bool userCanHaveTheShield = false;
	public static int bulletPurchaseQuantity = 20;
	public static bool levelsHaveBeenLoaded = false;
	public static bool spaceMinesEnabled = false;
	
	/// <summary>
	/// Stored in PlayerPrefs, so it persists between sessions; -1 means no value has been saved
	/// yet.
	/// </summary>
	public static int HighestLevelPlayed {
		get {
			return PlayerPrefs.GetInt("Highest Level Script Played", -1);
		} set {
			PlayerPrefs.SetInt("Highest Level Script Played", value);
		}
	}
	
	public static int levelVersions {
		get {
			return PlayerPrefs.GetInt("levelVersions", 0);
		} set {
			PlayerPrefs.SetInt("levelVersions", value);
		}
	}
	
	
	/// <summary>
	/// Loads the level script.
	/// </summary>
	public IEnumerator LoadLevelScript(string levelIndex) {
		// The whole catalog is fetched on each call and the requested level is picked out of it;
		// the coroutine resumes once the download finishes.
		string url = SongLibrary.SERVER_URL+"Levels/_LevelCatalog.xml";
		
		Debug.Log("#########     DOWNLOADING LEVEL SCRIPT...."+levelIndex);
			
        WWW wwwQuery = new WWW(url);
		
        yield return wwwQuery;
		
        // On a download error nothing below runs, so blockList, the statics and
        // levelsHaveBeenLoaded keep whatever they held before.
        if( wwwQuery.error == null) {
			// Clearing the blocks and repeatShift keeps a reload from appending to the last run's
			// blocks or carrying its repeat offset.
			blockList.Clear();
			repeatShift = 0;
			StringReader sr = new StringReader(wwwQuery.text);
			// One character is read and dropped before the parser sees the text, so the XML is
			// parsed from the second character on.
			sr.Read();
			
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, loading fetches no external DTDs or entities.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(sr);

			XmlNode masterNode = xmlDoc.SelectSingleNode("LEVELCATALOG");
			XmlElement masterElement = masterNode as XmlElement;
			if(masterElement.HasAttribute("gameOverLevelThreshold")){
				gameOverLevelThreshold = System.Convert.ToInt32(masterElement.GetAttribute("gameOverLevelThreshold"));
			}else{
				gameOverLevelThreshold = 0;	
			}
			
			// Get the level index by pulling event script N
			XmlNodeList levelScriptsList = xmlDoc.SelectNodes("LEVELCATALOG/LEVELEVENTSCRIPT");
		    foreach (XmlNode eventScriptNode in levelScriptsList ) {
				XmlElement script = eventScriptNode as XmlElement;
				// Matching is by exact string, so level "3" does not match an attribute "03". With
				// no match blockList stays empty; several matches append their blocks in turn, and
				// the last one's settings win.
				if(script.GetAttribute("level") != levelIndex) {
					continue;
				}
			    // The script's first child is the header: its attributes are the level settings
			    // and its element children are the blocks.
			    XmlNode levelBlocksHeader = eventScriptNode.FirstChild;
				XmlElement elem = levelBlocksHeader as XmlElement;
				
				// Accepts m:ss or plain seconds, e.g. "1:30" gives 1*60+30 = 90 and "90" gives 90
				// directly.
				if(elem.GetAttribute("firstBlockStartsAt").Contains(":")) {
					string[] rawTime = elem.GetAttribute("firstBlockStartsAt").Split(':');
					
					float minutes = System.Convert.ToSingle(rawTime[0], CultureInfo.InvariantCulture);
					float seconds = System.Convert.ToSingle(rawTime[1], CultureInfo.InvariantCulture);
					
					firstEventStartsAt = (minutes*60f)+seconds;
				} else {
					firstEventStartsAt = System.Convert.ToSingle(elem.GetAttribute("firstBlockStartsAt"), CultureInfo.InvariantCulture);
				}
				
				
				levelName = elem.GetAttribute("name");
				levelDesc = elem.GetAttribute("levelDescription");
				if(elem.HasAttribute("tip")){
					levelTip = elem.GetAttribute("tip");
				}else{
					levelTip = string.Empty;
				}
				if(elem.HasAttribute("stunLength")){
					stunLength = System.Convert.ToSingle(elem.GetAttribute("stunLength"), CultureInfo.InvariantCulture);
				}else{
					stunLength = 0.5f;
				}
				if(elem.HasAttribute("background")){
					levelBackgroundSceneName = elem.GetAttribute("background");
					// Only Concert and Power are kept; any other value, or none, becomes Concert.
					if(levelBackgroundSceneName != "Concert" && levelBackgroundSceneName != "Power"){
						levelBackgroundSceneName = "Concert";
					}
				}else{
					levelBackgroundSceneName = "Concert";
				}
				
				// GetAttribute returns an empty string for an absent attribute, so gameType and
				// the yes/on/speed checks below take their empty-string branch when the attribute
				// is not there.
				gameType = elem.GetAttribute("gameType");
				
				if(elem.HasAttribute("requirements")) {
					completionRequirement = elem.GetAttribute("requirements");
				} else {
					// Default requirement, which GameplayLevelDisplayManager shows as 85%.
					completionRequirement = "Percent=85";
				}
				
				if(elem.HasAttribute("monsterBulletSpeed")) {
					monsterBulletSpeed = System.Convert.ToSingle(elem.GetAttribute("monsterBulletSpeed"), CultureInfo.InvariantCulture);
				} else {
					monsterBulletSpeed = 150;
				}
				
			
				if(elem.HasAttribute("startAmmo_A")) {
					curAmmo_A = System.Convert.ToInt32(elem.GetAttribute("startAmmo_A"));
					// Worked numbers: startAmmo_A 20 with a 135-second clip gives 20 + (45/90)*20
					// = 30, and a 60-second clip gives 20 - 6.67, rounded to 13. This reads
					// musicPlayer, which gameplayBegun sets before starting this coroutine.
					if(PersistentGameplayData.QuickPlay == false && musicPlayer.clip != null) {
						// Scale startAmmo_A by the song's length relative to the default 90 seconds
						curAmmo_A = Mathf.RoundToInt(curAmmo_A + (((musicPlayer.clip.length-90)/90)*(curAmmo_A)));
					}
				} else {
					curAmmo_A = 0;
				}
				if(elem.HasAttribute("maxAmmo_A")) {
					maxAmmo_A = System.Convert.ToInt32(elem.GetAttribute("maxAmmo_A"));
					if(PersistentGameplayData.QuickPlay == false && musicPlayer.clip != null) {
						// Scale maxAmmo_A by the song's length relative to the default 90 seconds
						maxAmmo_A = Mathf.RoundToInt(maxAmmo_A + (((musicPlayer.clip.length-90)/90)*(maxAmmo_A)));
					}
				} else {
					maxAmmo_A = 0;
				}
				if(elem.HasAttribute("bulletPurchaseQuantity")) {
					bulletPurchaseQuantity = System.Convert.ToInt32(elem.GetAttribute("bulletPurchaseQuantity"));
				} else {
					bulletPurchaseQuantity = 20;
				}
				// Case-insensitive; anything but yes, including an absent attribute, disables the
				// shield.
				if(elem.GetAttribute("userCanHaveTheShield").ToLower() == "yes") {
					userCanHaveTheShield = true;	
				} else {
					userCanHaveTheShield = false;
				}
				if(elem.GetAttribute("slice").ToUpper() == "ON") {
					allowSlice = true;
				} else {
					allowSlice = false;
				}
				
				if(elem.HasAttribute("streak")) {
					levelStreakSetting = elem.GetAttribute("streak");
				} else {
					levelStreakSetting = "EASY"; // Default to easy.
				}
				
				// shieldDuration and shieldCooldown have no fallback, since float.Parse throws on
				// the empty string an absent attribute gives.
				shieldDuration = float.Parse(elem.GetAttribute("shieldDuration"), CultureInfo.InvariantCulture);
				
				shieldCooldown = float.Parse(elem.GetAttribute("shieldCooldown"), CultureInfo.InvariantCulture);
				
				// slow, medium and fast map to Easy, Medium and Hard; any other value, or none,
				// gives Easy.
				if(elem.GetAttribute("speed").ToLower() == "slow") {
					DifficultyManager.currentDifficulty = DifficultyManager.GameDifficulty.Easy;
				} else if(elem.GetAttribute("speed").ToLower() == "medium") {
					DifficultyManager.currentDifficulty = DifficultyManager.GameDifficulty.Medium;
				} else if(elem.GetAttribute("speed").ToLower() == "fast") {
					DifficultyManager.currentDifficulty = DifficultyManager.GameDifficulty.Hard;
				} else {
					DifficultyManager.currentDifficulty = DifficultyManager.GameDifficulty.Easy;
				}
				
				if(elem.GetAttribute("obstacles").ToLower() == "on") {
					obstaclesEnabled = true;
				} else {
					obstaclesEnabled = false;
				}
				
				// Each element child of the header becomes one block in document order; whitespace
				// and comment nodes are skipped.
				XmlNodeList list = levelBlocksHeader.ChildNodes;
				foreach (XmlNode node in list ) {
					LevelEventBlock newLevelBlock = new LevelEventBlock();
					
					XmlElement block = node as XmlElement;
					if(block == null) {
						continue;
					}
					
					float endsAtTime = 0;
					
					// A repeat block carries only repeatIndex and, if given, restartTime; its
					// spawn and projectile fields stay at their defaults because Update only jumps
					// back from it.
					if(block.HasAttribute("repeatBlock")) {
						newLevelBlock.isRepeatBlock = true;
						newLevelBlock.repeatIndex = System.Convert.ToInt32(block.GetAttribute("repeatBlock"));
						
						if(block.HasAttribute("restartTime")){
							newLevelBlock.restartTime = System.Convert.ToInt32(block.GetAttribute("restartTime"));
						}
					} else {
						newLevelBlock.isRepeatBlock = false;
						newLevelBlock.repeatIndex = 0;
						newLevelBlock.restartTime = 0;
						
						// Without endsAt the block ends at 0, so Update moves past it at its first
						// spawn check.
						if(block.HasAttribute("endsAt")){
							if(block.GetAttribute("endsAt").Contains(":")){
								// Timing String is via m:ss format
								string[] endsAtSplit = block.GetAttribute("endsAt").Split(':');
								
								float min = System.Convert.ToSingle(endsAtSplit[0], CultureInfo.InvariantCulture);
								float sec = System.Convert.ToSingle(endsAtSplit[1], CultureInfo.InvariantCulture);
								
								endsAtTime = min*60f + sec;
							} else {
								//Timing String via decimal format.
								endsAtTime = System.Convert.ToSingle(block.GetAttribute("endsAt"), CultureInfo.InvariantCulture);
							}
						} else {
							Debug.LogError("<============= E R R O R ==============>\n BLOCK ON LEVEL "+levelIndex+" DOES NOT HAVE THE \"endsAt\" ATTRIBUTE: " + block.ToString(), this);
						}
						
						newLevelBlock.endsAt = endsAtTime;
						
						// These numeric attributes are required: Convert.ToSingle throws on the
						// empty string an absent attribute gives.
						newLevelBlock.timeBetweenSpawns = System.Convert.ToSingle(block.GetAttribute("timeBetweenSpawns"), CultureInfo.InvariantCulture);
						
						newLevelBlock.timeToActivate = System.Convert.ToSingle(block.GetAttribute("timeToActivate"), CultureInfo.InvariantCulture);
						
						if(block.HasAttribute("movementSpeed")) {
							newLevelBlock.movementSpeed = block.GetAttribute("movementSpeed");
						} else {
							newLevelBlock.movementSpeed = "20,30,40";
						}
						
						newLevelBlock.shooting = block.GetAttribute("shooting");
						
						if(block.HasAttribute("firstShot")) {
							newLevelBlock.firstShot = System.Convert.ToSingle(block.GetAttribute("firstShot"), CultureInfo.InvariantCulture);
						} else {
							newLevelBlock.firstShot = 0;
						}
						newLevelBlock.timeBetweenShots = System.Convert.ToSingle(block.GetAttribute("timeBetweenShots"), CultureInfo.InvariantCulture);
						newLevelBlock.projectileSpeed = System.Convert.ToSingle(block.GetAttribute("projectileSpeed"), CultureInfo.InvariantCulture);
						newLevelBlock.projectileWidth = System.Convert.ToSingle(block.GetAttribute("projectileWidth"), CultureInfo.InvariantCulture);
						newLevelBlock.projectileLength = System.Convert.ToSingle(block.GetAttribute("projectileLength"), CultureInfo.InvariantCulture);
						newLevelBlock.projectileGraphic = block.GetAttribute("projectileGraphic");
						
						newLevelBlock.explosionHeight = System.Convert.ToSingle(block.GetAttribute("explosionHeight"), CultureInfo.InvariantCulture);
						newLevelBlock.explosionWidth = System.Convert.ToSingle(block.GetAttribute("explosionWidth"), CultureInfo.InvariantCulture);
						newLevelBlock.explosionTime = System.Convert.ToSingle(block.GetAttribute("explosionTime"), CultureInfo.InvariantCulture);
						
						newLevelBlock.enemySkin = block.GetAttribute("enemySkin");
						
						if(string.IsNullOrEmpty(block.GetAttribute("projectileColor"))) {
							Debug.LogError("Color must be in R,G,B,Alpha format. You provided: " + block.GetAttribute("projectileColor"));
						}
						
						string[] projectileColorSplit = block.GetAttribute("projectileColor").Split(',');
						// Four comma-separated 0-255 values become 0-1 channels, e.g.
						// "255,128,0,255" gives (1, 0.502, 0, 1).
						newLevelBlock.projectileColor = new Color(System.Convert.ToSingle(projectileColorSplit[0], CultureInfo.InvariantCulture)/255f, System.Convert.ToSingle(projectileColorSplit[1], CultureInfo.InvariantCulture)/255f, System.Convert.ToSingle(projectileColorSplit[2], CultureInfo.InvariantCulture)/255f, System.Convert.ToSingle(projectileColorSplit[3], CultureInfo.InvariantCulture)/255f);
						
						List<Vector3> spawnLocations = new List<Vector3>();
						List<Vector3> waypoints = new List<Vector3>();
						// Get all the Spawn Locations and waypoints
						foreach (XmlNode child in block.ChildNodes) {
							XmlElement childElement = child as XmlElement;
						
							if(childElement != null){
								
								if(childElement.Name == "SPAWNLOCATION") {
									// Spawn locations stay in the 960x640 layout and are scaled to
									// the screen at spawn time.
									Vector3 newSpawnPoint = new Vector3(System.Convert.ToSingle(childElement.GetAttribute("x"), CultureInfo.InvariantCulture), System.Convert.ToSingle(childElement.GetAttribute("y"), CultureInfo.InvariantCulture), 0);
									spawnLocations.Add(newSpawnPoint);
								}
								
								if(childElement.Name == "WAYPOINT"){
									// Waypoints are scaled now: x 480 on a 1920-pixel-wide screen
									// becomes 960.
									Vector3 newWayPoint = new Vector3(System.Convert.ToSingle(childElement.GetAttribute("x"), CultureInfo.InvariantCulture)/960f * Screen.width, System.Convert.ToSingle(childElement.GetAttribute("y"), CultureInfo.InvariantCulture)/640f * (Screen.height), 0);
									waypoints.Add(newWayPoint);
								}
							}
						}
						newLevelBlock.spawnLocations = spawnLocations;
						newLevelBlock.wayPoints = waypoints;
						
					}
					// Repeat blocks are added too, keeping their position in the list.
					blockList.Add(newLevelBlock);
					
				}
				
			}
			// Set after any successful download, even when no script matched levelIndex.
			levelsHaveBeenLoaded = true;
			
        } else {
			Debug.LogError("ERROR: "+wwwQuery.error+"\n" + url);
		}
    }
	#endregion
	public int curLevelBlockIndex;
	
	/// <summary>
	/// Sum of the shifts that repeat passes have added to block end times; 0 after each load.
	/// </summary>
	private float repeatShift;
	
	/// <summary>
	/// Music time of the last spawn; it is reset to 0 on each block change so the new block's first
	/// spawn is due at once.
	/// </summary>
	private float lastEventSpawnTime;
	
	public GameObject spawnPoint,wayPoint,spawnPoints,wayPoints;
	
	/// <summary>
	/// Null until gameplayBegun finds it, and Update does nothing while it is null.
	/// </summary>
	AudioSource musicPlayer;
	
	public float curMusicTime;
	
	
	#region Mine Pooling and behavior
	public GameObject mine;
	public List<GameObject> minePoolObjects = new List<GameObject>();
	
	/// <summary>
	/// Set per level by LoadLevelScript, and scaled by song length outside QuickPlay.
	/// </summary>
	public static int curAmmo_A = 0;
	public static int maxAmmo_A = 0;
	
	void Awake() {
	}
	
	public GameObject GetMonsterBulletPrefab() {
		
		GameObject prefabToUse = null;
		
		if(!Game.HasFastBullet) {
			prefabToUse = slowBullet;
		} else {
			prefabToUse = fastBullet;
		}
		
		return prefabToUse;
	}
	
	/// <summary>
	/// Builds ten inactive, ready enemies parked at (999,999,999) under the Gameplay Container;
	/// without that container the pool stays empty and every request returns null.
	/// </summary>
	public void SetupMinePool() {
		
		// The last run's pool goes, so a restart starts again from ten enemies.
		foreach(GameObject oldMine in minePoolObjects) Destroy(oldMine);
		
		minePoolObjects.Clear();
		// Create the objects inside the pool for use later.
		
		GameObject gameplayContainer = GameObject.Find("Gameplay Container");
		
		if(gameplayContainer == null) {
			Debug.LogError("CANNOT CREATE ENEMY EVENT POOL. MISSING GAMEPLAY CONTAINER.");
			return;
		}
		for(int i = 0; i < 10; i++) { // Instantiate each Pool Object at this point.
			
			GameObject mineObj;
			mineObj = Instantiate(mine, new Vector3(999,999,999), Quaternion.identity) as GameObject;
			mineObj.GetComponent<EnemyBehaviors>().isReady = true;
			mineObj.name = "UNUSED ENEMY POOL OBJECT";
			mineObj.transform.parent = gameplayContainer.transform;
			mineObj.SetActive(false); // Disable Pool Object until we activate it for use.
			minePoolObjects.Add(mineObj);
		}
	}
	
	/// <summary>
	/// Returns null while RippleBlast.activated is set, when three or more pool objects are active,
	/// or when none is ready. Otherwise it hands out the first ready object, marked busy, activated
	/// and moved to the given position.
	/// </summary>
	public GameObject GetAvailableMineObject(Vector3 positionToPlaceEnemy) {
		
		if(RippleBlast.activated) return null;
		
		
		
		GameObject mineGameObj = null;
		
		int count = 0;
		foreach(GameObject mine in minePoolObjects) {
			if(mine.activeSelf) {
				count++;
			}
		}
		
		if(count >= 3){
			return null;	
		}
		
		Debug.Log("Getting available Enemy Object.. minePoolCount = " + minePoolObjects.Count);
		
		for(int i = 0; i < minePoolObjects.Count; i++) {
			if(minePoolObjects[i] != null) {
				if(minePoolObjects[i].GetComponent<EnemyBehaviors>().isReady){
					mineGameObj = minePoolObjects[i];
					mineGameObj.GetComponent<EnemyBehaviors>().isReady = false;
					mineGameObj.SetActive(true);
					
					
					mineGameObj.transform.position = positionToPlaceEnemy;
					
					break;
				}
			} else { // Hunting down the bug where these objects are null.
				// Stepping back after the removal keeps the item that shifts down into slot i.
				minePoolObjects.RemoveAt(i--);
			}
		}
		return mineGameObj;
	}

	/// <summary>
	/// Reverses GetAvailableMineObject: tweens stop, the object is parked and reset, and isReady
	/// lets it be handed out again.
	/// </summary>
	public void ReturnEnemyToMinePool(GameObject mineObj) {
		iTween.Stop(mineObj);
		mineObj.transform.position = new Vector3(999,999,999);
		mineObj.GetComponent<EnemyBehaviors>().isReady = true;
		mineObj.GetComponent<EnemyBehaviors>().ResetToInactiveState();
		mineObj.SetActive(false); // Put the Enemy back into the pool.
	}
	#endregion
	
	void OnEnable () {
		// Subscribing only while enabled keeps the static events from calling a disabled or
		// destroyed controller.
		MusicEventHandler.gameplayWasReset += gameplayWasReset;
		MusicEventHandler.gameplayBegun += gameplayBegun;
	}
	
	void OnDisable () {
		MusicEventHandler.gameplayWasReset -= gameplayWasReset;
		MusicEventHandler.gameplayBegun -= gameplayBegun;
	}
	
	void gameplayBegun() {
		
		Debug.Log("SETTING UP MINE POOL.");
		SetupMinePool();
		// The music player only exists once the Song Scene is loaded.
		musicPlayer = GameObject.Find("MusicPlayer").audio;
		musicPlayer.time = 0; // Just to be safe.
		
		// Restarting the block index and spawn clock lets the first block's first spawn fall due
		// as soon as music time reaches firstEventStartsAt.
		curLevelBlockIndex = 0;
		lastEventSpawnTime = 0;
		StartCoroutine(LoadLevelScript(Game.SelectedLevel.ToString()));
	}
	
	void gameplayWasReset() {
		Debug.Log("GAMEPLAY WAS RESET");
		
		curLevelBlockIndex = 0;
		lastEventSpawnTime = 0;
		
		// FindObjectsOfType sees only active objects, so enemies already parked in the pool are
		// left alone; entries flagged isSubColliderForBullets are skipped.
		EnemyBehaviors[] em = FindObjectsOfType(typeof(EnemyBehaviors)) as EnemyBehaviors[];
					
		for(int i = 0; i < em.Length; ++i) {
			if(em[i] != null && !em[i].isSubColliderForBullets) {
				ReturnEnemyToMinePool(em[i].gameObject);
			}
		}
		
		foreach(BulletBehaviors bullet in FindObjectsOfType(typeof(BulletBehaviors)) as BulletBehaviors[]) Destroy(bullet.gameObject);
		
		// gameplayBegun, which follows the reset, loads the level script again.
	}
	
	
	
	// Use this for initialization
	void Start () {
		curLevelBlockIndex = 0;
	}
	
	public static GameObject GetLAZERBEAM() {
		return lazer;
	}
	
	// Update is called once per frame
	void Update () {
		// Music time drives all spawning, so a stopped or paused player freezes the level.
		if(musicPlayer == null) return;
		curMusicTime = musicPlayer.time;
		if(!musicPlayer.isPlaying){
			return;
		}
		if(musicPlayer.time >= firstEventStartsAt) {
			
			
			// A repeat block jumps back to its repeatIndex and shifts every block's end time
			// except the last by the second-to-last block's endsAt as loaded (repeatShift holds
			// what earlier passes added), so each pass repeats the same span later in the song.
			if(blockList[curLevelBlockIndex].isRepeatBlock == true) {
				
				
				int lastBlockIndex = blockList[curLevelBlockIndex].repeatIndex;
				
				curLevelBlockIndex = lastBlockIndex;
				
				// Example: blocks 0 and 1 end at 10 and 20, and block 2 repeats from 0. Pass one:
				// shift = 20 - 0, the ends become 30 and 40, and repeatShift is 20. Pass two:
				// shift = 40 - 20 = 20, and the ends become 50 and 60.
				float shift = blockList[blockList.Count-2].endsAt - repeatShift;
				repeatShift += shift;
				for(int i = 0; i< blockList.Count-1; i++) {
					 blockList[i].endsAt += shift;
				}
				
				return;
			} else {
			
				
				// Spawns are due every timeBetweenSpawns seconds of music. Block endings are only
				// checked inside this branch, so a block ends at the first due spawn at or after
				// its endsAt.
				if(musicPlayer.time >= lastEventSpawnTime + blockList[curLevelBlockIndex].timeBetweenSpawns){
					
					float stopWhen = 85f;
					// Spawning stops in the last three seconds of the clip; the 85 is replaced at
					// once.
					stopWhen = musicPlayer.clip.length-3;
					if(musicPlayer.time > (stopWhen) || !musicPlayer.isPlaying){
						return;
					}
					
				
					// A block with no spawn locations spawns nothing but still ends on schedule.
					if(blockList[curLevelBlockIndex].spawnLocations != null && blockList[curLevelBlockIndex].spawnLocations.Count>0){
						
						Vector3 spawnPosition = GetEventSpawnPosition();
						
						if(spawnPosition != new Vector3(-1,-1,-1)) {
							
						
							// Set before asking the pool, so a null result still waits a full
							// interval; a blocked position skips this line and is retried next
							// frame.
							lastEventSpawnTime = musicPlayer.time;
							
							GameObject enemy = GetAvailableMineObject(spawnPosition);
							if(enemy != null) {
								EnemyBehaviors em = enemy.GetComponent<EnemyBehaviors>();
								// The enemy gets this controller and its block index, takes the
								// block's enemySkin as its name, and is sent FindAndMoveToNode,
								// which must have a receiver or Unity logs an error.
								em.GAMEPLAYEVENTCONTROLLER = this;
								em.myLevelBlockIndex = curLevelBlockIndex;
								em.ResetToInactiveState();
								
								enemy.gameObject.name = blockList[curLevelBlockIndex].enemySkin;
								enemy.SendMessage("FindAndMoveToNode", SendMessageOptions.RequireReceiver);
							} else {
								Debug.Log("No Events Available for spawning.");
							}
						} else {
							// We couldnt get a spawn position after several tries. We'll just skip spawning an event this round.
							Debug.LogWarning(spawnPosition.ToString() + "  Did not spawn enemy because there was something in the way.");
						}
						
					}
					
					if(musicPlayer.time >= blockList[curLevelBlockIndex].endsAt){
						
						lastEventSpawnTime = 0;
						curLevelBlockIndex++;
					}
				
					// Clamped to the last block, which goes on spawning after its endsAt.
					if(curLevelBlockIndex > blockList.Count-1){
						curLevelBlockIndex = blockList.Count-1;	
					}
				}
				
			}
			
		}
	}
	
	/// <summary>
	/// Picks a random spawn location (Random.Range excludes the upper bound) and scales it from
	/// 960x640 to the screen, e.g. (480,320) on 1920x1080 gives (960,540). It then takes the point
	/// one unit along the camera ray through it, with z later set to 20.
	/// </summary>
	private Vector3 GetEventSpawnPosition() {
		
		if(gameplayCamera == null) {
			gameplayCamera =  GameObject.Find("Main Gameplay Camera").GetComponent<Camera>();
		}
		
		// Set variables that we will need
		Vector3 screenDimensions = new Vector3(Screen.width, Screen.height, 0);
		Vector3 spawnPosition = new Vector3(-1,-1,-1);
		
		
		///// Get a random selection of a spawn point (assumes at least 1 spawn location)
		Vector3 coordinates = blockList[curLevelBlockIndex].spawnLocations[UnityEngine.Random.Range(0,blockList[curLevelBlockIndex].spawnLocations.Count)];
		Vector2 spawnPos = new Vector2((coordinates.x/960f)*Screen.width, (coordinates.y/640f)*Screen.height);
		spawnPosition = gameplayCamera.ScreenPointToRay(new Vector3(spawnPos.x, spawnPos.y, 0)).GetPoint( 1 );
		
		////// Determine if this spawn position is clear to use or not.
		bool foundSpawnPosition = false;
		bool nothingIsAlive = true;
		// The spot counts as clear if nothing in the pool is active, or as soon as one active
		// enemy is far enough away, even if another stands close. Screen depth from
		// WorldToScreenPoint also counts in that distance, since spawnPos converts with z 0.
		foreach(GameObject enemy in minePoolObjects) {
			if(enemy.activeSelf) {
				nothingIsAlive = false;
				
				// An active enemy more than half a screen width from the spot lets the spawn go ahead.
				if(Vector3.Distance(gameplayCamera.WorldToScreenPoint(enemy.transform.position), spawnPos) > (Screen.width/2)) {
					foundSpawnPosition = true; // We will allow the spawn point now.
					break; // break out of the loop now...no reason to test any other enemies.
				}
			}
		}
		
		
		if(foundSpawnPosition || nothingIsAlive) {
			return new Vector3(spawnPosition.x, spawnPosition.y, 20);
		} else {
			return new Vector3(-1,-1,-1);
		}
		
		
	}
	
	/// <summary>
	/// One block of a level script; a repeat block uses only isRepeatBlock, repeatIndex and
	/// restartTime.
	/// </summary>
	[System.Serializable]
	public class LevelEventBlock {
		public bool isRepeatBlock;
		public int repeatIndex;
		public float restartTime;
		public string enemySkin;
		/// <summary>
		/// Music time in seconds when the block ends; repeat passes push it later.
		/// </summary>
		public float endsAt;
		public float timeBetweenSpawns;
		public float timeToActivate;
		public string movementSpeed;
		public string shooting;
		public float firstShot;
		public float timeBetweenShots;
		public float projectileSpeed;
		public float projectileWidth;
		public float projectileLength;
		public string projectileGraphic;
		public Color projectileColor;
		public float explosionWidth;
		public float explosionHeight;
		public float explosionTime;
		/// <summary>
		/// Spawn locations are in 960x640 layout units, waypoints in screen pixels.
		/// </summary>
		public List<Vector3> spawnLocations = new List<Vector3>();
		public List<Vector3> wayPoints = new List<Vector3>();
	}
}

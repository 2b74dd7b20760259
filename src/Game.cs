/*
 * Persists the player's level, character and purchase choices in PlayerPrefs and runs the flow
 * from menu selection through song loading, tutorial, gameplay and results. ChangeLevel and
 * ChangeCharacter store choices and raise static events, and locked levels are sent to the store
 * instead. PurchaseProduct queries Google Play inventory, buys the product if it is not already
 * owned, and records the result with StorePurchaseRecord. DoStartLevel resolves the selected level
 * to a song, fills a SongData component, waits for the assets and any tutorial, then loads the
 * gameplay scenes additively. The changingLevels flag is shared between level selection and level
 * start so neither runs during a load.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Stored value is clamped to 0..3, so setting 7 stores 3; ChangeLevel relies on indices 2 and
    /// 3 being the expansion levels.
    /// </summary>
    public static int SelectedLevel
    {
        get { return PlayerPrefs.GetInt("Selected Level", 0); }
        set { PlayerPrefs.SetInt("Selected Level", Mathf.Clamp(value, 0, 3)); }
    }
    /// <summary>
    /// Clamped to 0..3 like SelectedLevel; ChangeCharacter and Awake use the stored value to index
    /// monsterVarietyList.
    /// </summary>
    public static int SelectedCharacter
    {
        get { return PlayerPrefs.GetInt("Selected Character", 0); }
        set { PlayerPrefs.SetInt("Selected Character", Mathf.Clamp(value, 0, 3)); }
    }
	/// <summary>
	/// Stored as a string and read with bool.Parse, which accepts both the "True" written by this
	/// setter and the "true" written by StorePurchaseRecord for the id "fastbullet".
	/// </summary>
	public static bool HasFastBullet
	{
		get{ return bool.Parse (PlayerPrefs.GetString ("fastbullet IsPurchased", "false")); } 
		set{ PlayerPrefs.SetString("fastbullet IsPurchased", (value).ToString()); }
	}
	/// <summary>
	/// Same string flag scheme as HasFastBullet; StorePurchaseRecord("shield") writes the key read
	/// here.
	/// </summary>
	public static bool HasShield
	{
		get{ return bool.Parse (PlayerPrefs.GetString ("shield IsPurchased", "false")); } 
		set{ PlayerPrefs.SetString("shield IsPurchased", (value).ToString()); }
	}
	/// <summary>
	/// Only StorePurchaseRecord with the id 001EXP (any case) sets this, and ChangeLevel requires
	/// it for levels 2 and 3.
	/// </summary>
	public static bool HasExpansionPack1
	{
		get{ return bool.Parse (PlayerPrefs.GetString ("HasExpansionPack1", "false")); } 
		set{ PlayerPrefs.SetString("HasExpansionPack1", (value).ToString()); }
	}
    [SerializeField]
    private GameObject buyLevelsPopup;
    [SerializeField]
    private GameObject tutorialWindow;


    /// <summary>
    /// Set true by StartLevel and false by ReplayLevel, so a replay never shows the tutorial.
    /// </summary>
    private bool canShowTutorial;
    /// <summary>
    /// Static so the controller found by the first instance is reused by later instances and by
    /// DoStartLevel.
    /// </summary>
    public static GamePlayEventController gpec;
    /// <summary>
    /// Called whenever the user has selected a new level.
    /// </summary>
    public static event Action<int> SelectedLevelChanged;
    /// <summary>
    /// Called whenever the player has selected a character.
    /// </summary>
    public static event Action<int> SelectedCharacterChanged;
    /// <summary>
    /// Called when a new level is successfully loaded.
    /// </summary>
    public static event Action<int> LevelStarted;
    /// <summary>
    /// Called when the game song has completed, and results are shown to the player.
    /// </summary>
    public static event Action FinishedSong;
    /// <summary>
    /// Called when a purchase fails.
    /// </summary>
    public static event Action PurchaseFailed;
    /// <summary>
    /// Called when a purchase succeeds fully.
    /// </summary>
    public static event Action PurchaseSuccess;
    /// <summary>
    /// Called when a purchase begins, with a status message and the scene to return to.
    /// </summary>
    public static event Action<string, string> PurchaseStarted;
    /// <summary>
    /// Called when the player cancels a purchase.
    /// </summary>
    public static event Action PurchaseCanceled;
    /// <summary>
    /// Called when a purchase restoration fails.
    /// </summary>
    public static event Action RestoreFailed;
    /// <summary>
    /// Called when a purchase has been restored successfully.
    /// </summary>
    public static event Action RestoreSuccess;


    
    public GameObject collectedEventPrefab;
    public GameObject obstacleHitPlayerEffectPrefab;
    public GameObject powerupButton1;
    public GameObject powerupButton2;
    [SerializeField]
    private SongLibrary sLib;
    [SerializeField]
    private MonsterLibrary monsters;
    /// <summary>
    /// Static copy of the serialized library; the first instance to wake sets it and later
    /// instances keep that one.
    /// </summary>
    public static MonsterLibrary Monsters = null;
    private SceneController sc;
    [SerializeField]
    private UILabel results_Title;
    [SerializeField]
    private UILabel results_MyBest;
    [SerializeField]
    private UILabel results_SongName;
    [SerializeField]
    private UILabel results_Score;

    /// <summary>
    /// Guards against overlapping loads: set at the start of DoStartLevel and cleared when the song
    /// scene is loaded or the song is not found, and ChangeLevel ignores requests while it is set.
    /// </summary>
    private bool changingLevels;

    /// <summary>
    /// Written only by the billing callbacks registered in Start; PurchaseProduct fails immediately
    /// while it is false.
    /// </summary>
    static bool billingSupported;
    /// <summary>
    /// True from ShowTutorial until the tutorial-finished handler hides the window; DoStartLevel
    /// polls it before loading the song scene.
    /// </summary>
    bool TutorialOpen = false;

    void Awake()
    {
        sc = FindObjectOfType(typeof(SceneController)) as SceneController;
        if (Game.Monsters == null)
        {
            Game.Monsters = monsters;
        }
        if (gpec == null)
        {
            gpec = FindObjectOfType(typeof(GamePlayEventController)) as GamePlayEventController;
        }

        // Runs on the static library even when this instance's own serialized library was not the
        // one kept.
        Monsters.initLibrary();

        PersistentGameplayData.monsterLibraryObj = Monsters;
        PersistentGameplayData.loadMonsterDataFromDevice();
        sLib = FindObjectOfType(typeof(SongLibrary)) as SongLibrary;

        // The catalog loads asynchronously; DoStartLevel waits until sLib.Songs has at least one
        // entry before searching it.
        StartCoroutine(sLib.LoadCatalog());

        // Gives the player a default monster from the saved character index if none was loaded
        // from the device.
        if (PersistentGameplayData.selectedMonsterVariety == null)
        {
            PersistentGameplayData.selectedMonsterVariety = Monsters.monsterVarietyList[SelectedCharacter];
        }
    }

    void Start()
    {
        // Replays the saved selections through the normal setters so listeners receive the changed
        // events at startup.
        ChangeLevel(SelectedLevel);
        ChangeCharacter(SelectedCharacter);

        GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
        // These callbacks are the only writers of billingSupported, so purchases fail until the
        // billing check reports support.
        GoogleIABManager.billingSupportedEvent += () =>
        {
            Debug.LogError("IAB SUPPORTED: TRUE");
            billingSupported = true;
        };
        GoogleIABManager.billingNotSupportedEvent += (string error) =>
        {
            Debug.LogError("IAB NOT SUPPORTED: " + error);
            billingSupported = false;
        };
    }

    /// <summary>
    /// Convert.ToInt16 throws FormatException for text that is not a number, so this overload
    /// expects a numeric string.
    /// </summary>
    public void ChangeLevel(string index)
    {
        ChangeLevel(Convert.ToInt16(index));
    }
    public void ChangeLevel(int index)
    {
        if (changingLevels)
        {
            return;
        }
        // Levels 0 and 1 are always free; 2 and 3 need the expansion pack, otherwise the store
        // opens; any other index does nothing.
        if (index < 2)
        {
            SelectedLevel = index;
            Debug.Log("Selected Level changed to: " + SelectedLevel);
            if (SelectedLevelChanged != null) { SelectedLevelChanged(index); }
        }
        else if (index == 2 || index == 3)
        {
            if (HasExpansionPack1)
            {
                SelectedLevel = index;
                Debug.Log("Selected Level changed to: " + SelectedLevel);
                if (SelectedLevelChanged != null) { SelectedLevelChanged(index); }
            }
            else
            {
                BuyLevels();
            }
        }
        else
        {
            return;
        }

    }
    void OpenBuyLevelScreen()
    {
        // Calls a method named OpenWindow on the popup's components through Unity messaging.
        buyLevelsPopup.SendMessage("OpenWindow");
    }

    public void BuyLevels()
    {
        // The store page is opened with the same product id that StorePurchaseRecord maps to
        // HasExpansionPack1.
        sc.GoToStore("001EXP");
    }

    public void RestorePurchases()
    {
    }
    

    /// <summary>
    /// Raises PurchaseStarted, queries inventory for the lowercased id, and either credits an
    /// existing purchase or starts a new one; each outcome is reported through PurchaseSuccess or
    /// PurchaseFailed.
    /// </summary>
    public static void PurchaseProduct(string purchaseID)
    {
        if (PurchaseStarted != null) { PurchaseStarted("Connecting to Store, Please Wait...", "LevelSelect"); }
        if (billingSupported)
        {
            Debug.Log("IAB Sending QueryInventory");
            GoogleIAB.queryInventory(new string[] { purchaseID.ToLower() });

            // The handlers are declared null first so each anonymous delegate can refer to both
            // variables and remove itself and its partner, making the pair one-shot.
            Action<string> queryFailed = null;
            Action<List<GooglePurchase>, List<GoogleSkuInfo>> querySucceeded = null;
            queryFailed = delegate (string error)
            {
                GoogleIABManager.queryInventoryFailedEvent -= queryFailed;
                GoogleIABManager.queryInventorySucceededEvent -= querySucceeded;
                if (PurchaseFailed != null) { PurchaseFailed(); }
            };
            GoogleIABManager.queryInventoryFailedEvent += queryFailed;

            querySucceeded = delegate (List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
            {
                GoogleIABManager.queryInventoryFailedEvent -= queryFailed;
                GoogleIABManager.queryInventorySucceededEvent -= querySucceeded;
                // An existing purchase with the same lowercased id counts as owned:
                // PurchaseSuccess is raised and the record is stored again below without buying.
                bool hasPurchased = false;
                foreach (GooglePurchase p in purchases)
                {
                    if (p.productId == purchaseID.ToLower())
                    {
                        hasPurchased = true;
                        if (PurchaseSuccess != null) { PurchaseSuccess(); }
                        break;
                    }
                }
                if (!hasPurchased)
                {
                    Debug.Log("Purchasing " + purchaseID.ToLower());
                    GoogleIAB.purchaseProduct(purchaseID.ToLower());

                    // Same one-shot pattern as the inventory handlers, so a later purchase does
                    // not trigger these callbacks again.
                    Action<string> purchFailed = null;
                    Action<GooglePurchase> purchSucceeded = null;
                    purchFailed = delegate (string error)
                    {
                        GoogleIABManager.purchaseFailedEvent -= purchFailed;
                        GoogleIABManager.purchaseSucceededEvent -= purchSucceeded;
                        if (PurchaseFailed != null) { PurchaseFailed(); }
                    };
                    GoogleIABManager.purchaseFailedEvent += purchFailed;

                    purchSucceeded = delegate (GooglePurchase p)
                    {
                        GoogleIABManager.purchaseFailedEvent -= purchFailed;
                        GoogleIABManager.purchaseSucceededEvent -= purchSucceeded;
                        // The record is written before PurchaseSuccess so listeners see the
                        // updated flag.
                        StorePurchaseRecord(purchaseID.ToLower());
                        if (PurchaseSuccess != null) { PurchaseSuccess(); }
                    };
                    GoogleIABManager.purchaseSucceededEvent += purchSucceeded;
                }
                else
                {
                    Debug.Log("Already Had Past Purchase: " + purchaseID.ToLower());
                    StorePurchaseRecord(purchaseID.ToLower());
                }
            };
            GoogleIABManager.queryInventorySucceededEvent += querySucceeded;
        }
        else
        {
            Debug.Log("Cancelling purchase, Billing Not Supported");
            if (PurchaseFailed != null) { PurchaseFailed(); }
        }
    }

    /// <summary>
    /// Compares in upper case, so the lowercased "001exp" from PurchaseProduct still unlocks the
    /// expansion; any other id becomes the key "&lt;id&gt; IsPurchased" with the value "true".
    /// </summary>
    public static void StorePurchaseRecord(string productIdentifier)
    {
        if (productIdentifier.ToUpper() == "001EXP")
        {
            Debug.Log("Giving Credit For Levels Purchase.");
            HasExpansionPack1 = true;
        }
        else
        {
            PlayerPrefs.SetString(productIdentifier + " IsPurchased", "true");
        }
    }

    public void ChangeCharacter(string index)
    {
        ChangeCharacter(Convert.ToInt16(index));
    }
    /// <summary>
    /// The monster is taken from the clamped stored value, so monsterVarietyList needs an entry at
    /// that index; the event still gets the index as passed.
    /// </summary>
    public void ChangeCharacter(int index)
    {
        SelectedCharacter = index;
        PersistentGameplayData.selectedMonsterVariety = Monsters.monsterVarietyList[SelectedCharacter];
        if (SelectedCharacterChanged != null) { SelectedCharacterChanged(index); }
    }

    void StartLevel()
    {
        canShowTutorial = true;
        StartCoroutine(DoStartLevel());
    }
    void ReplayLevel()
    {
        canShowTutorial = false;
        StartCoroutine(DoStartLevel());
    }
    /// <summary>
    /// Loads the selected level end to end; control only returns to menus early when a guard fails
    /// or the song is missing from the library.
    /// </summary>
    IEnumerator DoStartLevel()
    {
        if (changingLevels)
        {
            Debug.Log("Cannot start a level while waiting for it to finish changing.");
            yield break;
        }
        changingLevels = true;

        int index = SelectedLevel;
        GamePlayEventController.LevelJustPlayed = index;

        // Levels 0 and 1 share one song id and levels 2 and 3 share another; the id is lowercased
        // below before the exact comparison with songID.
        string songIDToLoad = "0002YC";
        if (index == 0)
        {
            songIDToLoad = "0002YC";
        }
        else if (index == 1)
        {
            songIDToLoad = "0002YC";
        }
        else if (index == 2)
        {
            songIDToLoad = "0001YC";
        }
        else if (index == 3)
        {
            songIDToLoad = "0001YC";
        }
        else
        {
            Debug.LogError("Invalid Level Index passed to LoadLevel()");
            yield break;
        }
        songIDToLoad = songIDToLoad.ToLower();


        // Change to the loading screen...
        sc.ChangeSceneByName("Loading");

        // Load this level's specific SongEventData script
        yield return StartCoroutine(gpec.LoadLevelScript((index.ToString())));

        // Waits for the catalog started in Awake, since searching an empty list would always miss.
        while (sLib.Songs.Count < 1)
        {
            yield return new WaitForEndOfFrame();
        }

        SongLibrary.SongInfo thisSongInfo = null;
        // Find our specific Song in the SongLibrary based on songIDToLoad
        for (int i = 0; i < sLib.Songs.Count; i++)
        {
            if (sLib.Songs[i].songID == songIDToLoad)
            {
                thisSongInfo = sLib.Songs[i];
                break;
            }
        }

        // Returns to the title scene and clears changingLevels so the player can try again.
        if (thisSongInfo == null)
        {
            Debug.LogError("Could not find that song in SongLibrary: " + songIDToLoad);
            sc.ChangeSceneByName("Title");
            changingLevels = false;
            yield break;
        }

        // Create a new GameObject called CURRENT SONG, or attach to the existing CURRENT SONG GameObject, to put a new SongData component on.
        GameObject newSongObject;
        // Reuses an existing CURRENT SONG object and its SongData so repeated plays overwrite one
        // component instead of adding more.
        if (GameObject.Find("CURRENT SONG") == null)
        {
            newSongObject = new GameObject("CURRENT SONG");
        }
        else
        {
            newSongObject = GameObject.Find("CURRENT SONG");
        }
        SongData thisSongData;
        if (newSongObject.GetComponent<SongData>() == null)
        {
            thisSongData = newSongObject.AddComponent<SongData>();
        }
        else
        {
            thisSongData = newSongObject.GetComponent<SongData>();
        }

        thisSongData.songID = thisSongInfo.songID;
        thisSongData.songName = thisSongInfo.displayName;
        thisSongData.premiumPackID = thisSongInfo.premiumPackID;

        thisSongData.artistName = sLib.GetArtistBySongID(thisSongInfo.songID).artistName;
        Debug.LogError("artistName = " + thisSongData.artistName);
        thisSongData.facebookURL = sLib.GetArtistBySongID(thisSongInfo.songID).facebookURL;
        thisSongData.iTunesSongURL = thisSongInfo.iTunesURL;

        thisSongData.nextEvent = 0;
        thisSongData.songGenre = thisSongInfo.genre;

        thisSongData.songMood = MonsterLibrary.moodTypes.Happy;

        thisSongData.songFileName = thisSongInfo.mp3Filename;
        thisSongData.convertedSongLengthString = thisSongInfo.songLength;

        // Resets the per-run counters that UpdateResults later reads for the score and best
        // streak.
        PersistentGameplayData.lastGameEventsHit = 0;
        PersistentGameplayData.lastGameScore = 0;
        PersistentGameplayData.moodForCurrentSong = thisSongData.songMood;
        PersistentGameplayData.moodTypeAtSongStart = PersistentGameplayData.selectedMonsterVariety.currentMood;
        PersistentGameplayData.currentSongIDToLoad = thisSongData.songID;

        // Needs an object named LoadingStatusText with a UILabel in the loading scene, which is
        // shown before this point.
        yield return StartCoroutine(BundleManager.Instance.DownloadOrCache(thisSongData.songFileName, GameObject.Find("LoadingStatusText").GetComponent<UILabel>()));

        // NOW we can create our list to hold our loaded music events, because we have a songname
        thisSongData.events = new List<SongEvents>();

        yield return StartCoroutine(sLib.GetSongEventData(thisSongInfo.songID));

        // Replaces the empty list made above with the events that GetSongEventData loaded.
        thisSongData.events = sLib.GetLoadedSongEvents();

        PersistentGameplayData.currentSongData = thisSongData;

        // Levels 0 and 1 use the Concert background and every other level uses Power; this load is
        // started without waiting for it.
        string levelName = "Concert";
        if (SelectedLevel == 0 || SelectedLevel == 1)
        {
            levelName = "Concert";
        }
        else
        {
            levelName = "Power";
        }
        Debug.Log("LoadingBackground: " + levelName);
        Application.LoadLevelAdditiveAsync(levelName);
        TutorialOpen = false;
        if (canShowTutorial)
        {
            bool shouldShowTutorial = true;
            // tutorial will be skipped if the player has good scores.
            if (Game.Score(0) >= 75 || Game.Score(1) >= 75 || Game.Score(2) >= 50 || Game.Score(3) >= 35)
            {
                shouldShowTutorial = false;
            }

            if(shouldShowTutorial)
            {
                yield return new WaitForSeconds(1.5f);
                // Registered before the window opens so the one-shot handler can clear
                // TutorialOpen and hide the window when the tutorial reports it is finished.
                Action finishTutorial = null;
                finishTutorial = delegate ()
                {
                    TutorialController.TutorialFinished -= finishTutorial;
                    HideTutorialWindow();
                };
                TutorialController.TutorialFinished += finishTutorial;
                yield return StartCoroutine(ShowTutorial());
            }
        }

        // ShowTutorial returns after 5 seconds, but the song scene waits here until the finish
        // handler closes the window.
        while (TutorialOpen)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(2f);
        yield return Application.LoadLevelAdditiveAsync("Song Scene");
        // changingLevels is cleared only after the song scene has finished loading and
        // LevelStarted has been raised.
        if (LevelStarted != null) { LevelStarted(SelectedLevel); }
        changingLevels = false;
    }
    /// <summary>
    /// Sets TutorialOpen before showing the window so the wait loop in DoStartLevel cannot pass
    /// before the tutorial appears.
    /// </summary>
    IEnumerator ShowTutorial()
    {
        TutorialOpen = true;

        ShowTutorialWindow();

        yield return new WaitForSeconds(5f);
    }

    void ShowTutorialWindow()
    {
        tutorialWindow.SetActive(true);
    }
    void HideTutorialWindow()
    {
        TutorialOpen = false;
        tutorialWindow.SetActive(false);
    }
    /// <summary>
    /// The gameplay objects are destroyed after a 1 second delay, so they still exist while the
    /// results are prepared and the Results scene is requested.
    /// </summary>
    public static void loadMenusSceneFromGameOver()
    {
        Destroy(GameObject.Find("BackgroundStateContainer"), 1.0f);
        Destroy(GameObject.Find("Gameplay Container"), 1.0f);
        Destroy(GameObject.Find("Monster"), 1.0f);

        SceneController sc = FindObjectOfType(typeof(SceneController)) as SceneController;

        if (FinishedSong != null) { FinishedSong(); }
        UpdateResults();
        UpdatePowerupButton();
        sc.ChangeSceneByName("Results");
    }

    /// <summary>
    /// Needs a Game instance in the scene. Levels 0 and 1 offer the fast bullet button and levels 2
    /// and 3 the shield button, each hidden once bought; at most one button is shown.
    /// </summary>
    public static void UpdatePowerupButton()
    {
        Game game = FindObjectOfType(typeof(Game)) as Game;
        if (SelectedLevel == 0 || SelectedLevel == 1)
        {
            if (Game.HasFastBullet)
            {
                game.powerupButton1.SetActive(false);
                game.powerupButton2.SetActive(false);
            }
            else
            {
                game.powerupButton1.SetActive(true);
                game.powerupButton2.SetActive(false);
            }
        }
        else
        {
            if (Game.HasShield)
            {
                game.powerupButton1.SetActive(false);
                game.powerupButton2.SetActive(false);
            }
            else
            {
                game.powerupButton1.SetActive(false);
                game.powerupButton2.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the run's streak and saves it as the level's best when it beats the stored one; the
    /// best label is read after that save, so a new record shows as My Best right away.
    /// </summary>
    public static void UpdateResults()
    {
        Game game = FindObjectOfType(typeof(Game)) as Game;
        game.results_Score.text = PersistentGameplayData.convertIntToDisplayableNum(
            PersistentGameplayData.lastGameEventsHit);
        // The stored best is a string from LoadLevelStats, so Convert.ToInt32 turns it into a
        // number for the comparison.
        if (PersistentGameplayData.lastGameEventsHit > Convert.ToInt32(
            PersistentGameplayData.LoadLevelStats(
            PersistentGameplayData.SongSaveDataType.HighStreak,
            SelectedLevel.ToString())))
        {
            PersistentGameplayData.setCurrentSongData(PersistentGameplayData.SongSaveDataType.HighStreak, PersistentGameplayData.lastGameEventsHit.ToString());
        }
        game.results_MyBest.text = "My Best: " + PersistentGameplayData.LoadLevelStats(
            PersistentGameplayData.SongSaveDataType.HighStreak,
            SelectedLevel.ToString());
        game.results_SongName.text = PersistentGameplayData.currentSongData.songName;
        // Level 0 and any index without its own branch keep the default title.
        string levelTitle = "Master Blaster";
        if (SelectedLevel == 1)
        {
            levelTitle = "Sawed Up";
        }
        if (SelectedLevel == 2)
        {
            levelTitle = "Sniper Wars";
        }
        if (SelectedLevel == 3)
        {
            levelTitle = "Last Stand";
        }
        game.results_Title.text = levelTitle;

        // Scores are submitted only when the device reports some network reachability.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            FacebookUserController.SubmitScores();
        }
    }

    /// <summary>
    /// Same delayed cleanup as loadMenusSceneFromGameOver, but goes straight to level select
    /// without results or the FinishedSong event.
    /// </summary>
    public static void returnToLevelSelectScreen()
    {
        Destroy(GameObject.Find("BackgroundStateContainer"), 1.0f);
        Destroy(GameObject.Find("Gameplay Container"), 1.0f);
        Destroy(GameObject.Find("Monster"), 1.0f);

        SceneController sc = FindObjectOfType(typeof(SceneController)) as SceneController;
        sc.ChangeSceneByName("LevelSelect");
    }

    private void MoreGames()
    {
        // Opens an external web page through the platform URL handler, which leaves the game.
        Application.OpenURL("https://www.studio.example/moreGames.php");
    }

    /// <summary>
    /// Builds the key from the level number, so level 2 reads "Level-2-HighStreak-", and returns 0
    /// when nothing is saved; DoStartLevel uses these values to decide whether to skip the
    /// tutorial.
    /// </summary>
    public static int Score(int level)
    {
        return PlayerPrefs.GetInt("Level-" + level + "-HighStreak-", 0);
    }
}

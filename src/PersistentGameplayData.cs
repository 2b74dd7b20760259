/*
 * Holds game state in static fields that outlive scene loads, and reads and writes the persistent
 * parts through PlayerPrefs. The static constructor gives every field a starting value before
 * first use; loadGameDataFromDevice and loadMonsterDataFromDevice then pull in saved values, and
 * both need monsterLibraryObj assigned when monster data is stored. Per-level stats go through
 * LoadLevelStats and setCurrentSongData, which build matching "Level-N-Stat-" keys from
 * Game.SelectedLevel, while play counts are keyed by song ID. Monster state is packed into one
 * hyphen-separated string per variety and unpacked by position.
 */
using UnityEngine;
using System;

/* NOTE: VERY IMPORTANT STATIC CLASS! THIS IS WHERE WE HOLD ALL THE PERTINENT INFORMATION ACROSS SCREEN SWITCHES. */
internal static class PersistentGameplayData
{
    /// <summary>
    /// Runs once, before the class is first touched. These values are what a fresh session sees
    /// until the load methods or other code overwrite them. The two mood fields are not set here
    /// and keep their enum's zero value.
    /// </summary>
    static PersistentGameplayData()
    {
        /*** INITIAL SETUP STATE ***/
        trialVersionLevelLimit = 49;    // this is a CONSTANT
        fullVersionLevelCount = 49;     // this is a CONSTANT

        // SAVED DATA
        playerTokenCount = 0;
        lastGameScore = 0;
        lastStarScore = 0;
        lastGameEventsHit = 0;

        didSatisfyNewSongWant = false;
        newSongBonusScore = 0;
        resetSavedDataOnGameLoad = false;

        useLargeEvents = true;
        currentSongIDToLoad = string.Empty;
        currentSongLiveStreak = 0;
        lastFreePlay = false;

        didFailCurrentSong = false;
        moveWithFinger = true;
        moveWithTilt = false;
        moveWithBoth = false;
        playScreenRighty = false;
        playScreenLefty = false;

        /* CLASS STATE */
        lastEventHitGroundPosition = Vector3.zero;

        newLevelsAvailable = false;
        deactivateAfterPopulate = false;
        soundTrackSettingsShouldBeMetaPage = false;

        DidFindPremiumDataInCatalog = false;
        didBandReferall = false;
        serverHasActiveCheatsAndWeAreEligible = false;
        choseArtistOnThisStartup = false;

        displayResultsOnMenuLoad = false;
        displayPlayDialogOnMenuLoad = false;
        displayTitleScreenAfterDelay = false;
        reloadCurrentStageOnMenuLoad = false;

        currentHighStreak = 0;
        currentGameplayScoreMultiplierFloor = 1;

        /* OTHER STUFF */
        activeBackgroundPallete = null;
        activeFontPallete = null;
        activeEventBubblePallete = null;
        selectedMonsterVariety = null;

        monsterLibraryObj = null;
        currentMonsterVarietyForNeedDialog = null;

        currentSongData = null;
        limitSongPlayToTwentySeconds = false;
        completedSongToTheEnd = false;
        randomLocationSelectionActive = false;
        hitObstacleDuringSong = false;
    }

    /*** STATIC VARIABLES ***/
    public static int trialVersionLevelLimit;    // this is a CONSTANT
    public static int fullVersionLevelCount;     // this is a CONSTANT

    public static PalleteTypeBackground activeBackgroundPallete;
    public static PalleteTypeFont activeFontPallete;
    public static PalleteTypeEventBubble activeEventBubblePallete;
    public static MonsterVariety selectedMonsterVariety;
    public static MonsterLibrary.moodTypes moodForCurrentSong;
    public static MonsterLibrary.moodTypes moodTypeAtSongStart;
    public static MonsterLibrary monsterLibraryObj;
    public static MonsterVariety currentMonsterVarietyForNeedDialog;
    public static SongData currentSongData;

    public static bool limitSongPlayToTwentySeconds;
    public static bool completedSongToTheEnd;
    public static bool randomLocationSelectionActive; 
    public static bool hitObstacleDuringSong;

    /*** SAVED DATA ***/
    public static int playerTokenCount;
    public static int lastGameScore;
    public static int lastStarScore;
    public static int lastGameEventsHit;
    public static Vector3 lastEventHitGroundPosition;

    public static bool didSatisfyNewSongWant;
    public static int newSongBonusScore;
    public static bool resetSavedDataOnGameLoad;
    
    public static bool useLargeEvents;
    public static string currentSongIDToLoad;
    public static int currentSongLiveStreak;
    public static bool lastFreePlay;

    public static bool newLevelsAvailable;
    public static bool deactivateAfterPopulate;
    public static bool soundTrackSettingsShouldBeMetaPage;

    public static bool DidFindPremiumDataInCatalog;
    public static bool didBandReferall;
    public static bool serverHasActiveCheatsAndWeAreEligible;
    public static bool choseArtistOnThisStartup;

    public static bool displayResultsOnMenuLoad;
    public static bool displayPlayDialogOnMenuLoad;
    public static bool displayTitleScreenAfterDelay;
    public static bool reloadCurrentStageOnMenuLoad;

    /*** OTHER STUFF ***/
    public static bool didFailCurrentSong;
    public static int currentHighStreak;
    public static int currentGameplayScoreMultiplierFloor;

    public static bool moveWithFinger;
    public static bool moveWithTilt;
    public static bool moveWithBoth;
    public static bool playScreenRighty;
    public static bool playScreenLefty;

    /*** PlayerPrefs ***/

    /* Determines if QuickPlay can take you to the MyTracks screen. */
    public static bool MyTracksMode
    {
        // The value is stored as the text from bool.ToString ("True" or "False"), which bool.Parse
        // reads back whatever its case. With no key, the default "false" parses to false.
        get { return bool.Parse ( PlayerPrefs.GetString ( "MyTracksMode","false" ) ); }
        set { PlayerPrefs.SetString ( "MyTracksMode", value.ToString () ); }
    }
    public static bool QuickPlay
    {
        // Uses the same string scheme as MyTracksMode, but an absent key defaults to true.
        get { return bool.Parse (PlayerPrefs.GetString ("QuickPlayValue","true")); }
        set { PlayerPrefs.SetString ( "QuickPlayValue", value.ToString () ); }
    }
    /* Keeps track of which song was last played. Used for AgainButton in quickPlay mode. */
    public static string RepeatSong
    {
        // An absent key returns the literal text "NULL" rather than null or empty, so a check for
        // no saved song must compare against that text.
        get { return PlayerPrefs.GetString("RepeatSongID","NULL"); }
        set { PlayerPrefs.SetString ( "RepeatSongID", value ); }
    }

    /*** SAVE DATA ***/
    public static void saveGameDataToDevice ()
    {
        // Bools are saved as 1 or 0 ints. The monster and background names are written only when
        // set, so a null leaves the previously stored name in place. The event bubble palette name
        // is written every time.
        PlayerPrefs.SetInt ( "playerTokenCount", playerTokenCount );

        if ( selectedMonsterVariety != null )
            PlayerPrefs.SetString ( "selectedMonsterVariety", selectedMonsterVariety.varietyName );

        if ( activeBackgroundPallete != null )
            PlayerPrefs.SetString ( "activeBackgroundPallete", activeBackgroundPallete.palleteName );

        PlayerPrefs.SetString ( "activeEventBubblePallete", activeEventBubblePallete.palleteName );

        int tempValue = 0;
        if ( moveWithFinger ) tempValue = 1;
        PlayerPrefs.SetInt ( "moveWithFinger", tempValue );

        tempValue = 0;
        if ( moveWithTilt ) tempValue = 1;
        PlayerPrefs.SetInt ( "moveWithTilt", tempValue );

        tempValue = 0;
        if ( playScreenRighty ) tempValue = 1;
        PlayerPrefs.SetInt ( "playScreenRighty", tempValue );

        tempValue = 0;
        if ( playScreenLefty ) tempValue = 1;
        PlayerPrefs.SetInt ( "playScreenLefty", tempValue );

        tempValue = 0;
        if ( randomLocationSelectionActive ) tempValue = 1;
        PlayerPrefs.SetInt ( "randomLocationSelectionActive", tempValue );
    }

    /// <summary>
    /// Reads the token count and the random-location flag. The input-mode and handedness fields are
    /// given fixed values here rather than read from the keys saveGameDataToDevice writes.
    /// </summary>
    public static void loadGameDataFromDevice ()
    {
        playerTokenCount = PlayerPrefs.GetInt ( "playerTokenCount", 0 );

        moveWithFinger = true;
        moveWithTilt = false;
        playScreenLefty = true;
        playScreenRighty = false;

        int randomLocationValue = PlayerPrefs.GetInt ( "randomLocationSelectionActive", 0 );
        if ( randomLocationValue == 0 ) randomLocationSelectionActive = false;
        else randomLocationSelectionActive = true;

        // A missing or empty stored name becomes "NONE". Any other name is matched against
        // monsterLibraryObj's list, which must be assigned by then; with no match,
        // selectedMonsterVariety keeps its current value. Both outcomes are logged through
        // Debug.LogError.
        string monsterVarietyName = PlayerPrefs.GetString ( "selectedMonsterVariety", "NONE" );
        if ( monsterVarietyName == string.Empty ) monsterVarietyName = "NONE";
        if ( monsterVarietyName == "NONE" ) Debug.LogError ( "SELECTED MONSTER ON STARTUP IS NULL" );
        else
        {
            Debug.LogError ( "SELECTED MONSTER ON STARTUP IS: " + monsterVarietyName );

            foreach ( MonsterVariety tempVariety in monsterLibraryObj.monsterVarietyList )
            {
                if ( tempVariety.varietyName == monsterVarietyName )
                {
                    selectedMonsterVariety = tempVariety;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Selects which per-level stat LoadLevelStats reads and setCurrentSongData writes.
    /// </summary>
    public enum SongSaveDataType
    {
        HighScore,
        HighStreak,
        HighMultiplier,
        PlayCount,
        HighPercentage,
        HighStar,
        PassedForADegree
    };

    /// <summary>
    /// Loads a stat for a given level index (or song ID) by swapping it into currentSongIDToLoad,
    /// and a level index into Game.SelectedLevel, and restoring the old values afterwards. The
    /// inner call builds most keys from Game.SelectedLevel, so a song ID reads the selected
    /// level's stats; only the PlayCount key uses the swapped-in ID.
    /// </summary>
    public static string LoadLevelStats ( SongSaveDataType dataType, string levelIndex )
    {
        // When levelIndex is not an integer, TryParse fails and Game.SelectedLevel stays as it
        // was, so the stats of the currently selected level come back.
        string tempSongID = currentSongIDToLoad;
        currentSongIDToLoad = levelIndex;
        int tempLevel = Game.SelectedLevel;
        int requestedLevel;
        if ( int.TryParse ( levelIndex, out requestedLevel ) )
            Game.SelectedLevel = requestedLevel;

        string returnValue = LoadLevelStats ( dataType ); // run LoadLevelStats again!

        Game.SelectedLevel = tempLevel;
        currentSongIDToLoad = tempSongID;
        return returnValue;
    }

    /// <summary>
    /// Keys are built from Game.SelectedLevel; level 7, for example, gives "Level-7-HighScore-" and
    /// "Level-7-Passed". The caller's currentSongIDToLoad is held in tempSongID, used only for the
    /// PlayCount key, and restored before returning. Every stat comes back as a string: ints
    /// through ToString, and PassedForADegree as stored text defaulting to "false". Missing keys
    /// give 0, except HighMultiplier, which defaults to 1.
    /// </summary>
    public static string LoadLevelStats ( SongSaveDataType dataType )
    {
        string tempSongID = currentSongIDToLoad;
        currentSongIDToLoad = "Level-" + Game.SelectedLevel;
        string tempPassKey = currentSongIDToLoad + "-Passed";

        string songHighScoreKey = currentSongIDToLoad + "-HighScore-";
        string songHighStreakKey = currentSongIDToLoad + "-HighStreak-";
        string songHighMultiplierKey = currentSongIDToLoad + "-HighMultiplier-";
        string songPlayCountKey = tempSongID + "-PlayCount";
        string songHighPercentageKey = currentSongIDToLoad + "-HighPercentage-";
        string songHighStarKey = currentSongIDToLoad + "-HighStar-";
        string returnValue = string.Empty;

        switch ( dataType )
        {
            case SongSaveDataType.PassedForADegree:
                returnValue = PlayerPrefs.GetString ( tempPassKey, "false" );
                break;
            case SongSaveDataType.HighScore:
                returnValue = PlayerPrefs.GetInt ( songHighScoreKey, 0 ).ToString ();
                break;
            case SongSaveDataType.HighStreak:
                returnValue = PlayerPrefs.GetInt ( songHighStreakKey, 0 ).ToString ();
                break;
            case SongSaveDataType.HighMultiplier:
                returnValue = PlayerPrefs.GetInt ( songHighMultiplierKey, 1 ).ToString ();
                break;
            case SongSaveDataType.PlayCount:
                returnValue = PlayerPrefs.GetInt ( songPlayCountKey, 0 ).ToString ();
                break;
            case SongSaveDataType.HighPercentage:
                returnValue = PlayerPrefs.GetInt ( songHighPercentageKey, 0 ).ToString ();
                Debug.Log ( "---Loading High Percentage of" + songHighPercentageKey );
                break;
            case SongSaveDataType.HighStar:
                returnValue = PlayerPrefs.GetInt ( songHighStarKey, 0 ).ToString ();
                break;
        }

        currentSongIDToLoad = tempSongID;
        return returnValue;
    }

    /// <summary>
    /// Writes one stat using the key formats LoadLevelStats reads, so the two must change together.
    /// An empty currentSongIDToLoad is filled from currentSongData, which must then be non-null,
    /// and the new ID stays set after the call. Numeric stats pass dataValue through
    /// Convert.ToInt32, which throws on text that is not an integer. PassedForADegree stores
    /// dataValue as given.
    /// </summary>
    public static void setCurrentSongData ( SongSaveDataType dataType, string dataValue )
    {
        if ( currentSongIDToLoad == string.Empty )
        {
            currentSongIDToLoad = currentSongData.songID;
        }

        string tempPassKey = string.Empty;
        string songHighScoreKey = "Level-" + Game.SelectedLevel + "-HighScore-";
        string songHighStreakKey = "Level-" + Game.SelectedLevel + "-HighStreak-";
        string songHighMultiplierKey = "Level-" + Game.SelectedLevel + "-HighMultiplier-";
        string songPlayCountKey = currentSongIDToLoad + "-PlayCount";
        string songHighPercentageKey = "Level-" + Game.SelectedLevel + "-HighPercentage-";
        string songHighStarKey = "Level-" + Game.SelectedLevel + "-HighStar-";

        tempPassKey = "Level-" + Game.SelectedLevel + "-Passed";

        if ( dataType == SongSaveDataType.PlayCount )
        {
            Debug.Log ( "Saving Data for Song: " + songPlayCountKey + "  " + dataValue );
        }

        switch ( dataType )
        {
            case SongSaveDataType.PassedForADegree:
                Debug.Log ( "Saving Passed Data for " + "Level-" + Game.SelectedLevel );
                PlayerPrefs.SetString ( tempPassKey, dataValue );
                break;
            case SongSaveDataType.HighScore:
                PlayerPrefs.SetInt ( songHighScoreKey, Convert.ToInt32 ( dataValue ) );
                break;
            case SongSaveDataType.HighStreak:
                PlayerPrefs.SetInt ( songHighStreakKey, Convert.ToInt32 ( dataValue ) );
                break;
            case SongSaveDataType.HighMultiplier:
                PlayerPrefs.SetInt ( songHighMultiplierKey, Convert.ToInt32 ( dataValue ) );
                break;
            case SongSaveDataType.PlayCount:
                PlayerPrefs.SetInt ( songPlayCountKey, Convert.ToInt32 ( dataValue ) );
                break;
            case SongSaveDataType.HighPercentage:
                PlayerPrefs.SetInt ( songHighPercentageKey, Convert.ToInt32 ( dataValue ) );
                Debug.Log ( "Saving High Percentage of" + songHighPercentageKey +" | "+dataValue+" for song of "+ "Level-" + Game.SelectedLevel );
                break;
            case SongSaveDataType.HighStar:
                PlayerPrefs.SetInt ( songHighStarKey, Convert.ToInt32 ( dataValue ) );
                break;
        }
    }

    /// <summary>
    /// Keeps a running sum under its own key, separate from Score_GetTotalScore, which recomputes
    /// from the per-level high scores. The addition is unchecked, so a sum past int.MaxValue wraps
    /// to a negative value.
    /// </summary>
    public static void Score_IncrementTotalScoreForAllSongs ( int amount )
    {
        int currentScore = PlayerPrefs.GetInt ( "Total Score", 0 );

        int newScore = currentScore + amount;
        PlayerPrefs.SetInt ( "Total Score", newScore );
    }

    public static int Score_GetTotalScore ()
    {
        int totalScore = 0;

        // Covers levels 0 through 49, which is 50 keys. A level with no saved high score adds 0.
        for ( int i = 0; i < 50; i++ )
        {
            totalScore += PlayerPrefs.GetInt ( "Level-" + i + "-HighScore-", 0 );
        }
        return totalScore;
    }

    /// <summary>
    /// Performs a read-modify-write on the "Music IQ" key that IQ_SetIQ and IQ_GetCurrentIQ also
    /// use. A negative amount lowers the value.
    /// </summary>
    public static void IQ_IncrementByAmount ( int amount )
    {
        int currentIQ = PlayerPrefs.GetInt ( "Music IQ", 0 );

        int newIQ = currentIQ + amount;
        PlayerPrefs.SetInt ( "Music IQ", newIQ );
    }

    public static void IQ_SetIQ ( int newValue )
    {
        PlayerPrefs.SetInt ( "Music IQ", newValue );
    }

    public static int IQ_GetCurrentIQ ()
    {
        return PlayerPrefs.GetInt ( "Music IQ", 0 );
    }

    public static void wipeSavedGameData ()
    {
        // Removes every PlayerPrefs key, not only the ones this class writes, so promotion catalog
        // data, IQ and totals are cleared as well. In-memory static fields are left untouched
        // apart from the reset flag below.
        PlayerPrefs.DeleteAll();

        resetSavedDataOnGameLoad = false;
    }

    /// <summary>
    /// Adds thousands separators, e.g. 1234567 becomes "1,234,567". The minus sign counts as a
    /// digit, so -123 becomes "-,123".
    /// </summary>
    public static string convertIntToDisplayableNum ( int inValue )
    {
        string inString = inValue.ToString ();
        char[] inValueDigits = inString.ToCharArray ();

        string returnValue = string.Empty;

        // Each fixed-length case groups digits by position. Where two chars begin an expression,
        // they are turned into strings first, because char + char adds their codes as numbers;
        // once a "," string is in the expression, the rest joins as text. Longer values recurse on
        // the value divided by 1000 and append the last three characters: 12345678 gives "12,345"
        // from the recursion, then ",678".
        if ( inValueDigits.Length <= 3 )
            returnValue = inString;
        else if ( inValueDigits.Length == 4 )
            returnValue = inValueDigits[0] + "," + inValueDigits[1] + inValueDigits[2] + inValueDigits[3];
        else if ( inValueDigits.Length == 5 )
            returnValue = inValueDigits[0].ToString () + inValueDigits[1].ToString () + "," + inValueDigits[2] + inValueDigits[3] + inValueDigits[4];
        else if ( inValueDigits.Length == 6 )
            returnValue = inValueDigits[0].ToString () + inValueDigits[1].ToString () + inValueDigits[2].ToString () + "," + inValueDigits[3] + inValueDigits[4] + inValueDigits[5];
        else if ( inValueDigits.Length == 7 )
            returnValue = inValueDigits[0] + "," + inValueDigits[1] + inValueDigits[2] + inValueDigits[3] + "," + inValueDigits[4] + inValueDigits[5] + inValueDigits[6];
        else
            returnValue = convertIntToDisplayableNum ( inValue / 1000 ) + "," + inString.Substring ( inString.Length - 3 );

        return returnValue;
    }

    /// <summary>
    /// Packs each variety into one string keyed "MonsterData_" plus its name, with the fields in
    /// the order loadMonsterDataFromDevice reads them back: loyalty, moodValue, mood as an int,
    /// dayWantSelected, starCount, currentTrueWantIconName and currentTrueWantSongID. The fields
    /// are joined with hyphens and read by position, so a field holding a hyphen would push later
    /// fields out of place.
    /// </summary>
    public static void saveMonsterDataToDevice ()
    {
        string key = string.Empty;
        string monsterValue = string.Empty;

        int varietyCount = monsterLibraryObj.getMonsterVarietyCount();
        foreach ( MonsterVariety tempVariety in monsterLibraryObj.monsterVarietyList )
        {
            key = "MonsterData_" + tempVariety.varietyName;

            monsterValue = tempVariety.loyalty.ToString ();
            monsterValue += "-" + tempVariety.moodValue.ToString () + "";
            monsterValue += "-" + ((int) tempVariety.currentMood).ToString () + "";
            monsterValue += "-" + tempVariety.dayWantSelected + "";
            monsterValue += "-" + tempVariety.starCount + "";
            monsterValue += "-" + tempVariety.currentTrueWantIconName + "";
            monsterValue += "-" + tempVariety.currentTrueWantSongID + "";

            PlayerPrefs.SetString ( key, monsterValue );
            // The IQ score is kept under a separate int key, not inside the packed string.
            PlayerPrefs.SetInt ( tempVariety.varietyName + " Monster IQ Score", tempVariety.monsterIQScore );
        }
    }

    /// <summary>
    /// Uses the same encoding as saveMonsterDataToDevice, for selectedMonsterVariety alone, which
    /// must be non-null.
    /// </summary>
    public static void saveCurrentMonsterDataToDevice ()
    {
        string key = string.Empty;
        string monsterValue = string.Empty;
        MonsterVariety tempVariety = selectedMonsterVariety;
        key = "MonsterData_" + tempVariety.varietyName;

        monsterValue = tempVariety.loyalty.ToString ();
        monsterValue += "-" + tempVariety.moodValue.ToString () + "";
        monsterValue += "-" + ((int) tempVariety.currentMood).ToString () + "";
        monsterValue += "-" + tempVariety.dayWantSelected + "";
        monsterValue += "-" + tempVariety.starCount + "";
        monsterValue += "-" + tempVariety.currentTrueWantIconName + "";
        monsterValue += "-" + tempVariety.currentTrueWantSongID + "";
        PlayerPrefs.SetString ( key, monsterValue );
        PlayerPrefs.SetInt ( tempVariety.varietyName + " Monster IQ Score", tempVariety.monsterIQScore );
    }

    /// <summary>
    /// Reverses saveMonsterDataToDevice for each variety in monsterLibraryObj. With no stored
    /// string, the default gives loyalty 3, moodValue 1, mood 0, dayWantSelected "00/00/00",
    /// starCount 0, icon name "NULL" and, from the trailing hyphen, an empty song ID.
    /// </summary>
    public static void loadMonsterDataFromDevice ()
    {
        string key = string.Empty;
        string monsterValue = string.Empty;

        int varietyCount = monsterLibraryObj.getMonsterVarietyCount();
        foreach ( MonsterVariety tempVariety in monsterLibraryObj.monsterVarietyList )
        {
            key = "MonsterData_" + tempVariety.varietyName;

            //                     (loyalty)  (moodValue)  (moodType)  (dayWantSelected)  (starCount)  (currentTrueWantIconName)  (currentTrueWantSongID)
            monsterValue = PlayerPrefs.GetString ( key, "3-1-0-00/00/00-0-NULL-" );

            // Numeric fields go through Convert.ToInt32, which throws on non-numeric text, and a
            // string with fewer than six fields throws when indexed.
            string[] monsterValueArray = monsterValue.Split ( '-' );
            tempVariety.loyalty = Convert.ToInt32 ( monsterValueArray[0] );
            tempVariety.moodValue = Convert.ToInt32 ( monsterValueArray[1] );
            int moodTypeIndex = Convert.ToInt32 ( monsterValueArray[2] );
            // The stored int is cast directly to moodTypes, matching the cast used when saving.
            tempVariety.currentMood = (MonsterLibrary.moodTypes) moodTypeIndex;
            tempVariety.dayWantSelected = monsterValueArray[3];
            tempVariety.starCount = Convert.ToInt32 ( monsterValueArray[4] );
            tempVariety.currentTrueWantIconName = monsterValueArray[5];

            // A string with only six fields, lacking the song ID, is still accepted and leaves the
            // song ID empty.
            if ( monsterValueArray.Length > 6 )
            {
                tempVariety.currentTrueWantSongID = monsterValueArray[6];
            }
            else
            {
                tempVariety.currentTrueWantSongID = string.Empty;
            }

            // Every variety in the list is marked downloaded, whether or not a saved string
            // existed.
            tempVariety.downloaded = true;
            tempVariety.monsterIQScore = PlayerPrefs.GetInt (tempVariety.varietyName + " Monster IQ Score", 0);
        }
    }
}

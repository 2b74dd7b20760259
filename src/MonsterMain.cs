/*
 * Runs the player's monster during play: it registers and picks sprite animation clips for idle,
 * grab, obstacle-hit and mood states, runs a timed shield power-up, and builds mood, catchphrase
 * and loyalty texts. OnEnable hooks its handlers to static events on ComboBar, UIController,
 * MusicEventHandler and MoveWithMouse, and OnDisable unhooks them. initMonster has to run before
 * Update and the animation or shield methods, because it finds the Body and Shield children and
 * fills the animator, sprite and collider fields they use. Update is the timing loop: it counts
 * down the shared static powerUpTimeLimit, pulses and ends the shield using shieldExpirationTime,
 * re-enables the shield button once the cooldown passes, and restores the tint after a miss. It
 * also swaps multiplier states once their level changes. The pause handlers turn the cooldown
 * deadline into a remaining time and back, so the cooldown does not run down while paused.
 */
using UnityEngine;
using System; 
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One instance sits on the monster prefab. powerUpTimeLimit and powerUpMAXTIME are static, so
/// every instance, and any other class, reads and writes the same values.
/// </summary>
[System.Serializable]
public class MonsterMain : MonoBehaviour {

    // ====================== EVENT HANDLING ============================
    public enum monsterAnimationStates {
        /// <summary>
        /// getAnimationClipForState has clips for idle, stepToSide, slideToSide, missedEvent and
        /// collectGoldToken. It returns null for moodDisplay, and grabEvent has no case there.
        /// grabEvent and moodDisplay are entered directly by grabEvent and playMoodAnimation.
        /// </summary>
        idle,
        stepToSide,
        slideToSide,
        missedEvent,
        grabEvent,
        collectGoldToken,
        moodDisplay
    };
    
    // ------------------- MULTIPLIER STATES --------------------------------
    public monsterMultiplierState currentMultiplierStateOnMonster;

    /// <summary>
    /// getStateForMultiplier searches this list in order and takes the first entry whose inclusive
    /// floor-to-ceiling range holds the multiplier. Where ranges overlap, the earlier entry wins.
    /// </summary>
    public List<monsterMultiplierState> multiplierStateList = new List<monsterMultiplierState>(); // Keeps track of multiplier states

    public bool isDisplayingMultiplierStatesInEditor = false; // Keeps track of the multiplier states being displayed in the editor to make it easier setup.
    public bool isDisplayingAnimationsInEditor; // keeps track of whether or not animations are viewable for easy setup.
    public bool isDisplayingIdleAnimationsInEditor; // keeps track of whether idle animations are viewable for easy setup.
    public bool isDisplayingMissedAnimationsInEditor; //keeps track of whether miss animations are viewable for easy setup.
    public bool isDisplayingCenterObstacleHitAnimationsInEditor; //keeps track of whether center obstacle hit animations are viewable for easy setup.
    public bool isDisplayingSideHighObstacleHitAnimationsInEditor; //keeps track of whether side high obstacle hit animations are viewable for easy setup.
    public bool isDisplayingSideLowObstacleHitAnimationsInEditor; //keeps track of whether side low obstacle hit animations are viewable for easy setup.
    public bool isDisplayingCatchPhrasesInEditor; // keeps track of whether or not catch phrases are viewable for easy setup.

    /// <summary>
    /// CheckForStateChange writes currentMultiplierLevel from the ComboBar event. Update compares
    /// it with lastMultiplierLevel, handles the change once and then copies it over. Because both
    /// start at 1, the CheckForStateChange(0) call in initMonster forces one state pass on the
    /// first frame.
    /// </summary>
    public int currentMultiplierLevel = 1;
    private int lastMultiplierLevel = 1;

    // ---------------- POWER UP STUFF ----------------------
    public static float powerUpTimeLimit;
    /// <summary>
    /// This is the remaining shield or forcefield charge in seconds. Update counts it down while a
    /// shield is on or the forcefield is pulsing, and clamps it at 0. SetPowerUpTimeLimit
    /// overwrites powerUpMAXTIME with 20 or 0, so the 30 default holds only until Start runs.
    /// </summary>
    public static float powerUpMAXTIME = 30f;
    
    public int powerUpChargeLimit;
    /// <summary>
    /// activateMonsterShield raises this with the current powerUpTimeLimit on every press that
    /// passes the pause and half-second checks. It is raised before the Game.HasShield test, so
    /// listeners hear presses even when no shield can come on.
    /// </summary>
    public static event Action<float> playerUsedPowerUp;

    /// <summary>
    /// grabEvent, hitObstacle, playMoodAnimation and setAnimationClipForState all test this state
    /// to decide whether they may interrupt the current clip.
    /// </summary>
    public monsterAnimationStates currentAnimationState;
    /// <summary>
    /// Holds the state in effect before a grab or hit, or idle after a mood animation, or whatever
    /// setAnimationClipForState is given.
    /// </summary>
    private monsterAnimationStates animStateOnAnimComplete;

    public exSpriteAnimClip stepToSideAnim; // Repeating animation for stepping to the side like the character shuffles their feet from left-to-right (basically just to make him look alive between events)
    public exSpriteAnimClip slideToSideAnim; // Repeating animation for sliding to the side like the character is slinking out of the way (basically just to make him look alive between events)
    public List<exSpriteAnimClip> idleAnims = new List<exSpriteAnimClip>(); // A list of Idle animations that get picked from randomly.
    public List<exSpriteAnimClip> missedEventAnims = new List<exSpriteAnimClip>(); // A list of Miss animations that get picked from randomly.
    /// <summary>
    /// hitObstacle picks from this list at random whenever the monster is idle, stepping or
    /// grabbing. The list must be non-empty then: Random.Range(0, 0) returns 0, and indexing an
    /// empty list throws.
    /// </summary>
    public List<exSpriteAnimClip> centerObstacleHitAnims = new List<exSpriteAnimClip>();
    /// <summary>
    /// hitObstacle picks from this list at random for a "high" hit while the monster is sliding. It
    /// must be non-empty when that can happen.
    /// </summary>
    public List<exSpriteAnimClip> sideHighObstacleHitAnims = new List<exSpriteAnimClip>();
    /// <summary>
    /// hitObstacle picks from this list at random for a "low" hit while the monster is sliding. It
    /// must be non-empty when that can happen.
    /// </summary>
    public List<exSpriteAnimClip> sideLowObstacleHitAnims = new List<exSpriteAnimClip>();
    public exSpriteAnimClip collectedGoldTokenAnim;
    public exSpriteAnimClip grabHighAnim; // grabbing a high green or purple event
    public exSpriteAnimClip grabSideAnim;
    public exSpriteAnimClip grabLowAnim; // grabbing a low green or purple event
    public exSpriteAnimClip grabLowSideAnim;      
    public exSpriteAnimClip grabSlideHighAnim; // grabbing a high green or purple event while sliding
    public exSpriteAnimClip grabSlideLowAnim; // grabbing a low green or purple event while sliding			
    
    public exSpriteAnimClip happyAnim; // An animation that is the Happy Mood
    public exSpriteAnimClip loveAnim; // An animation that is the Love Mood
    public exSpriteAnimClip partyAnim; // An animation that is the Party Mood
    public exSpriteAnimClip angryAnim; // An animation that is the Angry Mood
    public exSpriteAnimClip sadAnim; // An animation that is the Sad Mood

    /// <summary>
    /// getAnimationForCurrentMood returns these menu clips only when called with inGame false,
    /// picking by the mood argument rather than the song's mood.
    /// </summary>
    public exSpriteAnimClip happyAnimMenu; // A mood animation that doesn't have Idles -- should only be used in the shop.
    public exSpriteAnimClip loveAnimMenu; // A mood animation that doesn't have Idles -- should only be used in the shop.
    public exSpriteAnimClip partyAnimMenu; // A mood animation that doesn't have Idles -- should only be used in the shop.
    public exSpriteAnimClip angryAnimMenu; // A mood animation that doesn't have Idles -- should only be used in the shop.
    public exSpriteAnimClip sadAnimMenu; // A mood animation that doesn't have Idles -- should only be used in the shop.    

    /// <summary>
    /// initMonster sets this from the Body child. setAnimationClipForState looks it up again if it
    /// is still null.
    /// </summary>
    public exSpriteAnimation monsterSpriteAnimator; // The sprite animator of the monster prefab.
    public exSprite monsterSprite; // The actual exSprite on the monster sprite that changes animated sprites.

    /// <summary>
    /// getCatchphraseForMood only ever picks from the first three entries of each of these lists.
    /// An empty list yields a fixed placeholder sentence.
    /// </summary>
    public List<string> happyCatchPhrases = new List<string>();
    public List<string> loveCatchPhrases = new List<string>();
    public List<string> partyCatchPhrases = new List<string>();
    public List<string> sadCatchPhrases = new List<string>();
    public List<string> angryCatchPhrases = new List<string>();

    // ==================================== SHIELD STUFF =======================================
    public exSpriteAnimClip shieldClip;
    public exSpriteAnimClip shieldClipFading;

    public exSpriteAnimation shieldSpriteAnim;
    public exSprite shieldSprite;
    public BoxCollider shieldCollider;

    /// <summary>
    /// Update clears this flag when the charge runs out for the listed varieties.
    /// activateMonsterShield uses it to toggle, and activateMonsterHoldShield uses it to choose
    /// between extending the shield and starting it.
    /// </summary>
    public bool shieldIsActive = false;
    public int shieldSupplyCount = 3;
    /// <summary>
    /// initMonster overwrites this from GamePlayEventController.shieldDuration. The shield's actual
    /// length comes from powerUpTimeLimit or the hold time instead.
    /// </summary>
    public float shieldDuration = 10f;
    /// <summary>
    /// This is the Time.time at which the current shield ends; 0 means no shield timer is running.
    /// Update's expiry branch only runs while it is positive, and the cooldown and blink branches
    /// only run while it is 0.
    /// </summary>
    private float shieldExpirationTime = 0f;
    /// <summary>
    /// Runs between 0 and 1 and drives the shield's colour lerp: 0 is opaque white and 1 is white
    /// at 25% alpha. isPulsingUp sets its direction.
    /// </summary>
    private float shieldPulseLerp = 0f;
    /// <summary>
    /// Holds the cooldown seconds still left when the game paused. gameWasUnpaused turns them back
    /// into an absolute deadline.
    /// </summary>
    private float shieldAllowTimeOnUnpause = 0f;

    /// <summary>
    /// This is the absolute time at which the shield button comes back. 0 means no cooldown is
    /// pending. When it is positive and has passed, Update zeroes it and calls allowMonsterShield
    /// once.
    /// </summary>
    public float nextMonsterShieldAllowedTime = 0.0f;
    private bool isPulsingUp = false;
    private GameObject uiShieldButton;
    private GameObject uiShieldButtonImage;
    /// <summary>
    /// While this is set and no shield or cooldown is pending, Update toggles the shield background
    /// image every 0.25 s. It stops after six toggles, which leaves the image in the state it
    /// started in.
    /// </summary>
    private bool isBlinkingOnResume = false;
    private float nextBlinkEvent = 0f;
    private int shieldBlinkCount = 0;

    /// <summary>
    /// expireMonsterShield restores this scale for the Blob and Troll varieties when the game has
    /// no shield.
    /// </summary>
    private Vector3 originalMonsterScale = Vector3.one;

    // ==================================== PAUSE STUFF =======================================
    private bool gameIsPaused;

    // ==================================== HELD EVENT STUFF =======================================
    private float resetMissEventColorTime;

    /// <summary>
    /// initMonster caches this only if the named object exists; otherwise it stays null.
    /// </summary>
    private GameObject heldEventTouchZone;

    /// <summary>
    /// Start fills this by object name. Start throws if no "TimerAndChargeDisplay" object exists,
    /// since GetComponent is called on the result of Find.
    /// </summary>
    public UILabel timerAndChargeDisplay;
    /// <summary>
    /// Tells Update which expiry routine to call. The hold version skips the sound, the scale
    /// restore and the cooldown.
    /// </summary>
    private bool forHeldEvent = false;

    private float lastTimeSnapshot;
    /// <summary>
    /// StartForceField finds and caches this by name the first time it needs it.
    /// </summary>
    private GameObject forceFieldObject;
    public bool forcefieldIsPulsing;

    /// <summary>
    /// Starts at -99 so that the first activation passes the half-second repeat check: Time.time
    /// minus -99 is always at least 99.
    /// </summary>
    private float lastPowerupActivationTime = -99;

    /// <summary>
    /// The events are static, so they keep a reference to this instance. OnDisable removes exactly
    /// the same seven handlers so that a disabled or destroyed monster stops receiving calls.
    /// </summary>
    private void OnEnable()
    {
        ComboBar.multiplierChanged += CheckForStateChange;
        UIController.activateMonsterShield += activateMonsterShield;
        MusicEventHandler.gameWasPaused += gameWasPaused;
        MusicEventHandler.gameWasUnPaused += gameWasUnpaused;
        MusicEventHandler.gameplayWasReset += gameplayWasReset;
        ComboBar.monsterStreakFailEvent += monsterStreakFailEvent;
        MoveWithMouse.heldEventTapOccured += heldEventTapOccured;

    }

    private void OnDisable()
    {
        ComboBar.multiplierChanged -= CheckForStateChange;
        UIController.activateMonsterShield -= activateMonsterShield;
        MusicEventHandler.gameWasPaused -= gameWasPaused;
        MusicEventHandler.gameWasUnPaused -= gameWasUnpaused;
        MusicEventHandler.gameplayWasReset -= gameplayWasReset;
        ComboBar.monsterStreakFailEvent -= monsterStreakFailEvent;
        MoveWithMouse.heldEventTapOccured -= heldEventTapOccured;

    }

    // Use this for initialization
    private void Start()
    {
        // Runs after initMonster when initMonster is called before this object's first frame. The
        // timer is filled here so the shield has charge from the start.
        timerAndChargeDisplay = GameObject.Find("TimerAndChargeDisplay").GetComponent<UILabel>();

        SetPowerUpTimeLimit();
    }

    /// <summary>
    /// Turns the absolute cooldown deadline into remaining seconds and zeroes the deadline, so
    /// Update cannot release the shield button during the pause. For example, a deadline of 12.0
    /// paused at 11.4 stores 0.6.
    /// </summary>
    private void gameWasPaused()
    {

        gameIsPaused = true;
        if (nextMonsterShieldAllowedTime > 0)
        {
            shieldAllowTimeOnUnpause = nextMonsterShieldAllowedTime - Time.time;
            nextMonsterShieldAllowedTime = 0.0f;
        }
        
        
    }

    /// <summary>
    /// Re-anchors the stored remaining cooldown to the resume time. With 0.6 stored and a resume at
    /// 30.0, the deadline becomes 30.6. The stored value is then zeroed so a second unpause does
    /// nothing.
    /// </summary>
    private void gameWasUnpaused()
    {
        gameIsPaused = false;

        if (shieldAllowTimeOnUnpause > 0)
        {
            nextMonsterShieldAllowedTime = Time.time + shieldAllowTimeOnUnpause;
            shieldAllowTimeOnUnpause = 0f;
        } 
    }
    
    /// <summary>
    /// Must be called once the serialized clip fields are filled. It registers the step, slide,
    /// in-game mood clips and each clip in the idle, miss and three obstacle-hit lists with the
    /// Body animator, so they can later be played by name.
    /// </summary>
    public void initMonster() {

        monsterSpriteAnimator = this.transform.FindChild("Body").GetComponent<exSpriteAnimation>();
        monsterSprite = this.transform.FindChild("Body").GetComponent<exSprite>();

        monsterSpriteAnimator.AddAnimation(stepToSideAnim);
        monsterSpriteAnimator.AddAnimation(slideToSideAnim);
        monsterSpriteAnimator.AddAnimation(happyAnim);
        monsterSpriteAnimator.AddAnimation(loveAnim);
        monsterSpriteAnimator.AddAnimation(sadAnim);
        monsterSpriteAnimator.AddAnimation(angryAnim);
        monsterSpriteAnimator.AddAnimation(partyAnim);

        foreach (exSpriteAnimClip animClip in idleAnims) {
            monsterSpriteAnimator.AddAnimation(animClip);
        }

        foreach (exSpriteAnimClip animClip in missedEventAnims)	{
            monsterSpriteAnimator.AddAnimation(animClip);
        }

        foreach (exSpriteAnimClip animClip in centerObstacleHitAnims) {
            monsterSpriteAnimator.AddAnimation(animClip);
        }

        foreach (exSpriteAnimClip animClip in sideHighObstacleHitAnims) {
            monsterSpriteAnimator.AddAnimation(animClip);
        }

        foreach (exSpriteAnimClip animClip in sideLowObstacleHitAnims) {
            monsterSpriteAnimator.AddAnimation(animClip);
        }

        shieldDuration = GamePlayEventController.shieldDuration;

        GameObject foundObj = GameObject.Find("Collider - Tap on Held Event");
        if (foundObj != null)
        {
            heldEventTouchZone = foundObj;
        }
        
        // The shield starts hidden with its collider solid. activateMonsterShield and
        // activateMonsterHoldShield turn it on and set the collider to a trigger; the expiry
        // methods reverse both.
        shieldSpriteAnim = this.gameObject.transform.FindChild("Shield").gameObject.GetComponent<exSpriteAnimation>();
        shieldSpriteAnim.AddAnimation(shieldClip);
        shieldSpriteAnim.Play(shieldClip.name);
        shieldSpriteAnim.gameObject.active = false;
        shieldCollider = shieldSpriteAnim.GetComponent<BoxCollider>();
        shieldCollider.isTrigger = false;
        shieldSprite = shieldSpriteAnim.GetComponent<exSprite>();

        uiShieldButton = GameObject.Find("Button - Shield Left");
        uiShieldButtonImage = GameObject.Find("Shield Background");

        // Sets the level to 0, which differs from lastMultiplierLevel, so the next Update resolves
        // and applies the multiplier state for level 0.
        this.CheckForStateChange(0);
    }
   
// Update is called once per frame
    private void Update(){

        // For the listed varieties, a charge that has reached or passed 0 is pinned at 0 and both
        // power-up flags are cleared. The shield's visuals are left to the expiry branch below,
        // which still runs from shieldExpirationTime.
        if (PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "ZOMBIE" 
            || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "GHOST"
            || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "ROBOT"
            || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "TROLL"
            || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "DINO"
            || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "HAMMERHEAD"
            || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "LOBSTA"
            || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "FUZZBALL"
            || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "BLOB") {

            if (powerUpTimeLimit <= 0) 
            {
                powerUpTimeLimit = 0;
                forcefieldIsPulsing = false;
                shieldIsActive = false;
            }
        }

        // For the ghost variety, this runs on every frame while the charge is exactly 0. It makes
        // the body and base colliders enabled triggers again and restores the sprite to full
        // alpha.
        if (PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "GHOST")
        {
            if (powerUpTimeLimit == 0)
            {
                 GameObject monster = GameObject.Find("Collider - Body");
                 monster.collider.enabled = true;
                 monster.collider.isTrigger = true;
                 GameObject monsterBase = GameObject.Find("Collider - Base");
                 monsterBase.collider.enabled = true;
                 monsterBase.collider.isTrigger = true;
                 monsterSprite.color = new Color(monsterSprite.color.r, monsterSprite.color.g, monsterSprite.color.b, 1f);

            }
        }

        // The charge counts down in real seconds only while a shield or forcefield is running and
        // the game is not paused.
        if (shieldIsActive || forcefieldIsPulsing) {
           
            if (powerUpTimeLimit > 0)
            {
                if (!gameIsPaused)
                {
                    powerUpTimeLimit -= 1 * Time.deltaTime; // For slider fill-in percentage.
                }
                
            } 

        }
        
        if (timerAndChargeDisplay != null) {

            if(PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "ZOMBIE" 
               || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "GHOST"
               || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "ROBOT"
               || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "TROLL"
               || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "DINO"
               || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "HAMMERHEAD"
               || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "LOBSTA"
               || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "FUZZBALL"
               || PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "BLOB")
            {
                // Shows the charge rounded up: 4.2 seconds left displays "5", and the label reads
                // "0" only once the charge is exactly 0.
                timerAndChargeDisplay.text = (Mathf.CeilToInt(powerUpTimeLimit)).ToString(); // For shield Slider count away
            } else {
                timerAndChargeDisplay.text = string.Empty;
            }
        }
       



        if (monsterSpriteAnimator != null){

        }
      
        // Pulsing and the expiry check only happen within 3 s of the expiry time. Because of
        // Mathf.Abs, this also covers the first 3 s after it. For example, with expiry at 50.0 the
        // shield pulses from 47.0 and is ended on the first unpaused frame after 50.0.
        if (shieldExpirationTime > 0)
        {
            if (Mathf.Abs(Time.time - shieldExpirationTime) < 3f ) { // Only time for Yellow translucent
                if (isPulsingUp) {
                    // At 5 units per second, one sweep between opaque and 25% alpha takes about
                    // 0.2 s. The direction flips at each end.
                    shieldPulseLerp += 5 * Time.deltaTime;
                    if (shieldPulseLerp >= 1) {
                        isPulsingUp = false;
                    }
                }
                else {
                    shieldPulseLerp -= 5 * Time.deltaTime;
                    if (shieldPulseLerp <= 0) {
                        isPulsingUp = true;
                    }
                }
                shieldSprite.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0.25f), shieldPulseLerp);
                
                if(gameIsPaused)
                {
                    // While paused this pushes the expiry out by the frame's time, so the gap left
                    // stays as it was. The shield therefore cannot lapse while the game is paused.
                    shieldExpirationTime = shieldExpirationTime + Time.deltaTime;
                    Debug.Log("Shield Expire at Time: "+shieldExpirationTime.ToString()+ " Current Time: "+Time.time.ToString());
                }
                else if (shieldExpirationTime < Time.time)
                {

                    // A hold shield and a tapped shield need different teardown, so forHeldEvent
                    // picks the routine.
                    if (!forHeldEvent) 
                    {
                        expireMonsterShield();
                    }
                    else
                    {
                        expireMonsterHoldShield();
                    }
                }
           }
        
       }
        else if (nextMonsterShieldAllowedTime > 0) {
            
            // The cooldown is only released while unpaused. gameWasPaused also zeroes the deadline
            // for the length of a pause.
            if(!gameIsPaused && nextMonsterShieldAllowedTime < Time.time)
            {
                nextMonsterShieldAllowedTime = 0.0f;
                allowMonsterShield();
      
            }

        
        } 
        else if (isBlinkingOnResume && nextBlinkEvent < Time.time ) {

            // The image is looked up again if it was not found earlier, and the toggle is skipped
            // while it still cannot be found. Either way the blink count still advances.
            if(uiShieldButtonImage == null) {
                uiShieldButtonImage = GameObject.Find("Shield Background");
            }

            if(uiShieldButtonImage != null ) {
                uiShieldButtonImage.active = !uiShieldButtonImage.active;
            }

            shieldBlinkCount++;
            // Six toggles 0.25 s apart give about 1.5 s of blinking. The counter and timer are
            // then cleared for the next run.
            if(shieldBlinkCount < 6) {
                nextBlinkEvent = Time.time + 0.25f;
            } else {
                shieldBlinkCount = 0;
                nextBlinkEvent = 0f;
                isBlinkingOnResume = false;
            }
        }

        if(resetMissEventColorTime > 0)
        {
            if(resetMissEventColorTime < Time.time)
            {
                resetMissEventColorTime = 0f;
                // Only the RGB channels are reset. Alpha is kept so any transparency set elsewhere
                // survives the end of the miss tint.
                monsterSprite.color = new Color(1f, 1f, 1f, monsterSprite.color.a);
            }
        }
                
        // Resolves the new level to a state. When the state changes, or no state matches, the
        // children under every node of the old state are destroyed after a 0.1 s delay. The node
        // objects themselves stay. Children are taken from the last index down so each index is
        // still valid when it is read.
        if (currentMultiplierLevel != lastMultiplierLevel) {

            monsterMultiplierState stateToGoTo = getStateForMultiplier(currentMultiplierLevel);

            if(stateToGoTo != currentMultiplierStateOnMonster || stateToGoTo == null) // If they are not the same, clear the current stuff
            {
                if(currentMultiplierStateOnMonster != null) // If it just become null, clear the old stuff.
                {
                    foreach(monsterMultiplierStateNode node in currentMultiplierStateOnMonster.stateNodeList)
                    {
                        for(int i = node.statePositionNode.transform.childCount;i > 0; --i)
                        {
                            GameObject destroyedChild = node.statePositionNode.transform.GetChild(i - 1).gameObject;
                            DestroyObject(destroyedChild, .1F);
                        }
                        
                    }
                }
            }

            if(stateToGoTo != null && stateToGoTo != currentMultiplierStateOnMonster) {
            }
            
            currentMultiplierStateOnMonster = stateToGoTo;
                       
            lastMultiplierLevel = currentMultiplierLevel;
        }
        

       
    }

    /// <summary>
    /// Ranges are inclusive at both ends and the first match in list order wins. For example, with
    /// states covering 1–2 and 3–5, a multiplier of 4 returns the second state and 6 returns null.
    /// </summary>
    private monsterMultiplierState getStateForMultiplier(int multiplierNum) {
        foreach (monsterMultiplierState stateWeMayBeChangingTo in multiplierStateList) {
            if (multiplierNum >= stateWeMayBeChangingTo.multiplierRangeFloor && multiplierNum <= stateWeMayBeChangingTo.multiplierRangeCeil) {
                return stateWeMayBeChangingTo;
            }
        }
        return null;
    }

    /// <summary>
    /// Only records the level. Update applies it on its next run, so several changes within one
    /// frame collapse into the last one.
    /// </summary>
    private void CheckForStateChange(int currentMultiplier) {

        currentMultiplierLevel = currentMultiplier;

    }

    /// <summary>
    /// Appends an empty state and returns it, so the caller can fill in its range and nodes.
    /// </summary>
    public monsterMultiplierState addMultiplierStateToMonster() {
        monsterMultiplierState newState = new monsterMultiplierState();
        multiplierStateList.Add(newState);
        return newState;
    }



    /// <summary>
    /// Creates a node object at the monster's current position and parents it to the monster, then
    /// adds it to the given state. Update's cleanup destroys whatever has been placed under it when
    /// the state is left.
    /// </summary>
    public monsterMultiplierStateNode addNodeToMultiplierState(monsterMultiplierState addToState) {
        monsterMultiplierStateNode newNode = new monsterMultiplierStateNode();
        newNode.statePositionNode = new GameObject("New State Position Node");    
        newNode.statePositionNode.name = "State Node";
        newNode.statePositionNode.transform.position = this.gameObject.transform.position;
        newNode.statePositionNode.transform.parent = this.gameObject.transform;
        addToState.stateNodeList.Add(newNode);
        return newNode;
    }

    public void removeNodeFromMultiplierState(monsterMultiplierState removeFromState, monsterMultiplierStateNode nodeToRemove) {
        removeFromState.stateNodeList.Remove(nodeToRemove);
        // DestroyImmediate removes the node object at once, and unlike Destroy it can be called
        // outside play mode.
        DestroyImmediate(nodeToRemove.statePositionNode);
        nodeToRemove.statePositionNode = null;
        nodeToRemove = null;
    }

    /// <summary>
    /// The node count is read before the loop because each call removes index 0 and shrinks the
    /// list. This empties the state's nodes before the state itself is dropped from
    /// multiplierStateList.
    /// </summary>
    public void removeMultiplierState(monsterMultiplierState removeThisState) {

        int removeNodeCount = removeThisState.stateNodeList.Count;
        for (int i = 0; i < removeNodeCount; ++i) {
            removeNodeFromMultiplierState(removeThisState, removeThisState.stateNodeList[0]);
        }
        multiplierStateList.Remove(removeThisState);
        removeThisState = null;
    }


    public exSpriteAnimClip getAnimationClipForState(monsterAnimationStates animState) {
        exSpriteAnimClip responseClip = null;
        switch (animState) {
            case monsterAnimationStates.idle:
                // Random.Range with int arguments excludes its maximum, so the index runs from 0
                // to Count - 1. The idle list must be non-empty when idle is requested.
                responseClip = idleAnims[UnityEngine.Random.Range(0, idleAnims.Count)];
                break;
            case monsterAnimationStates.stepToSide:
                responseClip = stepToSideAnim;
                break;
            case monsterAnimationStates.slideToSide:
                responseClip = slideToSideAnim;
                break;
            case monsterAnimationStates.missedEvent:
                responseClip = missedEventAnims[UnityEngine.Random.Range(0, missedEventAnims.Count)];
                break;
            case monsterAnimationStates.collectGoldToken: 
                    responseClip = collectedGoldTokenAnim;
                    break;
            case monsterAnimationStates.moodDisplay:
                // no clip for the mood display state
                break;
        }
        return responseClip;
    }

    

    /// <summary>
    /// Ignored during a mood display or a grab already in progress. It plays a clip chosen from the
    /// current state and the height string "high", "side" or "low". Any other state or height
    /// leaves the clip null and nothing happens. On success the previous state is remembered and
    /// the state becomes grabEvent, which blocks further grabs until setAnimationClipForState moves
    /// it on.
    /// </summary>
    public void grabEvent(string height) {

        if (currentAnimationState == monsterAnimationStates.moodDisplay || currentAnimationState == monsterAnimationStates.grabEvent) {
           //  not supposed to interrupt the mood display.
            return;
        }

        exSpriteAnimClip clipToPlay = null;
        if (currentAnimationState == monsterAnimationStates.idle || currentAnimationState == monsterAnimationStates.stepToSide) {
            switch (height) {

                case "high":
                   clipToPlay = grabHighAnim;
                   break;
                case "side":
                    clipToPlay = grabSideAnim;
                    break;
                case "low":
                    clipToPlay = grabLowAnim;
                    break;
            }
        }
        else if (currentAnimationState == monsterAnimationStates.slideToSide) {
            switch (height) {

                case "high":
                    clipToPlay = grabSlideHighAnim;
                    break;
                case "side":
                    // A side grab while sliding reuses the low slide clip.
                    clipToPlay = grabSlideLowAnim;
                    break;              
                case "low":
                    clipToPlay = grabSlideLowAnim;
                    break;
            }
        }

        if (clipToPlay == null) {
            // empty high or low animation.
            return;
        }

        monsterSpriteAnimator.Play(clipToPlay.name);
        animStateOnAnimComplete = currentAnimationState;
        currentAnimationState = monsterAnimationStates.grabEvent;


    }


    /// <summary>
    /// Ignored only during a mood display. When idle, stepping or grabbing, a random centre-hit
    /// clip is played whatever the height. When sliding, "high" and "low" pick from the side lists,
    /// and any other height plays nothing. currentAnimationState is left as it was; only the state
    /// to return to is recorded.
    /// </summary>
    public void hitObstacle(string height) {

        if (currentAnimationState == monsterAnimationStates.moodDisplay) {
            //  not supposed to interrupt the mood display.
            return;
        }

        exSpriteAnimClip clipToPlay = null;

        if (currentAnimationState == monsterAnimationStates.idle || currentAnimationState == monsterAnimationStates.stepToSide || currentAnimationState == monsterAnimationStates.grabEvent ) {
            clipToPlay = centerObstacleHitAnims[UnityEngine.Random.Range(0, centerObstacleHitAnims.Count)];
        }

        else if (currentAnimationState == monsterAnimationStates.slideToSide) {
            switch (height) {

                case "high":
                    clipToPlay = sideHighObstacleHitAnims[UnityEngine.Random.Range(0, sideHighObstacleHitAnims.Count)];
                    break;
                case "low":
                    clipToPlay = sideLowObstacleHitAnims[UnityEngine.Random.Range(0, sideLowObstacleHitAnims.Count)];
                    break;
            }
        }
        
        if (clipToPlay == null) {
            return;
        }

        monsterSpriteAnimator.Play(clipToPlay.name);
        animStateOnAnimComplete = currentAnimationState;

    }

    /// <summary>
    /// A new song mood replaces the stored mood and sets its strength to 1. A repeat of the same
    /// mood raises the strength by one, capped at 4: for example, 3 becomes 4, and 4 stays 4.
    /// </summary>
    public void updateMonsterMoodBySong() {
        if (PersistentGameplayData.moodForCurrentSong != PersistentGameplayData.selectedMonsterVariety.currentMood) {
//             ^^^^ this is telling us the monster needs a new mood.
            PersistentGameplayData.selectedMonsterVariety.currentMood = PersistentGameplayData.moodForCurrentSong; // change the mood.
            PersistentGameplayData.selectedMonsterVariety.moodValue = 1; // reset the mood magnitude value for that mood.

        } else {
            PersistentGameplayData.selectedMonsterVariety.moodValue++; // if the moods the same, we can just bump up the level.
            if (PersistentGameplayData.selectedMonsterVariety.moodValue > 4) {
                PersistentGameplayData.selectedMonsterVariety.moodValue = 4;
            }
        }

        // save the data -- in case the player quits before the next results screen.
        PersistentGameplayData.saveMonsterDataToDevice();
    }

    /// <summary>
    /// Stops whatever is playing and plays the in-game clip for the current song's mood. Setting
    /// moodDisplay blocks grabEvent and hitObstacle. setAnimationClipForState separately refuses to
    /// run while any in-game mood clip is playing.
    /// </summary>
    public void playMoodAnimation() {
        Debug.Log("----- Playing Monster Mood Animation...");
        monsterSpriteAnimator.Stop();
        exSpriteAnimClip moodAnimation = getAnimationForCurrentMood(true);
        Debug.Log("Mood Animation Name: "+ moodAnimation.name);
        
        //adding the animation clip in order to play it -- otherwise converting from assets crashes the game.
        monsterSpriteAnimator.AddAnimation(moodAnimation);

        monsterSpriteAnimator.Play(moodAnimation.name);

        if (monsterSpriteAnimator.IsPlaying(moodAnimation.name))
        {
            Debug.Log("Mood Animation \"" + moodAnimation.name + "\" is currently playing and its length is " + moodAnimation.length + " secs");
        }

        currentAnimationState = monsterAnimationStates.moodDisplay;
        animStateOnAnimComplete = monsterAnimationStates.idle;
    }

    /// <summary>
    /// With inGame true, the mood argument is ignored and the song's mood picks an in-game clip.
    /// With inGame false, the argument picks a menu clip. Romantic maps to the love clips and Wild
    /// to the party clips. Any other mood value returns null.
    /// </summary>
    public exSpriteAnimClip getAnimationForCurrentMood(bool inGame, MonsterLibrary.moodTypes mood = MonsterLibrary.moodTypes.Happy) {
        exSpriteAnimClip responseClip = null;

        if (!inGame) {		
            switch (mood) {
                case MonsterLibrary.moodTypes.Happy:
                    responseClip = happyAnimMenu;
                    break;
                case MonsterLibrary.moodTypes.Romantic:
                    responseClip = loveAnimMenu;
                    break;
                case MonsterLibrary.moodTypes.Sad:
                    responseClip = sadAnimMenu;
                    break;
                case MonsterLibrary.moodTypes.Angry:
                    responseClip = angryAnimMenu;
                    break;
                case MonsterLibrary.moodTypes.Wild:
                    responseClip = partyAnimMenu;
                    break;
            }
        }
        else {
            switch (PersistentGameplayData.moodForCurrentSong) {
                case MonsterLibrary.moodTypes.Happy:
                    responseClip = happyAnim;
                    break;
                case MonsterLibrary.moodTypes.Romantic:
                    responseClip = loveAnim;
                    break;
                case MonsterLibrary.moodTypes.Sad:
                    responseClip = sadAnim;
                    break;
                case MonsterLibrary.moodTypes.Angry:
                    responseClip = angryAnim;
                    break;
                case MonsterLibrary.moodTypes.Wild:
                    responseClip = partyAnim;
                    break;
            }
        }

        return responseClip;
    }

    /// <summary>
    /// Does nothing if the state is unchanged or an in-game mood clip is playing. In the second
    /// case the state is left unchanged too, so a later call can still switch it. Otherwise it
    /// switches the state, records the state to return to, and plays the state's clip.
    /// </summary>
    public void setAnimationClipForState(monsterAnimationStates newAnimState, monsterAnimationStates stateOnAnimComplete) {
        if (currentAnimationState == newAnimState) {
            
        // if already in this current state
            return;
        }

        if (monsterSpriteAnimator == null) {
            monsterSpriteAnimator = this.transform.FindChild("Body").GetComponent<exSpriteAnimation>();
        }

        if (monsterSpriteAnimator.IsPlaying(happyAnim.name) || monsterSpriteAnimator.IsPlaying(loveAnim.name)
            || monsterSpriteAnimator.IsPlaying(partyAnim.name) || monsterSpriteAnimator.IsPlaying(sadAnim.name) || monsterSpriteAnimator.IsPlaying(angryAnim.name)) {
           // don't interrupt the mood animation.
            return;
        }
        
        currentAnimationState = newAnimState;


        animStateOnAnimComplete = stateOnAnimComplete;

        exSpriteAnimClip clipForNewState = getAnimationClipForState(newAnimState);

        monsterSpriteAnimator.Play(clipForNewState.name);

    }



    /// <summary>
    /// A coroutine. The caller sets forcefieldIsPulsing first, or the loop ends at once. Each
    /// second it puts the blast object back at zero scale on the monster and sends it "Grow". It
    /// stops when the charge, drained by Update, reaches 0 or when the flag is cleared.
    /// </summary>
    public IEnumerator StartForceField()
    {
        while (forcefieldIsPulsing)
        {
            if (powerUpTimeLimit <= 0)
            {
                powerUpTimeLimit = 0;
                forcefieldIsPulsing = false;
                break;
            }

            if (forceFieldObject == null)
               {
                   forceFieldObject = GameObject.Find("ForceFieldBlastObject");
                   
               }
                forceFieldObject.transform.localScale = Vector3.zero;
                forceFieldObject.transform.position = transform.position;
                forceFieldObject.SendMessage("Grow");
                yield return new WaitForSeconds(1);
        }

        yield break;
    }

    /// <summary>
    /// Adds an AudioSource on first use, then plays MusicEventHandler's shield sound at the stored
    /// SFXVolume preference, which defaults to 1.
    /// </summary>
    public void PlayShakeSound()
    {
        if (gameObject.audio == null)
                {
                    gameObject.AddComponent<AudioSource>();
                }

        MusicEventHandler musicHandler = FindObjectOfType(typeof(MusicEventHandler)) as MusicEventHandler;

                gameObject.audio.clip = musicHandler.shieldActivateSound;
                gameObject.audio.volume = PlayerPrefs.GetFloat("SFXVolume", 1f);
                gameObject.audio.Play();
    }
    /// <summary>
    /// The checks run in a fixed order: pause, a half-second repeat block, the event, the
    /// timestamp, and only then the shield check. A press while the shield is on turns it off. A
    /// press while it is off needs a positive charge. The shield then lasts for the whole remaining
    /// charge: for example, 12.3 s of charge at time 40.0 sets expiry to 52.3.
    /// </summary>
    public void activateMonsterShield() {
        
        if (gameIsPaused) {
            return; // no power play when we're paused.
        }

        if(Time.time - lastPowerupActivationTime < .5f)
        {
            Debug.LogError("SHOOK AGAIN TOO SOON.");
            return;
        }

        if (playerUsedPowerUp != null)
           {
               playerUsedPowerUp(powerUpTimeLimit);
           }

           lastPowerupActivationTime = Time.time;

        // Without a shield, the event has already been raised and the timestamp set, so the
        // half-second repeat block still applies to the next press.
        if(!Game.HasShield)
        {
            return;
        }

        if (shieldIsActive) {
            // already on, turn it off
            expireMonsterShield();
        }
        else { // Turn it on.

            // We can only shield if we have enough of a charge -- if not this will do nothing.
            if (powerUpTimeLimit <= 0)
            {
                return;
            }


            PlayShakeSound();
            shieldIsActive = true;
            forHeldEvent = false;
            isBlinkingOnResume = false;
            if (Game.HasShield) {
                shieldSpriteAnim.gameObject.active = true;
                shieldCollider.isTrigger = true;
            }
            shieldExpirationTime = Time.time + powerUpTimeLimit; // in seconds from now.
            // Starting at 1 with a downward direction means the first pulse runs from translucent
            // toward opaque.
            shieldPulseLerp = 1;
            isPulsingUp = false;
        }

    }

    /// <summary>
    /// The sound plays only if a shield timer was running, so the reset path makes no sound when no
    /// shield was up. It hides the shield and clears its state. For the Blob and Troll varieties
    /// without a shield, it restores the scale; that name check is case-sensitive, unlike the
    /// upper-cased checks in Update. It then sets a 1 s cooldown that Update turns into
    /// allowMonsterShield.
    /// </summary>
    public void expireMonsterShield() {
        Debug.Log("Monster - Shield Expired");
        if (shieldExpirationTime > 0) {
            PlayShakeSound();
        }
        shieldSpriteAnim.gameObject.active = false;
        shieldCollider.isTrigger = false;

        if (Game.HasShield) {
            shieldSpriteAnim.gameObject.active = false;
            shieldCollider.isTrigger = false;
        }
        else if(PersistentGameplayData.selectedMonsterVariety.varietyName == "Blob" || PersistentGameplayData.selectedMonsterVariety.varietyName == "Troll") 
        {
            transform.localScale = originalMonsterScale;
        }
        

        shieldSprite.color = Color.white;
        shieldIsActive = false;
        shieldExpirationTime = 0f;

        float resetDelay = 0f;

        resetDelay = 1f;
                
        nextMonsterShieldAllowedTime = Time.time + resetDelay; 
    }

    /// <summary>
    /// Ignored while paused. If a shield is already on, the hold time is added to its expiry.
    /// Otherwise a hold shield starts with 0.5 s extra: a 2 s hold at time 10.0 expires at 12.5. It
    /// does not draw on powerUpTimeLimit.
    /// </summary>
    public void activateMonsterHoldShield(float holdTime){
        
        if (gameIsPaused) {
            return; // no power play when we're paused.
        }

        if(shieldIsActive)
        {
            shieldExpirationTime += holdTime;
        }
        else
        {
            Debug.Log("Monster - Activating HOLD Shield");
            forHeldEvent = true;
            isBlinkingOnResume = false;

            
            shieldSpriteAnim.gameObject.active = true;
            shieldCollider.isTrigger = true;

            shieldIsActive = true;
            shieldExpirationTime = Time.time + holdTime + .5f; // in seconds from now.
            shieldPulseLerp = 1;
            isPulsingUp = false;
        }
        
    }

    /// <summary>
    /// Unlike expireMonsterShield, it plays no sound, restores no scale and starts no cooldown, so
    /// the shield button is not blocked afterwards.
    /// </summary>
    public void expireMonsterHoldShield(){
        Debug.Log("Monster - HOLD Shield Expired");

        shieldSpriteAnim.gameObject.active = false;
        shieldCollider.isTrigger = false;

        shieldSprite.color = Color.white;
        shieldIsActive = false;
        shieldExpirationTime = 0f;

    }

    /// <summary>
    /// Re-enables the shield button and all its children. It clears the cooldown and the blink
    /// timer so the next Update sees nothing pending.
    /// </summary>
    private void allowMonsterShield() {

        Debug.Log(" -- Monster Shield allowed again");
        
        if (uiShieldButton != null) {

            uiShieldButton.SetActiveRecursively(true);

        }
        nextMonsterShieldAllowedTime = 0.0f;
        nextBlinkEvent = 0f; // this is for resume from pause blinking
    }
    
     public string getCatchphraseForMood(MonsterLibrary.moodTypes mood) {
         string s = string.Empty;

					// All five moods use the same lookup, picking one of the first three phrases
					// by range of the roll, which covers only as many ranges as there are phrases.
					int catchIndex = 0;
                     switch (mood) {

					case MonsterLibrary.moodTypes.Happy:
						
						if(happyCatchPhrases.Count > 0) {

							// The roll runs from 1 to 33 times the usable count, split into bands
							// of 33. For example, with two phrases the roll is 1–66, and 40 falls
							// in the second band, so index 1 is chosen. With one phrase, only
							// index 0 can come up.
							catchIndex = UnityEngine.Random.Range(1, 1 + 33 * Mathf.Min(3, happyCatchPhrases.Count));

							if(catchIndex > 0 && catchIndex <= 33) {
								s = happyCatchPhrases[0];
							}               
							if(catchIndex > 33 && catchIndex <= 66) {
								s = happyCatchPhrases[1];
							}  
							if(catchIndex > 66 && catchIndex <= 99) {
								s = happyCatchPhrases[2];
							}  
						}
						else{
							s = "NO CATCHPHRASE AVAILABLE FOR THIS MOOD.";
						}
						break;

					case MonsterLibrary.moodTypes.Romantic:

						if(loveCatchPhrases.Count > 0) {

							catchIndex = UnityEngine.Random.Range(1, 1 + 33 * Mathf.Min(3, loveCatchPhrases.Count));

							if(catchIndex > 0 && catchIndex <= 33) {
								s = loveCatchPhrases[0];
							}               
							if(catchIndex > 33 && catchIndex <= 66) {
								s = loveCatchPhrases[1];
							}  
							if(catchIndex > 66 && catchIndex <= 99) {
								s = loveCatchPhrases[2];
							}  
						}					
						else{
							s = "NO CATCHPHRASE AVAILABLE FOR THIS MOOD.";
						}
						break;

					case MonsterLibrary.moodTypes.Sad:

						if(sadCatchPhrases.Count > 0) {

							catchIndex = UnityEngine.Random.Range(1, 1 + 33 * Mathf.Min(3, sadCatchPhrases.Count));							
							if(catchIndex > 0 && catchIndex <= 33) {
								s = sadCatchPhrases[0];
							}               
							if(catchIndex > 33 && catchIndex <= 66) {
								s = sadCatchPhrases[1];
							}  
							if(catchIndex > 66 && catchIndex <= 99) {
								s = sadCatchPhrases[2];
							}  
						}
						else{
							s = "NO CATCHPHRASE AVAILABLE FOR THIS MOOD.";
						}
						break;

					case MonsterLibrary.moodTypes.Wild:

						if(partyCatchPhrases.Count > 0) {
							
							catchIndex = UnityEngine.Random.Range(1, 1 + 33 * Mathf.Min(3, partyCatchPhrases.Count));
							
							if(catchIndex > 0 && catchIndex <= 33) {
								s = partyCatchPhrases[0];
							}               
							if(catchIndex > 33 && catchIndex <= 66) {
								s = partyCatchPhrases[1];
							}  
							if(catchIndex > 66 && catchIndex <= 99) {
								s = partyCatchPhrases[2];
							}  
						}
						else{
							s = "NO CATCHPHRASE AVAILABLE FOR THIS MOOD.";
						}
						break;

					case MonsterLibrary.moodTypes.Angry:

						if(angryCatchPhrases.Count > 0) {
							
							catchIndex = UnityEngine.Random.Range(1, 1 + 33 * Mathf.Min(3, angryCatchPhrases.Count));
							
							if(catchIndex > 0 && catchIndex <= 33) {
								s = angryCatchPhrases[0];
							}               
							if(catchIndex > 33 && catchIndex <= 66) {
								s = angryCatchPhrases[1];
							}  
							if(catchIndex > 66 && catchIndex <= 99) {
								s = angryCatchPhrases[2];
							}  
						}						
						else{
							s = "NO CATCHPHRASE AVAILABLE FOR THIS MOOD.";
						}
						break;
                    }
						
                     return s;
     }

     public string getMagnitudeTextForMood(MonsterLibrary.moodTypes mood, int moodValue) {

                     string s = "I'm Feelin'";

           int qualifierIndex = UnityEngine.Random.Range(1,5);
					switch(moodValue) {
						
						case 1:
							 switch(qualifierIndex) {
							 	case 1:
					     s += " a Bit";
							 	 break;
							 	case 2:
							 	 s += " a Tad";
							 	 break;
							 	case 3:
							 	 s += " Kinda";
							 	 break;
							 	case 4:
							 	 s += " a Little";
							 	 break;
							 }								
							break;
						
						case 2:
							
							break;
						
						case 3:
							 switch(qualifierIndex) {
							 	case 1:
					     		s += " Very";
							 	 break;
							 	case 2:
							 	 s += " Way";
							 	 break;
							 	case 3:
							 	 s += " Totally";
							 	 break;
							 	case 4:
							 	 s += " Really";
							 	 break;
							 }					
							break;
						
						case 4:
							 switch(qualifierIndex) {
							 	case 1:
					     s += " Extremely";
							 	 break;
							 	case 2:
							 	 s += " Sick";
							 	 break;
							 	case 3:
							 	 s += " Crazy";
							 	 break;
							 	case 4:
							 	 s += " Epic";
							 	 break;
							 }						
							break;
						
						default:
							
							break;
					}

     				s = s + " " + mood.ToString();

     				return s;
     }

     /// <summary>
     /// Maps levels 1 to 5 to fixed phrases; any other level returns an empty string.
     /// </summary>
     public string getLoyaltyTextForLoyaltyLevel(int level) {

     				string s = string.Empty;
     				switch (level) {
						case 1:
							 s = "Don't Bother Me!";
							break;
						case 2:
							 s = "Fading Quickly";
							break;
						case 3:
							 s = "Content";
							break;
						case 4:
							 s = "Not Going Anywhere";
							break;
						case 5:
							 s = "Loyal Companion";
							break;
						default:
							
							break;
					 }

     				return s;
     }

     private void updateMonsterCoinCount_InSong() {

    }

    /// <summary>
    /// Tints the sprite with the variety's miss colour and keeps its alpha. Update restores white
    /// once GamePlayEventController.stunLength seconds have passed.
    /// </summary>
    private void monsterStreakFailEvent(int resetTime) {
        monsterSprite.color = new Color(PersistentGameplayData.selectedMonsterVariety.missEventColor.r, PersistentGameplayData.selectedMonsterVariety.missEventColor.g, PersistentGameplayData.selectedMonsterVariety.missEventColor.b, monsterSprite.color.a);

        resetMissEventColorTime = Time.time + GamePlayEventController.stunLength;
    }

    /// <summary>
    /// With a shield the charge and its maximum are both set to 20 s; without one both are 0, which
    /// keeps activateMonsterShield from ever turning a shield on.
    /// </summary>
    private void SetPowerUpTimeLimit()
    {
        if(Game.HasShield) {
            powerUpTimeLimit = 20;  
            powerUpMAXTIME = 20f;      
         } else {
             powerUpTimeLimit = 0;
             powerUpMAXTIME = 0f;  
         }
    }

    /// <summary>
    /// Refills the charge, tears down any shield and moves the monster to the start node.
    /// expireMonsterShield sets a 1 s cooldown, and allowMonsterShield, called right after, clears
    /// it, so the button is usable straight away.
    /// </summary>
    private void gameplayWasReset() {

        SetPowerUpTimeLimit();
        expireMonsterShield();
        allowMonsterShield();

        transform.position = GameObject.Find("Monster Start Node").transform.position;
    }

    /// <summary>
    /// Spawns the game's collected-event particle prefab at the tapped held event's position and
    /// rotation, and colours its particles yellow.
    /// </summary>
    private void heldEventTapOccured(GameObject heldEventObj) {
        Game game = FindObjectOfType(typeof(Game)) as Game;
        GameObject newParObj = Instantiate(game.collectedEventPrefab, heldEventObj.transform.position, heldEventObj.transform.rotation) as GameObject;
        Debug.Log("Tap Particle Spawned", newParObj);
        ParticleSystem ps = newParObj.GetComponent<ParticleSystem>();
        ps.startColor = Color.yellow;
    }

    
}

/*
 * Drives one pooled enemy through its life. Start or ResetToInactiveState puts it in a dormant,
 * collider-off state. Update then fades its colour in and switches to the active sprite once the
 * block's timeToActivate has passed, after which it shoots at the Monster or explodes, depending
 * on the block's shooting setting. Almost every tunable value is read from
 * GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex]. Movement is a chain of iTween hops between
 * random screen-space waypoints, stopped by the pause event and restarted on unpause. A child
 * marked isSubColliderForBullets skips all of this and only relays hits to its parent enemy.
 */
using UnityEngine;
using System;
using System.Collections;
public class EnemyBehaviors : MonoBehaviour
{
	/// <summary>
	/// Found by name in Start; Update does nothing until both it and its musicPlayer exist.
	/// </summary>
	private MusicEventHandler musicEventHandler;
	
    /// <summary>
    /// When true, this component sits on a child collider: Start and Update return early, and
    /// OnTriggerEnter acts on the parent enemy instead of this object.
    /// </summary>
    public bool isSubColliderForBullets;
	/// <summary>
	/// While true, the fade-in in Update, SetSpriteStart, SetSpriteActive and ShootAtPlayer do
	/// nothing; it starts true, so the enemy stays dormant until something clears it.
	/// </summary>
	public bool isReady = true;
    public exSprite mySprite;
    public exSpriteAnimation mySpriteAnim;
    public Color startColor;
    public Color activeColor;
    public Texture2D activeTexture;
    public GamePlayEventController GAMEPLAYEVENTCONTROLLER;
    /// <summary>
    /// Index into GAMEPLAYEVENTCONTROLLER.blockList that supplies skin, timings, waypoints, speed
    /// and projectile settings.
    /// </summary>
    public int myLevelBlockIndex;
    /// <summary>
    /// Gates the regular shot interval in Update; ResetToInactiveState clears it so the firstShot
    /// delay applies again.
    /// </summary>
    public bool firstShotFired;
    /// <summary>
    /// Start and active clip pairs per skin: the B set is used for the MINE2, SHOOTER2 and BOMB2
    /// skins, and the plain set for BOMB, SHOOTER and any other skin.
    /// </summary>
    public exSpriteAnimClip moverStartClip;
    public exSpriteAnimClip moverActiveClip;
    public exSpriteAnimClip shooterStartClip;
    public exSpriteAnimClip shooterActiveClip;
    public exSpriteAnimClip bombStartClip;
    public exSpriteAnimClip bombActiveClip;
	public exSpriteAnimClip moverStartClipB;
    public exSpriteAnimClip moverActiveClipB;
    public exSpriteAnimClip shooterStartClipB;
    public exSpriteAnimClip shooterActiveClipB;
    public exSpriteAnimClip bombStartClipB;
    public exSpriteAnimClip bombActiveClipB;
	private Color desiredColor = Color.white;
	private bool changingColors;
	/// <summary>
	/// Time.time when the fade began, with 0 meaning not started yet; it is shifted forward while
	/// paused.
	/// </summary>
	private float timeStartedChangingColors=0f;
    /// <summary>
    /// Seconds since the fade began, compared against the block's timeToActivate.
    /// </summary>
    private float elapsedTime =0f;
    /// <summary>
    /// Set on enable and cleared by the game-over event; ShootAtPlayer returns while it is false.
    /// </summary>
    private bool canShoot;
    private bool paused;
    /// <summary>
    /// Time of the last shot or reset; it measures the shot intervals and the bomb's fuse, and is
    /// pushed forward during pause.
    /// </summary>
    public float lastShotTime;
    private float[] speeds = new float[1];
    public GameObject bulletPrefab;
    public Material explosionMaterial;
    public GameObject explosionSpriteAnimation;
	public GameObject explosionSpriteAnimationB;
    /// <summary>
    /// Keeps Explode from starting a second DoExplode while one is waiting; ResetToInactiveState
    /// clears it.
    /// </summary>
    private bool exploding;
    /// <summary>
    /// Starts at 0, so the first hop avoids waypoint 0 whenever there are two or more waypoints.
    /// </summary>
    private int lastWayPointIndex;
    public AudioClip buzzSawCollectsLyric;
	public AudioClip enemyGetsDestroyed;
	public AudioClip bombSpawn;
	public AudioClip buzzsawSpawn;
	public AudioClip shooterSpawn;
	public AudioClip shooterBulletFireSound;
	public AudioClip bombGoesActive;
	public AudioClip buzzsawGoesActive;
	public AudioClip shooterGoesActive;
	public GameObject redSmokePrefab;
    public AudioClip killedByPlayer;
    /// <summary>
    /// Subscriptions are paired with OnDisable, so a pooled, disabled enemy gets no pause or
    /// game-over calls; re-enabling also restores canShoot.
    /// </summary>
    void OnEnable()
    {
        canShoot = true;
        MusicEventHandler.gameWasPaused += HandlePause;
        MusicEventHandler.gameWasUnPaused += HandleUnPause;
        ComboBar.gameOver += GameplayEnded;
    }
    void OnDisable()
    {
        MusicEventHandler.gameWasPaused -= HandlePause;
        MusicEventHandler.gameWasUnPaused -= HandleUnPause;
        ComboBar.gameOver -= GameplayEnded;
    }
    void GameplayEnded()
    {
        canShoot = false;
    }
    /// <summary>
    /// Stopping the tween freezes movement; while paused is true, Update holds the timers still.
    /// </summary>
    void HandlePause()
    {
        iTween.Stop(this.gameObject);
        paused = true;
    }
    void HandleUnPause()
    {
        paused = false;
        // Picks a fresh waypoint rather than resuming the interrupted tween; a sub-collider rides
        // on its parent, as in Start.
        if (!isSubColliderForBullets)
            FindAndMoveToNode();
    }
	/// <summary>
	/// Both controllers are looked up by GameObject name, so objects with exactly those names must
	/// exist. Starting the shot timer here makes the first shot count from spawn.
	/// </summary>
	void Start()
	{
		musicEventHandler = GameObject.Find("EventHandler").GetComponent<MusicEventHandler>();
        GAMEPLAYEVENTCONTROLLER = GameObject.Find("GAME EVENT CONTROLLER").GetComponent<GamePlayEventController>();
        lastShotTime = Time.time;
        speeds = new float[3] { 20.0f,30.0f,40.0f };
        if (isSubColliderForBullets)
        {
            return;
        }
        // The enemy begins in its start colour with no collider, so it can neither be hit nor
        // cause a hit until the fade completes.
        mySprite.color = startColor;
		this.collider.enabled = false;
		changingColors=true;
		desiredColor = activeColor;
        FindAndMoveToNode();
	}
    /// <summary>
    /// Returns an enemy to dormancy without moving it: collider off, start colour, fade timers
    /// zeroed and shot timers restarted. Restarting lastShotTime also makes any pending DoExplode
    /// abort. The iTween movement keeps running.
    /// </summary>
    public void ResetToInactiveState()
    {
        exploding = false;
        firstShotFired = false;
        lastShotTime = Time.time;
        mySprite.color = startColor;
        this.collider.enabled = false;
        changingColors = true;
        desiredColor = activeColor;
        elapsedTime = 0;
        timeStartedChangingColors=0;
    }
	void Update()
	{
        // Re-fetches the controller by name if the reference is missing.
        if(GAMEPLAYEVENTCONTROLLER == null)
        {
            GAMEPLAYEVENTCONTROLLER = GameObject.Find("GAME EVENT CONTROLLER").GetComponent<GamePlayEventController>();
        }

		// Nothing runs unless the music is actually playing or the game is paused; while paused,
		// the branch below holds the fade-in and shot timers still.
		if (!musicEventHandler) { return; }
		if (!musicEventHandler.musicPlayer) { return; }
		if (!musicEventHandler.musicPlayer.isPlaying && !paused) { return; }
        if (isSubColliderForBullets)
        {
            return;
        }

		// The fade-in plays SetSpriteStart once when timing starts and lerps from startColor to
		// activeColor over the first second. Once elapsedTime reaches timeToActivate, the active
		// sprite plays and the collider turns on. For example, with timeToActivate 3 the colour is
		// full at 1 s and the collider comes on at 3 s.
		if (changingColors && !isReady)
		{
			if (desiredColor == activeColor)
			{
				if(elapsedTime < GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].timeToActivate)
				{
					if(timeStartedChangingColors == 0)
					{
                        SetSpriteStart();
						timeStartedChangingColors = Time.time;
					}
					elapsedTime = Time.time - timeStartedChangingColors;
					// If time has not been reached, continue lerping.
					if(elapsedTime < 1.0f )
					{
						mySprite.color = Color.Lerp(startColor,activeColor, (elapsedTime)/1.0f);
					}
				}
				else
				{
                    SetSpriteActive();
					timeStartedChangingColors = 0;
					changingColors = false;
					this.collider.enabled = true;
				}
			
			}
		}

		if (!paused)
		{
			if(collider.enabled)
			{
				// The match for Player is case-sensitive, while the explode check below ignores
				// case.
				if(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].shooting == "Player")
				{
                    if (Time.time - lastShotTime >= GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].timeBetweenShots && firstShotFired && musicEventHandler.musicPlayer != null)
					{
						// Shots stop near the end of the song: in QuickPlay after 85 s of
						// playback, otherwise 5 s before the clip ends, for example at 175 s for a
						// 180 s clip.
						if(PersistentGameplayData.QuickPlay)
						{
							if (musicEventHandler.musicPlayer.time < 85f){
								ShootAtPlayer();
							}
						}
						else
						{
							if (musicEventHandler.musicPlayer.time < musicEventHandler.musicPlayer.clip.length - 5){
								ShootAtPlayer();
							}
						}
                    }

					// The first shot comes once, firstShot seconds after the enemy was reset; later
					// shots take the branch above.
					if (!firstShotFired && Time.time - lastShotTime >= GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].firstShot)
					{	
						ShootAtPlayer();
						firstShotFired = true;
					}
				}
				
				// This runs every frame while the enemy is active; Explode's exploding flag limits
				// it to a single DoExplode.
				if(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].shooting.ToLower() == "explode")
				{
					Explode();
				}
				
			}
		}
		else
		{
			// Shifting the reference times by each paused frame's duration keeps paused time out
			// of the shot intervals and the fade.
			lastShotTime += Time.deltaTime;
			if(timeStartedChangingColors != 0)
			{
				timeStartedChangingColors += Time.deltaTime;
			}
		}
	}
    /// <summary>
    /// Picks the spawn clip and sound from the block's enemySkin, compared in upper case. Any skin
    /// not listed, MINE included, falls back to the plain mover clip.
    /// </summary>
    private void SetSpriteStart()
    {
        if (isReady) { return; }
        if(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "BOMB")
        {
			mySpriteAnim.Play(bombStartClip.name);
			NGUITools.PlaySound(bombSpawn);
		
        }
		else if(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "BOMB2")
        {
			mySpriteAnim.Play(bombStartClipB.name);
			NGUITools.PlaySound(bombSpawn);
		
        }
        else if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "SHOOTER")
        {
			mySpriteAnim.Play(shooterStartClip.name); 
			NGUITools.PlaySound(shooterSpawn); 
        }
		else if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "SHOOTER2")
        {
			mySpriteAnim.Play(shooterStartClipB.name); 
			NGUITools.PlaySound(shooterSpawn); 
        }
		else if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "MINE2")
        {
			mySpriteAnim.Play(moverStartClipB.name); 
			NGUITools.PlaySound(buzzsawSpawn); 
        }
        else
        {
			mySpriteAnim.Play(moverStartClip.name); 
			NGUITools.PlaySound(buzzsawSpawn); 
        }
    }
    /// <summary>
    /// Uses the same skin mapping as SetSpriteStart, with the active clips and sounds.
    /// </summary>
    private void SetSpriteActive()
    {
        if (isReady) { return; }
        if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "BOMB")
        {
			mySpriteAnim.Play(bombActiveClip.name);
			NGUITools.PlaySound(bombGoesActive);
        }
		else if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "BOMB2")
        {
			mySpriteAnim.Play(bombActiveClipB.name);
			NGUITools.PlaySound(bombGoesActive);
        }
        else if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "SHOOTER")
        {
			mySpriteAnim.Play(shooterActiveClip.name);
			NGUITools.PlaySound(shooterGoesActive);
        }
		else if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "SHOOTER2")
        {
			mySpriteAnim.Play(shooterActiveClipB.name);
			NGUITools.PlaySound(shooterGoesActive);
        }
		else if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "MINE2")
        {
			mySpriteAnim.Play(moverActiveClipB.name);
			NGUITools.PlaySound(buzzsawGoesActive);
        }
        else
        {
			mySpriteAnim.Play(moverActiveClip.name);
			NGUITools.PlaySound(buzzsawGoesActive);
        }
    }
    /// <summary>
    /// Spawns a bullet at the enemy, parents it under the gameplay container and aims it at the
    /// Monster. It takes its graphic, speed, colour, width and length from the block before Move is
    /// called. Nothing happens while isReady is set, after game over, or without a Monster, and in
    /// those cases lastShotTime stays unchanged.
    /// </summary>
    private void ShootAtPlayer()
    {
        if (isReady) { return; }
        if (!canShoot)
        {
            return;
        }
        Debug.LogWarning("SHOOTING AT PLAYER!");
        GameObject target = GameObject.Find("Monster");
        if (target == null)
        {
            Debug.LogError("MONSTER object could not be found.");
            return;
        }
        GameObject bullet = (GameObject)Instantiate(bulletPrefab, this.transform.position, Quaternion.Euler(0, 0, 0));
		NGUITools.PlaySound(shooterBulletFireSound);
        
        Debug.LogWarning("Bullet Created!");
        bullet.transform.parent = GameObject.Find("Gameplay Container").transform;
        bullet.GetComponent<BulletBehaviors>().SetTarget(GameObject.Find("Monster"));
        bullet.GetComponent<BulletBehaviors>().SetBulletGraphicForEnemy(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].projectileGraphic);
        bullet.GetComponent<BulletBehaviors>().speed = GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].projectileSpeed;
        // Sets the child's material colour.
        bullet.transform.GetChild(0).renderer.material.SetColor("_Color", GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].projectileColor);
        bullet.layer = 9;
        bullet.tag = "EnemyBullet";
        // Projectile width scales x and length scales y; z stays 1.
        bullet.transform.localScale = new Vector3(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].projectileWidth, GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].projectileLength, 1);
        bullet.GetComponent<BulletBehaviors>().Move();

        Debug.LogWarning("Bullet All set up ready to fly at you! Object = " + bullet);
        // Restarting the timer here is what spaces out the interval shots in Update.
        lastShotTime = Time.time;
    }
    private void Explode()
    {
        if (exploding)
        {
            return;
        }
        exploding = true;
        StartCoroutine(DoExplode());
    }
    /// <summary>
    /// Works as a fuse: it waits timeBetweenShots seconds, then spawns the explosion and returns
    /// this enemy to the pool. If ResetToInactiveState ran during the wait, lastShotTime is recent
    /// and the bomb aborts. For example, waiting 2 s from t=9 with a reset at t=10.5 gives
    /// 11-10.5=0.5, which is at most 2, so there is no blast.
    /// </summary>
    private IEnumerator DoExplode()
    {
        yield return new WaitForSeconds(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].timeBetweenShots);
        if (Time.time - lastShotTime <= GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].timeBetweenShots)
        {
            Debug.LogError("BOMB WAS RESET TO INACTIVE WHILE WAITING TO EXPLODE...");
            yield break;
        }
        float explosionWidth = GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].explosionWidth;
        float explosionHeight = GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].explosionHeight;
        float explosionTime = GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].explosionTime;
		// Only the BOMB skin uses the first explosion prefab; every other skin gets the B version.
		GameObject explosionObjectForInstantiation = GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "BOMB" ? explosionSpriteAnimation : explosionSpriteAnimationB;
        // The explosion is placed 2 units toward negative z from the enemy.
        GameObject explosionAnimation = (GameObject)GameObject.Instantiate(explosionObjectForInstantiation, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 2f), Quaternion.identity);
        explosionAnimation.transform.parent = GameObject.Find("Gameplay Container").transform;

        // Turning on customSize and turning off trimming lets the block's explosionWidth and
        // explosionHeight set the size directly.
        exSprite explosionSprite = explosionAnimation.GetComponent<exSprite>();
        explosionSprite.customSize = true;
        explosionSprite.trimTexture = false;
        explosionSprite.width = explosionWidth;
        explosionSprite.height = explosionHeight;
        // explosionTime reaches ExplosionAnimationController.SetEnergy, which sets how long the
        // explosion lives.
        explosionAnimation.SendMessage("SetEnergy", explosionTime, SendMessageOptions.DontRequireReceiver);
        GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(this.gameObject);
    }
    /// <summary>
    /// Starts an iTween move to a random waypoint of the block and names itself as oncomplete, so
    /// each arrival starts the next hop. The chain ends when iTween is stopped, as in HandlePause.
    /// It returns without moving if the controller, its camera or the waypoints are missing.
    /// </summary>
    private void FindAndMoveToNode()
    {
        if (GAMEPLAYEVENTCONTROLLER == null) { return; }
        if (GAMEPLAYEVENTCONTROLLER.gameplayCamera == null) { return; }
        if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].wayPoints == null || GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].wayPoints.Count < 1) { return; }

        int nextTargetNode = UnityEngine.Random.Range(0, GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].wayPoints.Count);

        // With two or more waypoints, a repeat of the last index is replaced by the lowest other
        // index. With 3 waypoints and last 2, a roll of 2 becomes 0; with last 0, it becomes 1.
        if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].wayPoints.Count > 1)
        {
            if (nextTargetNode == lastWayPointIndex)
            {
                for (int count = 0; count < GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].wayPoints.Count; count++)
                {
                    if (count != lastWayPointIndex)
                    {
                        nextTargetNode = count;
                        break;
                    }
                }
            }
        }
        lastWayPointIndex = nextTargetNode;
        //Get the next spawn point.
        Vector3 v = GAMEPLAYEVENTCONTROLLER.gameplayCamera.ScreenPointToRay(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].wayPoints[nextTargetNode]).GetPoint(1.0f);

        Hashtable hash = new Hashtable();
        hash.Add("x", v.x);
        hash.Add("y", v.y);
        hash.Add("z", 0f);

        //Check to see if the target speed went in as a single value or random speeds.
        if (GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].movementSpeed.Contains(","))
        {
            // A list such as 20,30,40 yields one speed chosen at random per hop. Values parse with
            // the invariant culture, so decimals use a point.
            string[] splitSpeedsAround = GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].movementSpeed.Split(',');
            hash.Add("speed", Convert.ToSingle(splitSpeedsAround[UnityEngine.Random.Range(0,splitSpeedsAround.Length)], System.Globalization.CultureInfo.InvariantCulture));
        }
        else
        {
            hash.Add("speed", Convert.ToSingle(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].movementSpeed, System.Globalization.CultureInfo.InvariantCulture));
        }


        hash.Add("easetype", iTween.EaseType.easeInSine);
        hash.Add("oncomplete", "FindAndMoveToNode");
        hash.Add("oncompletetarget", this.gameObject);
        Debug.LogWarning(this.gameObject.name + " is attempting to start moving using iTween.", this.gameObject);
        iTween.MoveTo(this.gameObject, hash);
    }

    /// <summary>
    /// The outcome depends on what touched the enemy. The Lazer kills it, and the force-field blast
    /// kills or resets it depending on the selected monster variety. Anything else is captured if
    /// the enemy is a mine. A sub-collider applies these outcomes to its parent.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        // Colliding objects are told apart by GameObject name, so these names must match exactly.
        if (collider.gameObject.name == "Lazer")
        {
            if (this.killedByPlayer != null)
                ComboBar.enemyKilledByPlayer();
            if (!isSubColliderForBullets)
            {
                GameObject smokeClone = (GameObject)GameObject.Instantiate(redSmokePrefab, this.transform.position, this.transform.rotation);
                smokeClone.AddComponent<AudioSource>();
                smokeClone.GetComponent<AudioSource>().PlayOneShot(enemyGetsDestroyed);
                GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(this.gameObject);
            }
            else
            {
                // The smoke prefab comes from the parent's component, but the sound clip is this
                // component's own.
                GameObject smokeClone = (GameObject)GameObject.Instantiate(transform.parent.gameObject.GetComponent<EnemyBehaviors>().redSmokePrefab, this.transform.position, this.transform.rotation);
                smokeClone.AddComponent<AudioSource>();
                smokeClone.GetComponent<AudioSource>().PlayOneShot(enemyGetsDestroyed);
                GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(gameObject.transform.parent.gameObject);
            }
		}
        else if (collider.gameObject.name == "ForceFieldBlastObject")
        {
            if (PersistentGameplayData.selectedMonsterVariety == null) { return; }
            // Each variety destroys one enemy kind and resets the rest to dormant: DINO destroys
            // MINE and MINE2, TROLL destroys BOMB and BOMB2, and ROBOT destroys SHOOTER and
            // SHOOTER2. Other varieties have no effect. The kind is read from the GameObject's
            // name, not the block's enemySkin.
            if (PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "DINO")
            {
                //Code for Dino Power
                if (!isSubColliderForBullets)
                {
                    if(gameObject.name.ToUpper() == "MINE" || gameObject.name.ToUpper() == "MINE2")
                    {
                        GameObject smokeClone = (GameObject)GameObject.Instantiate(redSmokePrefab, this.transform.position, this.transform.rotation);
                        smokeClone.AddComponent<AudioSource>();
                        smokeClone.GetComponent<AudioSource>().PlayOneShot(enemyGetsDestroyed);
                        GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(this.gameObject);
                    }
                    else
                    {
                        ResetToInactiveState();
                    }
                }
                else
                {
                    if (transform.parent.gameObject.name.ToUpper() == "MINE" || transform.parent.gameObject.name.ToUpper() == "MINE2")
                    {
                        GameObject smokeClone = (GameObject)GameObject.Instantiate(redSmokePrefab, this.transform.position, this.transform.rotation);
                        smokeClone.AddComponent<AudioSource>();
                        smokeClone.GetComponent<AudioSource>().PlayOneShot(enemyGetsDestroyed);
                        GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(gameObject.transform.parent.gameObject);
                    }
                    else
                    {
                        // SendMessage reaches the parent's ResetToInactiveState, the public method
                        // on this same component.
                        transform.parent.gameObject.SendMessage("ResetToInactiveState",SendMessageOptions.DontRequireReceiver);
                    }
                    
                }
            }
            else if (PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "TROLL")
            {
                //Code for Troll Power
                if (!isSubColliderForBullets)
                {
                    if (gameObject.name.ToUpper() == "BOMB" || gameObject.name.ToUpper() == "BOMB2")
                    {
						GameObject smokeClone = (GameObject)GameObject.Instantiate(redSmokePrefab, this.transform.position, this.transform.rotation);
						smokeClone.AddComponent<AudioSource>();
						smokeClone.GetComponent<AudioSource>().PlayOneShot(enemyGetsDestroyed);
						GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(this.gameObject);
                    }
                    else
                    {
                        ResetToInactiveState();
                    }
                }
                else
                {
                    if (transform.parent.gameObject.name.ToUpper() == "BOMB" || transform.parent.gameObject.name.ToUpper() == "BOMB2")
                    {
						GameObject smokeClone = (GameObject)GameObject.Instantiate(redSmokePrefab, this.transform.position, this.transform.rotation);
						smokeClone.AddComponent<AudioSource>();
						smokeClone.GetComponent<AudioSource>().PlayOneShot(enemyGetsDestroyed);
						GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(gameObject.transform.parent.gameObject);
                    }
                    else
                    {
                        transform.parent.gameObject.SendMessage("ResetToInactiveState", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else if (PersistentGameplayData.selectedMonsterVariety.varietyName.ToUpper() == "ROBOT")
            {
                //Code for Robot Power
                if (!isSubColliderForBullets)
                {
                    if (gameObject.name.ToUpper() == "SHOOTER" || gameObject.name.ToUpper() == "SHOOTER2")
                    {
						GameObject smokeClone = (GameObject)GameObject.Instantiate(redSmokePrefab, this.transform.position, this.transform.rotation);
						smokeClone.AddComponent<AudioSource>();
						smokeClone.GetComponent<AudioSource>().PlayOneShot(enemyGetsDestroyed);
						GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(this.gameObject);
                    }
                    else
                    {
                        ResetToInactiveState();
                    }
                }
                else
                {
                    if (transform.parent.gameObject.name.ToUpper() == "SHOOTER" || transform.parent.gameObject.name.ToUpper()== "SHOOTER2")
                    {
						GameObject smokeClone = (GameObject)GameObject.Instantiate(redSmokePrefab, this.transform.position, this.transform.rotation);
						smokeClone.AddComponent<AudioSource>();
						smokeClone.GetComponent<AudioSource>().PlayOneShot(enemyGetsDestroyed);
						GAMEPLAYEVENTCONTROLLER.ReturnEnemyToMinePool(gameObject.transform.parent.gameObject);
                    }
                    else
                    {
                        transform.parent.gameObject.SendMessage("ResetToInactiveState", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        else
        {
			if(!isSubColliderForBullets)
			{
				// Only mines capture: the touching object gets objectCaptured, the collect sound
				// plays, and the scene's RippleBlast grows from the enemy's position.
				if(GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "MINE" || GAMEPLAYEVENTCONTROLLER.blockList[myLevelBlockIndex].enemySkin.ToUpper() == "MINE2")
				{
					collider.gameObject.SendMessageUpwards("objectCaptured", SendMessageOptions.DontRequireReceiver);
					NGUITools.PlaySound(buzzSawCollectsLyric);
					RippleBlast ripple = GameObject.FindObjectOfType(typeof(RippleBlast)) as RippleBlast;
					ripple.Grow(this.transform.position);
				}
			}
        }
    }

}

/*
 * Moves one pooled falling word straight down once the song has started, growing it from zero to
 * full size as it nears the sync point. Catching it reports WordSynced and pools it unless it has
 * a trail; reaching the floor uncaught spawns a ground effect, reports WordMissed and pools it.
 * ObjSetup must run before InitObject, which reads the handler and renderer it caches.
 */
using UnityEngine;

public class TextBubble_TextController : MonoBehaviour {
	public static syncEvents WordSynced;
	public static syncEvente WordMissed;
	public bool debugSyncTiming	= false;
	public bool hasTrail		= false;
	public GameObject standardEventHitGround;
	public GameObject goldEventHitGround;
	public float SyncDistance = 25.0f;
	float killAtYPosition;
	
	float timelapsed;
	float timesnapshot;
	
	Vector2 startScale				= Vector2.zero;	
	/// <summary>
	/// Overwritten by ObjSetup from the renderer's scale.
	/// </summary>
	Vector2 targetScale				= Vector2.one;
	
	float currScalePercent			= 0.0f;

	public bool hasBeenSynced;
	GameObject groundObject;
	public Transform syncFX;


	EasyMotion2D.BitmapFontTextRenderer myFontRenderer;
	EasyMotion2D.SpriteRenderer mySpriteRenderer;

	public int PointValue;
	MusicEventHandler eventHandler;
	float dropSpeed;
	public bool isGold;
	
	GameObject spawner;
	GameObject syncer;
	float totalDistance;
	
	bool gameIsPaused = false;
	
	bool beingDestroyed = false;
	
	public delegate void syncEvente(int scoreAmt, bool isEventHittingFloor);
	public delegate void syncEvents(int scoreAmt);

	void OnEnable(){
		MusicEventHandler.gameWasPaused 	+= gameWasPaused;
		MusicEventHandler.gameWasUnPaused 	+= gameWasUnpaused;
	}
	
	void OnDisable(){
		MusicEventHandler.gameWasPaused 	-= gameWasPaused;
		MusicEventHandler.gameWasUnPaused 	-= gameWasUnpaused;
	}
	
	
	/// <summary>
	/// Reads targetScale from the current renderer scale, so it must run before InitObject zeroes
	/// that scale; with useLargeEvents a scale of (2, 2) becomes (2.5, 2.5). The floor check sits
	/// 20 units under the monster start node.
	/// </summary>
	public void ObjSetup(){
		eventHandler 		= GameObject.Find("EventHandler").GetComponent<MusicEventHandler>();
		groundObject 		= eventHandler.monsterStartNode;
		killAtYPosition 	= groundObject.transform.position.y-20.0f;
		myFontRenderer 		= GetComponent<EasyMotion2D.BitmapFontTextRenderer>();
		
		spawner = GameObject.Find("Spawner");
		syncer = GameObject.Find("DesiredSyncPosition");
		totalDistance = spawner.transform.position.y - syncer.transform.position.y;
		
		if(!myFontRenderer){
			Debug.LogError("Font Renderer Could Not Be found!");
			// Debug.Break pauses the editor so a missing renderer shows up at once.
			Debug.Break();
		}
			
		if(PersistentGameplayData.useLargeEvents){
			targetScale = myFontRenderer.localScale + (myFontRenderer.localScale*.25f);
		} else {
			targetScale = myFontRenderer.localScale;
		}
	}
	
	public void InitObject(){
		dropSpeed 			= eventHandler.dropSpeed;
		currScalePercent 	= 0f;
		hasBeenSynced 		= false;
		isGold				= false;
		timesnapshot 		= Time.time;
		
		myFontRenderer.localScale 		= startScale;
	}
	
	
	// We need to pause movement if the game is paused
	private void gameWasPaused(){ // Pause delegate
		gameIsPaused = true;
	}
	private void gameWasUnpaused(){ //Unpause delegate
		gameIsPaused = false;
	}
	
	
	/// <summary>
	/// Falls at dropSpeed * 10 units per second with z fixed at 10. Scale follows the share of the
	/// spawner-to-sync distance still left: at the spawner that share is 1 and gives startScale,
	/// halfway it gives half of targetScale, and at or below the sync point Vector2.Lerp clamps to
	/// the full targetScale.
	/// </summary>
	void Update(){
		if(beingDestroyed){ return; }
		if(gameIsPaused){ return; }
		
		if(eventHandler.beginSongAtTime < Time.time){
			float currYPosition		= transform.position.y;
			float newYPosition 		= currYPosition - (dropSpeed*10)*Time.deltaTime;
			
			transform.position 		= new Vector3(transform.position.x, newYPosition, 10.0f);

			float currDistance 		= currYPosition - syncer.transform.position.y;
			currScalePercent 		= currDistance/totalDistance;

			myFontRenderer.localScale = Vector2.Lerp(targetScale, startScale, currScalePercent);
			if(!hasBeenSynced){
				if(transform.position.y <= killAtYPosition){
					if(isGold){
						GameObject hitGround		= eventHandler.getAvailableGoldEventHitGroundObj();
						hitGround.active 			= true;
						hitGround.transform.position 				= gameObject.transform.position;
					} else {
						GameObject hitGround		= eventHandler.getAvailableEventHitGroundObj();
						hitGround.active 			= true;
						hitGround.transform.position 				= gameObject.transform.position;
					}
					if(WordMissed != null){ 
						PersistentGameplayData.lastEventHitGroundPosition 	= transform.position;
						WordMissed(PointValue, true);
					}
					eventHandler.returnObjectToEventPool(gameObject);
				}
			} else {
				// Caught words with a trail stay alive and keep falling; this fallback pools them.
				if(transform.position.y <= killAtYPosition-200){ //Just some arbitrary number JIC they somehow fall into the abyss
					eventHandler.returnObjectToEventPool(gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// The hasBeenSynced guard stops a second catch from scoring twice. Gold catches use the
	/// palette's gold particles, and a trail word is left alive for its trail to score.
	/// </summary>
	public void objectWasCollected(){
		if(!hasBeenSynced){
			hasBeenSynced = true;
			if(debugSyncTiming){ timelapsed = Time.time - timesnapshot; }
			
			if(isGold){
				Instantiate(PalleteManager.getCurrentEventPlayerCollectGoldEventParticleSystem(), transform.position, transform.rotation);
			} else {
				Game inGame = FindObjectOfType(typeof(Game)) as Game;
				Instantiate(inGame.collectedEventPrefab, transform.position, transform.rotation);
			}
				
			if(WordSynced != null){ WordSynced(PointValue); }
			PersistentGameplayData.lastGameEventsHit++;
				
			if(!hasTrail){ 
				eventHandler.returnObjectToEventPool(gameObject); 
			}
		}
	}
	
	void OnDestroy(){
		beingDestroyed 								= true;
	}
}

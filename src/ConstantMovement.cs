using UnityEngine;

/// <summary>
/// Moves a word down one unit per physics step while scaling it in, and reports a catch or a miss
/// through static delegates.
/// </summary>
public class ConstantMovement : MonoBehaviour
{
	public delegate void syncEvents(int scoreAmt);

	public static syncEvents WordSynced;
	public static syncEvents WordMissed;

	public bool debugSyncTiming; // for debug of collect
	public bool isIconEvent; // for elements that spin & grow

	private float killAtYPosition;
	private float timelapsed; 	// for debug
	private float timesnapshot;	// for debug 
	private float currScalePercent; // scale icon

	private bool hasBeenSynced;
	public int PointValue;

	public float SyncDistance = 25f;
	
	private GameObject groundObject;
	public Transform particlePrefab; // Drag a Particle System here.
	
	// setup dynamic scaling controls
	private Vector2 startScale = new Vector2(0.2f, 0f);
	private Vector2 targetScale = new Vector2(1.2f, 0f);

	private EasyMotion2D.BitmapFontTextRenderer myFontRenderer;
	private EasyMotion2D.SpriteRenderer mySpriteRenderer;

	void Start()
	{
		timesnapshot = Time.time; // misc
		groundObject = GameObject.Find ("Monster");

		// Words are removed 60 units below the "Monster" object, so that object must exist when
		// Start runs.
		killAtYPosition =  groundObject.transform.position.y - 60f; // hmmmm yeah....
		
		myFontRenderer = GetComponent<EasyMotion2D.BitmapFontTextRenderer>();
		// IMPORANT TO KEEP THESE NEXT TWO LINES IN THIS PRIORITY!
		targetScale = myFontRenderer.localScale;
		myFontRenderer.localScale = startScale;

		mySpriteRenderer = transform.GetChild(0).gameObject.GetComponent<EasyMotion2D.SpriteRenderer>();
	}

	// When prefab is already created and we need to make icon anim after the fact
	public void initAsIcon() {
		if(mySpriteRenderer == null) {
			mySpriteRenderer = transform.GetChild(0).gameObject.GetComponent<EasyMotion2D.SpriteRenderer>();
		}
		// IMPORTANT TO KEEP THESE NEXT TWO LINES IN THIS PRIORITY!
		mySpriteRenderer.localScale = startScale;
	}

	void FixedUpdate()
	{
		
		float newYVal = transform.position.y - 1;
		
		// scale objects dynamically across song time.
		if(isIconEvent) {
			// Icons grow at 0.0045 per step and text at 0.004; Lerp clamps, so full size is
			// reached after about 222 or 250 steps.
			currScalePercent += 0.0045f;
			mySpriteRenderer.localScale = Vector2.Lerp(startScale, targetScale, currScalePercent);
			myFontRenderer.localScale = Vector2.Lerp(startScale, targetScale, currScalePercent);
		} else {
			currScalePercent += 0.004f;
			myFontRenderer.localScale = Vector2.Lerp(startScale, targetScale, currScalePercent);
		}
		
		transform.position = new Vector3(transform.position.x, newYVal, 0);
		
		// hasBeenSynced, set by a catch or a miss, keeps the steps before the destroy takes effect
		// from counting the word again.
		if(!hasBeenSynced && transform.position.y <= killAtYPosition)
		{
			hasBeenSynced = true;
			// WordMissed is invoked without a null check, so a miss with no subscriber throws,
			// after the object is already queued for destroy.
			Destroy (gameObject);
			WordMissed(PointValue);
		}
	}
	
	void Missed() 
	{
	}
	
	
	public void objectWasCollected() 
	{
		
		// hasBeenSynced keeps a second collect before the destroy takes effect from scoring twice.
		if(!hasBeenSynced) 
		{
			
			hasBeenSynced = true;
			
			// Only visible in debug state.
			if(debugSyncTiming) {
				timelapsed = Time.time - timesnapshot;
				Debug.Log ("Time Alive: " + timelapsed);
			}
			
			Instantiate(particlePrefab, transform.position, transform.rotation);
			
			if(WordSynced != null)
			{
				WordSynced (PointValue);
			}
			
			// were not using pooling here
			Destroy(gameObject);
		}
	}
}

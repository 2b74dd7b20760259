using UnityEngine;


/// <summary>
/// While this object is enabled, hides the same-named child under "State_1". On disable, it
/// restores position and animation and shows that child again if music is playing.
/// </summary>
[AddComponentMenu("Multiplier Tools/State Machines/ObjectSpecificStateHandler")]
public class ObjectSpecificStateHandler : MonoBehaviour
{
	public bool hasMovementAnimation = false;
	
	private GameObject myInitialStateObject;
	private GameObject firstStateLayer;
	
	private Vector3 startPosition;
	
	private bool isDestroying = false;
	
	void OnEnable()
	{
		if(hasMovementAnimation)
		{
			startPosition = transform.position;
		}
		
		firstStateLayer = GameObject.Find("State_1");

		if(firstStateLayer != null)
		{
			try
			{
				// FindChild returns null when no child matches, and .gameObject then throws. The
				// empty catch leaves myInitialStateObject unset in that case.
				myInitialStateObject = firstStateLayer.transform.FindChild(gameObject.name).gameObject;
				
				if(myInitialStateObject != null)
					myInitialStateObject.SetActiveRecursively(false);
				
			}
			catch
			{
			
			}
			
		}
		
		
	}
	
	void OnDisable()
	{
		// OnDisable runs before OnDestroy, so during destruction this still goes ahead, and the
		// music player may already be gone.
		if(!isDestroying)
		{
			if(hasMovementAnimation)
			{
				transform.position = startPosition;
	            gameObject.animation.Stop();
	            gameObject.animation.Rewind();
	        }
	        GameObject audioSource = GameObject.Find("MusicPlayer");
			
			// The state object is not re-shown when the music has stopped or is gone.
			if(audioSource == null || !audioSource.audio.isPlaying)
				return;
			
			if(myInitialStateObject != null)
            	myInitialStateObject.SetActiveRecursively(true);
        }
    }
	
	void OnDestroy()
	{
		isDestroying = true;
	}
	
}

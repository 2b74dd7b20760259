using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every 1 to 2 seconds, plays the animation of one random list entry if it isn't already playing.
/// </summary>
public class MultiplierStateRandomActivator : MonoBehaviour 
{
	public List<GameObject> animationObjectList = new List<GameObject>();
	private float nextObjectTime = 0.0f;
	
	void OnEnable()
	{
		// A nonzero time arms Update, and OnDisable sets it to 0 to stop it; at a game time of 0
		// float.Epsilon still arms it.
		nextObjectTime = Time.time + float.Epsilon;
		
		foreach (GameObject currObject in animationObjectList) 
		{
			currObject.animation.Stop();
		}
	}
	
	void OnDisable()
	{
		nextObjectTime = 0.0f;
		
		foreach (GameObject currObject in animationObjectList) 
		{
			if(currObject != null) currObject.animation.Stop();
		}
	}
	
	void Update ()
	{
		if(nextObjectTime > 0.0f && nextObjectTime < Time.time)
		{
			nextObjectTime = Time.time + Random.Range(1.0f, 2.0f);
			// Integer Random.Range excludes the upper bound, so any index in the list can be
			// picked. An empty list throws here.
			int newIndex = Random.Range(0, animationObjectList.Count);
			
			GameObject currObject = animationObjectList[newIndex];
			
			if(!currObject.animation.isPlaying)
			{
				currObject.animation.Play();
			}
		}
	}
}

/*
 * Logs the seconds between the last enable and destruction; enabling the object again restarts the
 * interval.
 */
using UnityEngine;

public class TimeReporter : MonoBehaviour {
	public float totalTimeTaken;
	public float timeClockSnapshot;
	
	void OnEnable(){
		timeClockSnapshot = Time.time;
	}
	void OnDestroy(){
		totalTimeTaken = Time.time-timeClockSnapshot;
		Debug.Log("Took "+totalTimeTaken+" seconds to reach the Sync Bar.");
	}
}

/*
 * Scales its transform uniformly by the RMS values that MusicAnalyzer broadcasts, multiplied by
 * scaleMultiplier, and ignores broadcasts for clips other than myClipToWatch. Pitch is stored the
 * same way but does not affect the scale.
 */
using UnityEngine;

public class MusicReactor : MonoBehaviour
{
	
	public AudioClip myClipToWatch;
	public float currentPitchValue;
	public float currentRMSValue;
	public float[] eventTriggerPoints = new float[1];
	public float scaleMultiplier = 4.0f;
	
	void Start () 
	{

	}
	
	void OnEnable()
	{
		// Subscribing on enable and unsubscribing on disable keeps a disabled object from
		// reacting; removal matches by target and method, so passing a new delegate instance to -=
		// still removes the one added.
		MusicAnalyzer.ProcessRMS += new MusicAnalyzer.musicEvent(ProcessRMS);
		MusicAnalyzer.ProcessPitch += new MusicAnalyzer.musicEvent(ProcessPitch);
	}
	

	void OnDisable()
	{		
		MusicAnalyzer.ProcessRMS -= new MusicAnalyzer.musicEvent(ProcessRMS);
		MusicAnalyzer.ProcessPitch -= new MusicAnalyzer.musicEvent(ProcessPitch);
	}

	void Update ()
	{
		transform.localScale = new Vector3(currentRMSValue,currentRMSValue,currentRMSValue);
	}

	void ProcessRMS(float rmsData, AudioClip clip)
	{
		if(clip != myClipToWatch)
			return;

		// Values below 0.001 are floored so the scale never reaches zero: with a multiplier of 4,
		// an RMS of 0 gives 0.004 and an RMS of 0.25 gives 1.0.
		if (rmsData >= 0.001f)
			currentRMSValue = rmsData*scaleMultiplier;
		else
			currentRMSValue = 0.001f*scaleMultiplier;
	}


	void ProcessPitch(float pitchData, AudioClip clip)
	{
		if(clip != myClipToWatch)
			return;

		if (pitchData >= 0.001f)
			currentPitchValue = pitchData*scaleMultiplier;
		else
			currentPitchValue = 0.001f*scaleMultiplier;
	}
}

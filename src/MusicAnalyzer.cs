using System;
using UnityEngine;

/// <summary>
/// Reads its own AudioSource every call, so the component must sit beside one.
/// </summary>
[RequireComponent (typeof(AudioSource))]
public class MusicAnalyzer : MonoBehaviour {
	
	// Delegate for implementing your own callback functions locally
	public delegate void musicEvent(float data, AudioClip clip);
	public static musicEvent ProcessRMS;
	public static musicEvent ProcessPitch;
	
	public float rmsValue;
	public float dbValue;
	public float pitchValue;
	public int qSamples = 1024;  // array size
	public float refValue = 0.1f; // RMS value for 0 dB
	public float threshold = 0.02f;  // minimum amplitude to extract pitch
	
	private float[] samples = new float[1]; // audio samples
	private float[] spectrum = new float[1]; // audio spectrum
	private bool songPlayingStarted = false;

	public string displayText;
	public bool showAudioData = false;

	void Start () {
		samples = new float[qSamples];
		spectrum = new float[qSamples];
	}

	
	public void AnalyzeSound(){
		audio.GetOutputData(samples, 0); // fill array with samples
		float sum = 0;
		for (int i=0; i < qSamples; i++){
			sum += samples[i]*samples[i]; // sum squared samples
		}
		// Example: if every one of the 1024 samples is 0.1, the sum is 10.24 and the RMS is 0.1,
		// which equals refValue and gives 0 dB.
		rmsValue = Mathf.Sqrt(sum/qSamples); // rms = square root of average
		dbValue = 20*Mathf.Log10(rmsValue/refValue); // calculate dB
		// Silence gives an RMS of 0 and Log10 returns negative infinity, so the clamp keeps the dB
		// value finite.
		if (dbValue < -160) dbValue = -160; // clamp it to -160dB min
		
		// get sound spectrum
		audio.GetSpectrumData(spectrum,0,FFTWindow.BlackmanHarris);

		float maxV = 0;
		var maxN = 0;
		for (int i=0; i < qSamples; i++){ // find max 
			// Bins at or below threshold are never chosen, so a quiet spectrum leaves maxN at 0
			// and the pitch at 0 Hz.
			if ((spectrum[i] > maxV) && (spectrum[i] > threshold)){
				maxV = spectrum[i];
				maxN = i; // maxN is the index of max
			}
		}
		float freqN = maxN; // pass the index to a float variable
		// Interpolation needs a neighbour on each side, so the first and last bins keep their
		// integer index.
		if (maxN > 0 && maxN < qSamples-1){ // interpolate index using neighbours
			var dL = spectrum[maxN-1] / spectrum[maxN];
			var dR = spectrum[maxN+1] / spectrum[maxN];
			freqN += 0.5f*(dR*dR - dL*dL);
		}
		// Maps the bin index onto 0 to 24000 Hz, so with 1024 bins, bin 100 reads as about 2344
		// Hz.
		pitchValue = freqN*(24000)/qSamples; // convert index to frequency
	}

	public void playTrack(float startPos)
	{
		audio.Play();
		// The seek is set after Play, so playback starts from startPos.
		audio.time = startPos;
		songPlayingStarted = true;
	}
	

	void Update () {
		if (ProcessRMS != null) ProcessRMS(rmsValue, audio.clip);
		if (ProcessPitch != null) ProcessPitch(pitchValue, audio.clip);
		displayText = "RMS: " + rmsValue.ToString("F2") +
			" (" + dbValue.ToString ("F1") + " dB)\n" +
			"Pitch: " + pitchValue.ToString("F0") + " Hz";
		// Once started, this runs every frame after the track stops and looks up ComboBar each
		// time.
		if(!audio.isPlaying && songPlayingStarted)
		{
			PersistentGameplayData.lastGameScore = GameObject.Find ("ComboBar")
				.GetComponent<ComboBar>().currentScore;
		}
	}
}

/*
 * Shows a song-result message on a label and plays a repeating pulse animation only the first time
 * a given result is reached for the current song and difficulty. The did* methods set the text and
 * decide playPulseAnimation from a "true" flag in player prefs, keyed by result, song ID,
 * difficulty and myPrefsNameExt. Update then starts the clip whenever it should play and is idle,
 * or rewinds and stops it otherwise. Objects flagged isHighScoreText ignore those methods and
 * Update, and react only to the high-score calls.
 */
using UnityEngine;

public class PlayMyAnimationOnEventCall : MonoBehaviour {
	public bool isHighScoreText = false;
	/// <summary>
	/// When true, the did* methods leave the label text alone and only decide whether to pulse.
	/// </summary>
	public bool animateOnlyWithoutEditingText = false;
	public UILabel myLabel;
	public AnimationClip myAnimation;
	public bool playPulseAnimation = false;
	/// <summary>
	/// Different values give separate first-time flags for the same song and difficulty.
	/// </summary>
	public string myPrefsNameExt = string.Empty;
	

	
	
	// Update is called once per frame
	void Update(){
		// High-score labels never run the pulse logic; their animation state is left as it is.
		if(isHighScoreText){//don't update if this isHighScore
			return;
		}
		
		if(playPulseAnimation){//if we should be playing
			// Restarting whenever the animation is idle keeps the pulse repeating even if the clip
			// itself does not loop.
			if(!gameObject.animation.isPlaying){//But it's not, play it.
				gameObject.animation.clip = myAnimation;
		        gameObject.animation.Play(myAnimation.name); 
			}
		}else{ //we should not be playing the animation
			if(gameObject.animation.isPlaying){
				gameObject.animation.Rewind();
				gameObject.animation.Stop();
			}
		}
	}
	
	/// <summary>
	/// A failed song never pulses and never touches the prefs flags.
	/// </summary>
	public void didFailSong(){
		Debug.Log("didFailSong: "+gameObject.name);
		if(isHighScoreText){//don't update if this isHighScore
			return;
		}
		if(!animateOnlyWithoutEditingText){
			Debug.Log("didFailSong: Changing text on "+gameObject.name);
			if(myLabel!=null){
				myLabel.text = "Keep Trying!";
			}
		}
		playPulseAnimation = false;
	}
	
	public void didCompleteSong(){
		Debug.Log("didCompleteSong: "+gameObject.name);
		if(isHighScoreText){//don't update if this isHighScore
			return;
		}
		DifficultyManager.GameDifficulty currentDifficulty = DifficultyManager.currentDifficulty;
		if(!animateOnlyWithoutEditingText){
			// A missing label only skips the text; the prefs flag and the pulse decision still
			// run.
			if(myLabel!=null){
				myLabel.text = "You Completed "+currentDifficulty.ToString()+"!";
			}
		}
		
		// Despite its name, isFirstTime is true when this result was already shown. Song 12 on
		// Easy with ext "A" reads the key "PassedSong-12-Easy-A"; a stored value other than true
		// or false makes bool.Parse throw.
		bool isFirstTime = bool.Parse(PlayerPrefs.GetString("PassedSong-"+
		                                                    PersistentGameplayData.currentSongData.songID+
		                                                    "-"+currentDifficulty.ToString()+"-"+
		                                                    myPrefsNameExt,"false"));
		
		// The flag is written before the pulse starts, so a second call for the same result turns
		// the pulse off again.
		if(!isFirstTime){ //play if it is the first time
			Debug.Log("First Time Showing PassedSong-"+
			                                                    PersistentGameplayData.currentSongData.songID+
			                                                    "-"+currentDifficulty.ToString()+"-"+
			                                                    myPrefsNameExt);
			PlayerPrefs.SetString("PassedSong-"+
			                      PersistentGameplayData.currentSongData.songID+
			                      "-"+currentDifficulty.ToString()+
			                      "-"+myPrefsNameExt,"true");
			// Only the flag is set here; the next Update starts the animation.
			playPulseAnimation = true;
		}else{ //don't play animation
			playPulseAnimation = false;
		}
	}
	
	public void didPassSong(){
		if(isHighScoreText){//don't update if this isHighScore
			return;
		}
		DifficultyManager.GameDifficulty currentDifficulty = DifficultyManager.currentDifficulty;
		if(!animateOnlyWithoutEditingText){
			if(myLabel!=null){
				myLabel.text = "You Passed on "+currentDifficulty.ToString()+"!";
			}
		}

		// Uses the same PassedSong key as didCompleteSong, so whichever of the two runs first for
		// a song and difficulty claims the first-time pulse.
		bool isFirstTime = bool.Parse(PlayerPrefs.GetString("PassedSong-"+
		                                                    PersistentGameplayData.currentSongData.songID+"-"+
		                                                    currentDifficulty.ToString()+
		                                                    "-"+myPrefsNameExt,"false"));
		
		if(!isFirstTime){ //if it doesn't contain, then this is the first time
			Debug.Log("First Time Showing PassedSong-"+
			                                                    PersistentGameplayData.currentSongData.songID+
			                                                    "-"+currentDifficulty.ToString()+
			                                                    "-"+myPrefsNameExt);
			PlayerPrefs.SetString("PassedSong-"+
			                      PersistentGameplayData.currentSongData.songID+
			                      "-"+currentDifficulty.ToString()+
			                      "-"+myPrefsNameExt,"true");
			playPulseAnimation = true;
		}else{
			Debug.Log("NOT THE FIRST TIME Showing PassedSong-"+
			                                                    PersistentGameplayData.currentSongData.songID+
			                                                    "-"+currentDifficulty.ToString()+
			                                                    "-"+myPrefsNameExt);
			playPulseAnimation = false;
		}
	}
	
	public void didOneHundredSong(){
		if(isHighScoreText){//don't update if this isHighScore
			return;
		}
		DifficultyManager.GameDifficulty currentDifficulty = DifficultyManager.currentDifficulty;
		if(!animateOnlyWithoutEditingText){
			if(myLabel!=null){
				myLabel.text = "You got 100% on "+currentDifficulty.ToString()+"!";
			}
		}
		// Uses its own OneHundredSong key, independent of the pass flag, so a first 100% pulses
		// even after an earlier pass.
		bool isFirstTime = bool.Parse(PlayerPrefs.GetString("OneHundredSong-"+
		                                                    PersistentGameplayData.currentSongData.songID+"-"+
		                                                    currentDifficulty.ToString()+
		                                                    "-"+myPrefsNameExt,"false"));
		
		if(!isFirstTime){ //if it doesn't contain, then this is the first time
			Debug.Log("First Time Showing OneHundredSong-"+
                      PersistentGameplayData.currentSongData.songID+
                      "-"+currentDifficulty.ToString()+
                      "-"+myPrefsNameExt);
			PlayerPrefs.SetString("OneHundredSong-"+
			                      PersistentGameplayData.currentSongData.songID+
			                      "-"+currentDifficulty.ToString()+
			                      "-"+myPrefsNameExt,"true");
			playPulseAnimation = true;
		}else{
			Debug.Log("NOT THE FIRST TIME Showing OneHundredSong-"+
			                                                    PersistentGameplayData.currentSongData.songID+
			                                                    "-"+currentDifficulty.ToString()+
			                                                    "-"+myPrefsNameExt);
			playPulseAnimation = false;
		}
	}
	
	public void didPerfectSong(){
		if(isHighScoreText){//don't update if this isHighScore
			return;
		}
		DifficultyManager.GameDifficulty currentDifficulty = DifficultyManager.currentDifficulty;
		if(!animateOnlyWithoutEditingText){
			// Medium gives "!!", Hard gives "!!!", and any other difficulty a single "!".
			string extraEmphasis = "!";
			if(currentDifficulty.ToString()=="Medium"){
				extraEmphasis+="!";
			}else if(currentDifficulty.ToString()=="Hard"){
				extraEmphasis+="!!";
			}
			
			
			if(myLabel!=null){
				myLabel.text = "You were Perfect on "+
					currentDifficulty.ToString()+extraEmphasis;
			}
		}
		// PerfectSong flags are kept separate from the pass and 100% flags.
		bool isFirstTime = bool.Parse(PlayerPrefs.GetString("PerfectSong-"+
		                                                    PersistentGameplayData.currentSongData.songID+"-"+
		                                                    currentDifficulty.ToString()+
		                                                    "-"+myPrefsNameExt,"false"));
		
		if(!isFirstTime){ //if it's first time
			Debug.Log("First Time Showing PerfectSong-"+
			          PersistentGameplayData.currentSongData.songID+
			          "-"+currentDifficulty.ToString()+
			          "-"+myPrefsNameExt);
			PlayerPrefs.SetString("PerfectSong-"+
			                      PersistentGameplayData.currentSongData.songID+
			                      "-"+currentDifficulty.ToString()+
			                      "-"+myPrefsNameExt,"true");
			playPulseAnimation = true;
		}else{ //not first time
			Debug.Log("NOT THE FIRST TIME SHOWING PerfectSong-"+
			                                                    PersistentGameplayData.currentSongData.songID+
			                                                    "-"+currentDifficulty.ToString()+
			                                                    "-"+myPrefsNameExt);
			playPulseAnimation = false;	
		}
	}
	
	/// <summary>
	/// Unlike the did* methods, this needs myLabel assigned on high-score objects.
	/// </summary>
	public void didBeatHighScore(){
		if(isHighScoreText){
			myLabel.text = "New Best Score!";
		}
	}
	
	public void didNOTBeatHighScore(){
		if(isHighScoreText){
			// An empty string clears any earlier "New Best Score!".
			myLabel.text = string.Empty;
		}	
	}

}

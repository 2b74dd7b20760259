/*
 * Shows one saved stat for a song (best streak, best score or play count) at the current
 * difficulty. It reads an int from PlayerPrefs under a key built from the song name, the stat and
 * the difficulty. It draws once in Start and again whenever DifficultyManager raises
 * DifficultyChanged while this object is enabled.
 */
using UnityEngine;

public class SetTextByDifficulty : MonoBehaviour {
	
	private EasyMotion2D.BitmapFontTextRenderer myFontController;
	
	public enum MyPurpose { BestStreak, BestScore, PlayCount };
	public MyPurpose myPurpose = MyPurpose.BestScore;
	
	public string mySongName = string.Empty; // which song I'm setting the BestScore for
	
	private void OnEnable(){
		DifficultyManager.DifficultyChanged += UpdateDisplay;
	}
	
	private void OnDisable(){
		DifficultyManager.DifficultyChanged -= UpdateDisplay;
	}
	
	// Use this for initialization
	void Start () {
		myFontController = this.GetComponent<EasyMotion2D.BitmapFontTextRenderer>();
		// Passes the difficulty as an int so this call and the event share one method.
		UpdateDisplay((int)DifficultyManager.currentDifficulty);
	}
	
	private void UpdateDisplay(int difficulty){
		Debug.Log("Updating Value of "+ gameObject.name);
		// 0 is easy, 1 medium and 2 hard; any other value leaves the text unchanged.
		if (difficulty == 0){
			// easy
			if (myPurpose == MyPurpose.BestStreak){
				// For song "SongA", this builds "SongA-HighStreak-Easy"; a missing key shows "0".
				string key = mySongName + "-HighStreak-Easy";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();
			}
			if (myPurpose == MyPurpose.BestScore){
				string key = mySongName + "-HighScore-Easy";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();				
			}
			if (myPurpose == MyPurpose.PlayCount){
				string key = mySongName + "-PlayCount-Easy";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();
			}
		}
		// Same keys as above with the "-Medium" suffix.
		if (difficulty == 1){
			// medium
			if (myPurpose == MyPurpose.BestStreak){
				string key = mySongName + "-HighStreak-Medium";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();
			}
			if (myPurpose == MyPurpose.BestScore){
				string key = mySongName + "-HighScore-Medium";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();				
			}
			if (myPurpose == MyPurpose.PlayCount){
				string key = mySongName + "-PlayCount-Medium";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();
			}
		}
		// Same keys with the "-Hard" suffix.
		if (difficulty == 2){
			// hard
			if (myPurpose == MyPurpose.BestStreak){
				string key = mySongName + "-HighStreak-Hard";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();
			}
			if (myPurpose == MyPurpose.BestScore){
				string key = mySongName + "-HighScore-Hard";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();				
			}
			if (myPurpose == MyPurpose.PlayCount){
				string key = mySongName + "-PlayCount-Hard";
				myFontController.text = PlayerPrefs.GetInt(key, 0).ToString();
			}
		}
	}
}

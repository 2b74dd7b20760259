/*
 * Holds the game's difficulty in static state. Each Select method sets currentDifficulty, saves
 * its identifier in PlayerPrefs under "Difficulty" and raises DifficultyChanged with 0, 1 or 2.
 * SetInitialDifficulty restores the saved choice through the same methods, so it also raises the
 * event.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DifficultyManager {
	
	public enum GameDifficulty {
		Easy,
		Medium,
		Hard
	}
	
	// Declare event (expects args for Difficulty Type) 
	// usage: DifficultyManager.DifficultyChanged += <func that will handle stuff>
	public delegate void difficultyChangeEvent(int difficultyLevel);
	/// <summary>
	/// The integer follows the enum order: 0 is Easy, 1 is Medium and 2 is Hard.
	/// </summary>
	public static event difficultyChangeEvent DifficultyChanged;
	
	public static GameDifficulty currentDifficulty;
	
	public static string difficultyKeyName = "Difficulty";
	public static string easyModeIdentifier = "Easy";
	public static string mediumModeIdentifier = "Medium";
	public static string hardModeIdentifier = "Hard";
	
	public static string lastSelectedMode = string.Empty;
	
	/// <summary>
	/// lastSelectedMode keeps the raw saved text. A value matching no case selects nothing and
	/// raises no event, which leaves currentDifficulty at whatever it held before.
	/// </summary>
	public static void SetInitialDifficulty() {
		lastSelectedMode = PlayerPrefs.GetString(difficultyKeyName, easyModeIdentifier);
			
		switch(lastSelectedMode)
		{
			case "Easy":
				SelectEasyMode();
				break;
			case "Medium":
				SelectMediumMode();
				break;
			case "Hard":
				SelectHardMode();
				break;
		}
	}
	
	private static Dictionary<string, int> cp;
	
	public static void SelectEasyMode() {
		currentDifficulty = GameDifficulty.Easy;
		PlayerPrefs.SetString(difficultyKeyName, easyModeIdentifier);
		
		// With no subscribers, only the field and the pref change.
		if(DifficultyChanged != null) {
			DifficultyChanged(0);
		}
	}
	
	public static void SelectMediumMode() {
		currentDifficulty = GameDifficulty.Medium;
		PlayerPrefs.SetString(difficultyKeyName, mediumModeIdentifier);
		
		if(DifficultyChanged != null) {
			DifficultyChanged(1);
		}
	}
	
	public static void SelectHardMode() {
		currentDifficulty = GameDifficulty.Hard;
		PlayerPrefs.SetString(difficultyKeyName, hardModeIdentifier);
		
		if(DifficultyChanged != null) {
			DifficultyChanged(2);
		}
	}
	
	private static void OnApplicationQuit() {
		switch(currentDifficulty)
		{
			case GameDifficulty.Easy:
				SelectEasyMode();
				break;
			case GameDifficulty.Medium:
				SelectMediumMode();
				break;
			case GameDifficulty.Hard:
				SelectHardMode();
				break;
		}
	}
}

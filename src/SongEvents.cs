/*
 * Serializable record of one timed song event: its time, text, hold length, object type and trail
 * flag.
 */
using UnityEngine;
	  
[System.Serializable]		
public class SongEvents {
	
	public enum objectTypes {
		Lyric = 0,
		SilverLyric = 1,
		GoldLyric = 2,
		Icon = 3,
		NonPlayLyric = 4,
		Obstacle = 5,
		Killer = 6,
		GoldIcon = 7,
		PlayMonsterMood = 8,
		Bad = 9, 
		Spinner = 10,
	}
	
	public float time;
	public string lyric;
	public float heldEventTime;
	public objectTypes objectType;
	public bool hasTrail;
}

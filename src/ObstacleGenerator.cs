/*
 * Walks a song's event list and, wherever two neighbouring events lie further apart than the
 * current difficulty's gap, inserts an obstacle event at their midpoint. The song data comes from
 * the MusicEventHandler on the EventHandler object, and its list is changed in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ObstacleGenerator {
	
    public static List<int> AvailableObstacles = new List<int>();

    public static void GenerateObstacles ( float easyGapInSeconds, float mediumGapInSeconds, float hardGapInSeconds ) {
    /// Inserts obstacles into the song's event list wherever the gap
    /// between two events exceeds the gap for the current difficulty.
		AudioSource audioSong = GameObject.Find("MusicPlayer").audio;		
		SongData songData = GameObject.Find("EventHandler").GetComponent<MusicEventHandler>().currentSongData;
		int numObstacles = 0;
		int numMediumEvents = 0;
		int numHardEvents = 0;
		int numNoteEvents = 0;
		// Easy is the default; Medium or Hard replaces it.
		float gapInSeconds = easyGapInSeconds;
		if(DifficultyManager.currentDifficulty == DifficultyManager.GameDifficulty.Medium)
			gapInSeconds = mediumGapInSeconds;
		if(DifficultyManager.currentDifficulty == DifficultyManager.GameDifficulty.Hard)
			gapInSeconds = hardGapInSeconds;
		// Count is re-read on every pass, and the new event becomes index i+1, so the next pass
		// measures from the obstacle and halves the gap again. With a 3 s gap and events at 0 and
		// 10, obstacles go in at 5 and 7.5, and the loop stops there because 7.5 to 10 is 2.5.
		// With fewer than two events the loop does not run.
		for (int i = 0; i < songData.events.Count - 1; i++) {
               float diffInSec = songData.events [i + 1].time - songData.events [i].time;
				    if (diffInSec > gapInSeconds) {
	                SongEvents newLyric = new SongEvents ();
	                newLyric.time = songData.events[i].time + ((songData.events[i+1].time - songData.events[i].time)/2f);
	                newLyric.hasTrail = false;
	                newLyric.lyric = "OBSTACLE";
	                switch(DifficultyManager.currentDifficulty){
	                case DifficultyManager.GameDifficulty.Easy:
	                    newLyric.objectType = SongEvents.objectTypes.Obstacle;
		                numNoteEvents++;
	                    break;
	                // Medium, like Easy, produces only normal obstacles.
	                case DifficultyManager.GameDifficulty.Medium:
	                    int generateBad = UnityEngine.Random.Range(1,100);
	                        newLyric.objectType = SongEvents.objectTypes.Obstacle;
		                    numNoteEvents++;
	                    break;
	                case DifficultyManager.GameDifficulty.Hard:
	                    // Range(1,100) on ints returns 1 to 99, so 30 of the 99 values make a
	                    // killer, about 30%.
	                    int generateKiller = UnityEngine.Random.Range(1,100);
	                    if(generateKiller <= 30){
	                        newLyric.objectType = SongEvents.objectTypes.Killer;
		                    numHardEvents++;
	                    } else {
				            newLyric.objectType = SongEvents.objectTypes.Obstacle;
		                    numNoteEvents++;	                        
	                    }
	                    break;
	                }
	                songData.events.Insert (i + 1, newLyric);
	                    ++numObstacles;	                
	                }
			}
	        Debug.LogWarning("Created " + numObstacles + " obstacles." + numNoteEvents + " Normal, " + numMediumEvents + " Bad, and " + numHardEvents + " Killers.");
	    }
}

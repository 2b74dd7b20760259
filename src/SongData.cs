/*
 * Holds a song's sheet metadata and its timed event list on a component, plus two comparers that
 * sort songs case-insensitively, one by sortString and one by songName. During play, nextEvent
 * walks the event list through NextEvent, and Update trims dead objects from the front of
 * livingEvents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Component for the song GameObject that holds the song data.
public class SongData : MonoBehaviour {
	///
	/// VIA SHEET SONGS
	///
	public string songID;
	public string songFileName;
	public string songName;
	public string premiumPackID;
	public string artistName;
	public string sortString;
	public List<string> wantableIconsList = new List<string>();
	public string wantList;
	public string iTunesSongURL;
	public bool isOniTunes;
	public string facebookURL;
	public MonsterLibrary.moodTypes songMood;
	public string songGenre;
	public string songImage;
	public string songSliderImage;
	
	public float lengthInSeconds;
	public string[] wantIconList;
	public int[] wantIconCount;
	/// <summary>
	/// ObstacleGenerator inserts obstacle events into this list, measuring gaps between neighbours.
	/// </summary>
	public List<SongEvents> events = new List<SongEvents> ();
	/// <summary>
	/// Index of the next event; Start resets it to 0 and NextEvent advances it.
	/// </summary>
	public int nextEvent;
	public Material songImageMaterial;
	public string convertedSongLengthString;
	/// <summary>
	/// Update checks only the front entry, so a dead object behind a live one stays until
	/// everything ahead of it is gone.
	/// </summary>
	public List<GameObject> livingEvents = new List<GameObject>();
	public AudioClip songFile;
	
	
	// Use this for initialization
	void Start () {
		livingEvents.Clear();

		nextEvent = 0;

	}

			
	public void NextEvent () {
		nextEvent++;
	}
	
	// Update is called once per frame
	void Update () {
		// Drops at most one inactive or destroyed front entry per frame.
		if(livingEvents.Count > 0 && (livingEvents[0] == null || !livingEvents[0].active)) livingEvents.RemoveAt(0);
	}

	public void GatherWantIconOccurenceCounts(){
    }
	
	public void getImpulsiveWantList(List<string> returnWantList){
	}
}

public class SongSortFieldComparer : IComparer<SongData>
{
    public int Compare(SongData songA, SongData songB)
    {
        // Case is ignored, so "abc" and "ABC" compare equal.
        CaseInsensitiveComparer objectCompare = new CaseInsensitiveComparer();
        return objectCompare.Compare(songA.sortString, songB.sortString);
    }
}

public class SongNameComparer : IComparer<SongData>
{

    public int Compare(SongData songA, SongData songB)
    {
        CaseInsensitiveComparer objectCompare = new CaseInsensitiveComparer();
        return objectCompare.Compare(songA.songName, songB.songName);
    }
}

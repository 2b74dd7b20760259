/*
 * Plain class, not a component, holding imported song fields that mostly match SongData's, plus
 * artist and album ids, so a song record can exist without a GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class SongImportData {
	///
	/// VIA SHEET SONGS
	///
	public string songID;
	public string artistID;
	public string albumID;
	public string songFileName;
	public string songName;
	public string artistName;
	public string sortString;
	public string wantList;
	public MonsterLibrary.moodTypes songMood;
	public string songGenre;
	public string songImage;
	public float lengthInSeconds;
	public string[] wantIconList;
	public int[] wantIconCount;
	public List<SongEvents> events = new List<SongEvents> ();
	public int nextEvent;
	public Material songImageMaterial;
	public string convertedSongLengthString;
	public List<GameObject> livingEvents = new List<GameObject>();
	public AudioClip songFile;
}

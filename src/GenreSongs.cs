using UnityEngine;
using System.Collections.Generic;
using System;

public class GenreSongs : MonoBehaviour {

	public static Dictionary<string, string> genreSongs = new Dictionary<string, string>();
	
	private static List<string> GenreList = new List<string>();
	
	public static bool generated = false;
	
	// call this before you call for a song from a genre
	public static List<string> GenerateGenreList(List<SongLibrary.SongInfo> fullSongList){
		// check if we've already generated, then we'll do nothing.
		if(generated){
			// Results are cached in statics. Later calls return the first list, even when given a
			// different song list.
			return GenreList;
		}
		for(int i = 0; i < fullSongList.Count; ++i){
			// if we've already added the genre, we don't need to choose it again.
			if(GenreList.Contains(fullSongList[i].genre) == false){
				GenreList.Add(fullSongList[i].genre);
			}
		}
		
		// now sort and group the songIDs by genre..
		for(int genreIndex = 0; genreIndex < GenreList.Count; ++genreIndex){
			// the new string with all the concatonated codes
			string combinedSongIDs = string.Empty;
			
			// Builds a comma-separated id list for each genre. Songs s1 rock, s2 jazz, s3 rock
			// give rock "s1,s3" and jazz ",s2". The leading comma is dropped when the string is
			// split later.
			for(int songIndex = 0; songIndex < fullSongList.Count; ++songIndex){
				if(songIndex == 0){
					// if the genre is the same, then add it to the tally
					if(fullSongList[songIndex].genre == GenreList[genreIndex]){
						combinedSongIDs = fullSongList[songIndex].songID;
					}
					
				}else{ // it's not the first one..
					
					// is the new guy check has the same genre as the genre we're checking for in this list
					
					if(fullSongList[songIndex].genre == GenreList[genreIndex]){
						combinedSongIDs += "," + fullSongList[songIndex].songID;
					}
					
				}
			}
			
			// add the information to the genre dictionary
			genreSongs.Add(GenreList[genreIndex], combinedSongIDs);
		}
		
		generated = true;
		return GenreList;
	}
	
	/// <summary>
	/// An unknown genre throws KeyNotFoundException. An empty list returns the string "NULL".
	/// </summary>
	public static string GetRandomSongFromGenre(string genre){
		
		string[] songList = genreSongs[genre].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
		if(songList != null && songList.Length > 0){
			return songList[UnityEngine.Random.Range(0, songList.Length)];
		}
		return "NULL";
		
	}
	
	// call this to get number of songs with genre
	public static int GetTotalSongCountForGenre(string genre){
		
		string[] songList = new string[1];
		// if there are more than one..
		if(genreSongs[genre].Contains(",")){
			songList = genreSongs[genre].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
			return (songList.Length);
		}else{ // if no commas
			
			if(genreSongs[genre] != string.Empty){
				// there is one..
				return 1;
			}else{
				return 0; // there are zero
			}
		}
		
	}
	
}

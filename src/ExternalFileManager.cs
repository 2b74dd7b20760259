/*
 * Writes song event scripts as text files and reads them back into SongImportData. A script has
 * seven header lines in a fixed order (file name, song name, artist, mood, genre, image, sort
 * string), followed by one event per line in the form time-lyric-type, with an optional fourth
 * held-time field. The reader identifies each header by its line position, so the writer's order
 * must match the reader's. Both sides format numbers with the invariant culture, so the decimal
 * separator survives a round trip.
 */
using UnityEngine;

using System;
using System.IO;
using System.Text;
using System.Globalization;

public static class ExternalFileManager
{
	public static string[] songsOnDisk;

	/// <summary>
	/// Writes the seven header lines that buildSongFromDisk reads and one "time-lyric-type-held"
	/// line per event, where buildSongFromDisk reads it; the target folder must already exist.
	/// </summary>
	public static void saveSongDataToDisk(SongData dataObj)
	{
		string savePath = dataObj.songName + ".txt";
		// File.Create overwrites any existing script with the same song name.
		string totalPath =  Application.dataPath + "/Resources/Audio/Music/Event Scripts/"+ savePath;

		using (FileStream saveStream = File.Create(totalPath)) 
		{
			// A lyric must not contain '-', because the reader splits event lines on that
			// character.
			AddText(saveStream, "SONGFILENAME-" + dataObj.songFileName + "\nSONGNAME-" + dataObj.songName + "\nARTISTNAME-" + dataObj.artistName + "\nSONGMOOD-" + dataObj.songMood + "\nSONGGENRE-" + dataObj.songGenre + "\nSONGIMAGE-" + dataObj.songImage + "\nSORTSTRING-" + dataObj.sortString);

			foreach(SongEvents eachEvent in dataObj.events)
			{
				// The invariant culture writes '.' as the decimal separator, which matches the
				// invariant parse in buildSongFromDisk.
				AddText(saveStream, "\n" + eachEvent.time.ToString(CultureInfo.InvariantCulture) +"-"+ eachEvent.lyric +"-"+ eachEvent.objectType.ToString() +"-"+ eachEvent.heldEventTime.ToString(CultureInfo.InvariantCulture));
			}
		}

		UnityEngine.Debug.Log ("Song " + dataObj.songName + " saved to disk.");
	}

	public static SongImportData buildSongFromDisk(string scriptFileNameWithExtension, string desiredSongID, string desiredArtistID, string desiredAlbumID)
	{
		// Removes ".txt" wherever it appears in the name, then appends it once, so names with or
		// without the extension resolve to the same path.
		string scriptFileName = scriptFileNameWithExtension.Replace(".txt", string.Empty);
		string totalPath =   Application.dataPath + "/Resources/Audio/Music/Event Scripts/"+ scriptFileName +".txt";

		SongImportData importData = new SongImportData();
		string currentLine;
		int counter = 0;
		// A missing file throws here.
		using System.IO.StreamReader myData = new System.IO.StreamReader(totalPath);

		// Starting at -1 lets a first event at time 0 pass the strictly-increasing check.
		float highestKnownTime = -1f;

		while ((currentLine = myData.ReadLine()) != null)
		{
			// lineCounter is one-based and is used only in messages.
			int lineCounter = counter + 1;
			if(counter == 0)
			{
				// A header line with a wrong prefix is only logged; parsing continues and that
				// field keeps its default value.
				if(currentLine.Contains("SONGFILENAME-"))
				{
					importData.songFileName = currentLine.Replace("SONGFILENAME-", string.Empty).Replace("\t", string.Empty);
					Debug.LogError (importData.songFileName);
				}
				else
					UnityEngine.Debug.LogError ("FATAL ERROR: Expected \"SONGFILENAME-\" on Line #" + lineCounter + " but found \"" + currentLine + "\" instead.");
			}
			else if(counter == 1)
			{
				if(currentLine.Contains("SONGNAME-"))
				{
					importData.songName = currentLine.Replace("SONGNAME-", string.Empty);
				}
				else
					UnityEngine.Debug.LogError ("FATAL ERROR: Expected \"SONGNAME-\" on Line #" + lineCounter + " but found \"" + currentLine + "\" instead.");
			}
			else if(counter == 2)
			{
				if(currentLine.Contains("ARTISTNAME-"))
				{
					importData.artistName = currentLine.Replace("ARTISTNAME-", string.Empty);
				}
				else
					UnityEngine.Debug.LogError ("FATAL ERROR: Expected \"ARTISTNAME-\" on Line #" + lineCounter + " but found \"" + currentLine + "\" instead.");
			}
			else if(counter == 3)
			{
				// There is no prefix check here; a mood outside the listed words leaves songMood
				// at its default. "Love" and "Romantic" both map to Romantic, and "Party" and
				// "Wild" both map to Wild.
				string tempMood = currentLine.Replace("SONGMOOD-", string.Empty);
				if(tempMood == "Happy"){importData.songMood = MonsterLibrary.moodTypes.Happy;}
				if(tempMood == "Love" || tempMood == "Romantic"){importData.songMood = MonsterLibrary.moodTypes.Romantic;}
				if(tempMood == "Sad"){importData.songMood = MonsterLibrary.moodTypes.Sad;}
				if(tempMood == "Party" || tempMood == "Wild"){importData.songMood = MonsterLibrary.moodTypes.Wild;}
				if(tempMood == "Angry"){importData.songMood = MonsterLibrary.moodTypes.Angry;}
			}
			else if(counter == 4)
			{
				string tempGenreString = currentLine.Replace("SONGGENRE-", string.Empty);
				
				importData.songGenre = tempGenreString;
				// Only an empty genre aborts the import; any other text is accepted as it stands
				// without being checked against GenreManager.
				if(importData.songGenre == string.Empty)
				{
					Debug.LogError("ERROR: Song Genre in this script is not recognized. Please check the Genre Manager Script and verify it has been implemented.");
					return null;
				}
				UnityEngine.Debug.Log ("Genre Found for: \"" + tempGenreString + "\"");
			}
			else if(counter == 5)
			{
				if(currentLine.Contains("SONGIMAGE-"))
				{
					importData.songImage = currentLine.Replace("SONGIMAGE-", string.Empty);
					UnityEngine.Debug.Log("FOUND IMAGE DATA OF: " + importData.songImage);
				}
				else
					UnityEngine.Debug.LogError("---FATAL ERROR: Line 6 - " + scriptFileName + ".txt   --   Expecting \"SONGIMAGE-\" but found \"" + currentLine + "\"");
			}
			else if(counter == 6)
			{
				if(currentLine.Contains("SORTSTRING-"))
				{
					importData.sortString = currentLine.Replace("SORTSTRING-", string.Empty);
				}
				else
					UnityEngine.Debug.LogError("---FATAL ERROR: Line 7 - " + scriptFileName + ".txt   --   Expecting \"SORTSTRING-\" but found \"" + currentLine + "\"");
			}
			else
			{
				var testString = currentLine;
				testString = testString.Replace(" ", string.Empty);
				// Lines holding only spaces are skipped, but they still advance counter, so line
				// numbers in messages stay true to the file.
				if(testString != string.Empty)
				{
					// Fewer than three '-'-separated parts makes the access to index 2 below
					// throw.
					string[] tempComponents = currentLine.Split('-');
					float eventTime;
					// Times written as "m:s:ms" are converted to seconds, e.g. "1:05:250" gives
					// minutes 1, seconds 5 and milliseconds 0.25, so 5 + 60 + 0.25 = 65.25; plain
					// "65.25" is parsed directly. A time with only two ':' parts throws at index
					// 2.
					if(tempComponents[0].ToString().Contains(":"))
					{
						if(tempComponents[0].Contains(" "))
							tempComponents[0] = tempComponents[0].Replace(" ", string.Empty);
						
						string[] timeInMinutesAndSeconds = tempComponents[0].ToString().Split(':');
						var minutes = Convert.ToInt32(timeInMinutesAndSeconds[0]);
						var seconds = Convert.ToSingle(timeInMinutesAndSeconds[1], CultureInfo.InvariantCulture);
						var milliseconds = Convert.ToSingle(timeInMinutesAndSeconds[2], CultureInfo.InvariantCulture) / 1000f;
						seconds += (minutes*60);
						eventTime = seconds + milliseconds;
					}
					else
					{
						UnityEngine.Debug.Log("Processing Event using Seconds...");
						eventTime = Convert.ToSingle(tempComponents[0], CultureInfo.InvariantCulture);
					}

					// IF THE EVENT TIME IS NOT CONSISTENT, I EXIT THIS SYSTEM
					if(eventTime <= highestKnownTime)
					{
						UnityEngine.Debug.LogError ("FATAL ERROR: Could not import " + scriptFileName + ".txt because the Event Time on Line #" + lineCounter + " is earlier than the Event Time on Line #" + counter + ". ");
						return null;
					}
					highestKnownTime = eventTime;
					// All spaces are stripped from the lyric, so "hello world" is stored as
					// "helloworld".
					if(tempComponents[1].ToString().Contains(" "))
						tempComponents[1] = tempComponents[1].Replace(" ", string.Empty);
					
					string lyricHolder = tempComponents[1];
					
					string eventTypeHolder = tempComponents[2];
					
					string heldEventTimeHolder = string.Empty;
					
					if(tempComponents.Length >3)
					{
						heldEventTimeHolder = tempComponents[3];
					}
					
					SongEvents songEventHolder = new SongEvents();
					
					songEventHolder.time = eventTime;
					songEventHolder.lyric = lyricHolder;
					
					if(heldEventTimeHolder != string.Empty)
					{
						songEventHolder.heldEventTime = Convert.ToSingle(heldEventTimeHolder, CultureInfo.InvariantCulture);
					}
					
					// A type string that matches none of these branches leaves objectType at its
					// SongEvents default.
					if(eventTypeHolder == "Lyric")
					{
						songEventHolder.objectType = SongEvents.objectTypes.Lyric;
					}
					else if (eventTypeHolder == "SilverLyric")
					{
						songEventHolder.objectType = SongEvents.objectTypes.SilverLyric;
					}
					else if(eventTypeHolder == "GoldLyric")
					{
						songEventHolder.objectType = SongEvents.objectTypes.GoldLyric;
					}
					else if (eventTypeHolder == "Icon")
					{
						songEventHolder.objectType = SongEvents.objectTypes.Icon;
					}
					else if (eventTypeHolder == "GoldIcon")
					{
						songEventHolder.objectType = SongEvents.objectTypes.GoldIcon;
					}
					else if (eventTypeHolder == "NonPlayLyric")
					{
						songEventHolder.objectType = SongEvents.objectTypes.NonPlayLyric;
					}
					else if (eventTypeHolder == "Obstacle")
					{
						songEventHolder.objectType = SongEvents.objectTypes.Obstacle;
					}
					else if (eventTypeHolder == "Killer")
					{
						songEventHolder.objectType = SongEvents.objectTypes.Killer;
					}
					else if (eventTypeHolder == "PlayMonsterMood")
					{
						songEventHolder.objectType = SongEvents.objectTypes.PlayMonsterMood;
					}
					else if (eventTypeHolder == "Spinner")
					{
						songEventHolder.objectType = SongEvents.objectTypes.Spinner;
					}
					
					// With only three parts hasTrail is forced to false; with a held time,
					// hasTrail keeps its SongEvents default.
					if(tempComponents.Length >3)
					{
					}
					else
					{
						songEventHolder.hasTrail = false;
					}
					
					// Obstacle, Killer and Bad events are parsed and time-checked but never added
					// to the import.
					if(songEventHolder.objectType != SongEvents.objectTypes.Obstacle)
					{
						if(songEventHolder.objectType != SongEvents.objectTypes.Killer)
						{
							if(songEventHolder.objectType != SongEvents.objectTypes.Bad)
							{
								importData.events.Add(songEventHolder);
							}
						}
					}
				}
			}
			counter ++;
		}
		UnityEngine.Debug.LogWarning("Song \"" + importData.songName + "\" has been successfully imported to the Song Library Object.");
		// The IDs come from the caller, not from the script, and are set only after the whole file
		// has parsed.
		importData.songID = desiredSongID;
		importData.artistID = desiredArtistID;
		importData.albumID = desiredAlbumID;
		return importData;
	}

	static void AddText(FileStream fs, string value)
	{
		// GetBytes never emits the byte-order mark, so the file starts directly with the header
		// text.
		byte[] info = new UTF8Encoding(true).GetBytes(value);
		fs.Write(info, 0, info.Length);
	}
}

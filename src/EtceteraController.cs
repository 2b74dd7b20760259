/*
 * Builds share messages for a song and opens the SMS composer with them, and opens artist pages
 * while recording the click. A song comes either from the current song held in
 * PersistentGameplayData or from a songID that is looked up in the scene's Song Library. Challenge
 * messages add the best score, percentage and streak stored for that song; the meta-screen version
 * also adds stars. The artist-page handlers expect an "artistID|url" string.
 */
using UnityEngine;

public class EtceteraController : MonoBehaviour
{
	public void SendTextMessage()
	{
		// The lower-cased artist name with spaces removed forms the link suffix, e.g. "Some Band"
		// gives "someband"; the message body keeps the original casing.
		var artistName = PersistentGameplayData.currentSongData.artistName.ToLower();
		string myTextBody = "Play " + PersistentGameplayData.currentSongData.songName + " by " + PersistentGameplayData.currentSongData.artistName + " in Music Monsters! Check it out at www.songgame.example/" + artistName.Replace (" ", string.Empty);
		EtceteraAndroid.showSMSComposer(myTextBody);
	}

	public void SendTextMessageFromMetaScreen(string songID)
	{
		Debug.Log("Sending Text Message from Meta Screen.");

		SongLibrary songLibrary = GameObject.Find("Song Library").GetComponent<SongLibrary>();
		SongLibrary.SongInfo song = null;
		// Linear search by songID; if nothing matches, song stays null and the artist lookup below
		// throws.
		for(int i = 0; i < songLibrary.Songs.Count; i++)
		{
			if(songLibrary.Songs[i].songID == songID)
			{
				song = songLibrary.Songs[i];
				break;
			}
		}

		var artistName = songLibrary.GetArtistBySongID(song.songID).artistName.ToLower();
		string myTextBody = "Play " + song.displayName + " by " + songLibrary.GetArtistBySongID(song.songID).artistName + " in Music Monsters! Check it out at www.songgame.example/" + artistName.Replace (" ", string.Empty);
		EtceteraAndroid.showSMSComposer(myTextBody);
	}
	
	public void SendChallengeText()
	{
		string messageBody = "Try to beat my Music Monsters Score!";
		messageBody += "\nSong: " + PersistentGameplayData.currentSongData.songName;
		messageBody += "\nArtist: " + PersistentGameplayData.currentSongData.artistName;
		// Each stored best value is converted to int and then formatted with
		// convertIntToDisplayableNum before it is appended.
		messageBody += "\nPoints: " + PersistentGameplayData.convertIntToDisplayableNum (System.Convert.ToInt32(
			PersistentGameplayData.LoadLevelStats(
				PersistentGameplayData.SongSaveDataType.HighScore, 
				PersistentGameplayData.currentSongData.songID)));
		messageBody += "\nPercent: " + PersistentGameplayData.convertIntToDisplayableNum (System.Convert.ToInt32(
			PersistentGameplayData.LoadLevelStats(
				PersistentGameplayData.SongSaveDataType.HighPercentage, 
				PersistentGameplayData.currentSongData.songID)));
		messageBody += "\nStreak: " + PersistentGameplayData.convertIntToDisplayableNum (System.Convert.ToInt32(
			PersistentGameplayData.LoadLevelStats(
				PersistentGameplayData.SongSaveDataType.HighStreak, 
				PersistentGameplayData.currentSongData.songID)));
		messageBody += "\nGet the App at https://itunes.apple.com/us/app/music-monsters/id000000000";
		EtceteraAndroid.showSMSComposer(messageBody);
	}

	public void SendChallengeTextFromMetaScreen(string songID)
	{
		Debug.Log("Sending Challenge from Meta Screen.");

		// Resolves the song the same way as SendTextMessageFromMetaScreen, so an unknown songID
		// throws the same way.
		SongLibrary songLibrary = GameObject.Find("Song Library").GetComponent<SongLibrary>();
		SongLibrary.SongInfo song = null;
		for(int i = 0; i < songLibrary.Songs.Count; i++)
		{
			if(songLibrary.Songs[i].songID == songID)
			{
				song = songLibrary.Songs[i];
				break;
			}
		}

		string messageBody = "Try to beat my Music Monsters Score!";
		messageBody += "\nSong: " + song.displayName;
		messageBody += "\nArtist: " + songLibrary.GetArtistBySongID(song.songID).artistName;
		messageBody += "\nPoints: " + PersistentGameplayData.convertIntToDisplayableNum (System.Convert.ToInt32(
			PersistentGameplayData.LoadLevelStats(
				PersistentGameplayData.SongSaveDataType.HighScore, 
				song.songID)));
		messageBody += "\nPercent: " + PersistentGameplayData.convertIntToDisplayableNum (System.Convert.ToInt32(
			PersistentGameplayData.LoadLevelStats(
				PersistentGameplayData.SongSaveDataType.HighPercentage, 
				song.songID)));
		messageBody += "\nStreak: " + PersistentGameplayData.convertIntToDisplayableNum (System.Convert.ToInt32(
			PersistentGameplayData.LoadLevelStats(
				PersistentGameplayData.SongSaveDataType.HighStreak, 
				song.songID)));
		// Only this meta-screen version includes the star count.
		messageBody += "\nStars: " + PersistentGameplayData.convertIntToDisplayableNum (System.Convert.ToInt32(
			PersistentGameplayData.LoadLevelStats(
				PersistentGameplayData.SongSaveDataType.HighStar, 
				song.songID)));
		messageBody += "\nGet the App at https://itunes.apple.com/us/app/music-monsters/id000000000";
		EtceteraAndroid.showSMSComposer(messageBody);
	}

	void OpenArtistWebPage(string address)
	{
		// The address must contain a '|'; without one, index 1 is out of range and the call throws
		// before any metric is sent.
		string[] addressComponents = address.Split ('|');
		string artistID = addressComponents[0];
		string artistURL = addressComponents[1];
		// The click is recorded before the URL opens.
		Metrics.FacebookClicked(artistID);
		Application.OpenURL(artistURL);
	}

	void OpenArtistiTunesPage(string address)
	{
		string[] addressComponents = address.Split ('|');
		string artistID = addressComponents[0];
		string artistURL = addressComponents[1];
		// Same "artistID|url" format as OpenArtistWebPage, but the click is recorded as an iTunes
		// click.
		Metrics.iTunesClicked(artistID);
		Application.OpenURL(artistURL);
	}
}

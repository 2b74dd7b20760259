/*
 * Checks what launching does to data left by an older version and to an external link, and
 * exercises the debug and editor tools reachable from the menu and from a song. Tests create files
 * in the test folder, set PlayerPrefs, launch, and then inspect files, PlayerPrefs, labels, the
 * log and the last GUI frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class UpdateLaunchDebugTests : StartTest
	{
		/// <summary>
		/// Creates an empty file with this name in the test folder and returns its path.
		/// </summary>
		string File(string name) { string f = Path.Combine(folder, name); System.IO.File.WriteAllText(f, ""); return f; }

		[Fact]
		public void AnUpdateFromVersionOneIsCleanedUpOnceAndTheNewVersionStored()
		{
			// A stored version of 1-5-0 triggers the update path: the old bundle and xml are
			// deleted, 2-1-17 is stored, a high score of 200000 is reduced to 50000, and the first
			// monster is marked as bought.
			PlayerPrefs.SetString("App Version", "1-5-0");
			PlayerPrefs.SetInt("Level-0-HighScore-", 200000);
			string bundle = File("old.assetbundle"), xml = File("old.xml");
			Launch();
			Host.Run(1f);

			Assert.Equal("2-1-17", PlayerPrefs.GetString("App Version"));
			Assert.False(System.IO.File.Exists(bundle) || System.IO.File.Exists(xml));
			Assert.Equal(50000, PlayerPrefs.GetInt("Level-0-HighScore-"));
			Assert.Equal("true", PlayerPrefs.GetString("BOUGHT FIRST MONSTER"));

			// With the new version already stored, a second launch must leave a freshly written
			// bundle in place, so the cleanup runs only once.
			bundle = File("new.assetbundle");
			PlayerPrefs.Reload();
			Launch();
			Host.Run(1f);
			Assert.True(System.IO.File.Exists(bundle));
			Assert.Equal("true", PlayerPrefs.GetString("LoggedInstall"));
		}

		static void Link(string url)
		{
			// Delivers the URL through SendMessage as an external launch would, then runs two
			// seconds so the detector can handle it.
			GameObject.Find("LaunchDetector").SendMessage("ExternalLaunchDetected", url);
			Host.Run(2f);
		}

		[Fact]
		public void AnArtistLinkSelectsTheFeaturedModeShownAfterARestart()
		{
			Launch();
			Link("musicmonsters://facebook_artist=yc");
			// After a reload and a new launch, the stored mode must show the featured title.
			Assert.Equal(1, PlayerPrefs.GetInt("Facebook Mode"));
			Assert.Equal("yc", PlayerPrefs.GetString("Current FB Artist"));

			PlayerPrefs.Reload();
			Launch();
			Assert.Equal("Featured Tracks Settings", Text("SoundtrackTitle"));
		}

		[Fact]
		public void TheMenuDebugScreensDoWhatTheirButtonsSay()
		{
			Launch();
			Host.Run(2f);
			Assert.StartsWith("FPS:", GameObject.Find("FPS").GetComponent<EasyMotion2D.BitmapFontTextRenderer>().text);

			Do("gui Create Icon Event");
			GameObject icon = GameObject.Find("TestIconEvent(Clone)");
			Assert.False(icon.transform.Find("Object Shadow").gameObject.activeSelf);

			// Resetting PlayerPrefs must remove the App Version key, and the log must carry the
			// data line.
			Do("gui Debug", "gui Reset PlayerPrefs");
			Assert.False(PlayerPrefs.HasKey("App Version"));
			Assert.Contains(log, l => l.StartsWith("Data: 1 / 1 / 0002yc"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheBundleViewerStepsThroughTheSongsIconsAndTheLyricToolTimesATypedLyricExportsFindsTheBundlesIconsAndPausesOnSpace()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			Do("click Play");
			Assert.True(Host.RunUntil(() => GameObject.Find("MusicPlayer") != null && GameObject.Find("MusicPlayer").audio.isPlaying, 30f));

			// The bundle viewer lists the song's icons; two clicks on drum step the view on to
			// guitar.
			Do("gui Get File from Server or Cache");
			Assert.Contains("[drum]", GUI.LastFrame);
			Do("gui drum", "gui drum");
			Assert.Contains("[guitar]", GUI.LastFrame);

			string script = Application.dataPath + "/Resources/Audio/Music/Event Scripts/Sample Song Two.txt";
			// The script is deleted both before adding the lyric and before exporting, so the
			// lines read back come only from the export.
			System.IO.File.Delete(script);
			Do("gui ", "slide 0.25", "type hello", "gui Add");
			System.IO.File.Delete(script);
			Do("gui Export");
			string[] lines = System.IO.File.ReadAllLines(script);
			System.IO.File.Delete(script);
			Assert.Equal(new[] { "SONGFILENAME-song0002yc", "SONGNAME-Sample Song Two", "ARTISTNAME-Sample Artist" }, lines.Take(3));
			Assert.Equal("5-guitar-Icon-0", lines[7]);
			Assert.Equal("7.5-hello-Lyric-0", lines.Last());

			MusicEventHandler handler = GameObject.Find("EventHandler").GetComponent<MusicEventHandler>();
			// An icon event whose name has no image must produce exactly one not-found error.
			handler.currentSongData.events.Add(new SongEvents { lyric = "kazoo", objectType = SongEvents.objectTypes.Icon });
			Do("gui Test Icons");
			Assert.Equal(new[] { "Error: Icon by name of \"kazoo\" could not be found" }, log.Where(l => l.Contains("could not be found")));

			// Unity runs OnGUI more than once a frame (layout, repaint): Space in edit mode pauses the song all the same.
			AudioSource music = GameObject.Find("MusicPlayer").audio;
			Assert.True(music.isPlaying);
			Input.PressKey(KeyCode.Space);
			GameObject.Find("TestingButtons").SendMessage("OnGUI");
			GameObject.Find("TestingButtons").SendMessage("OnGUI");
			// Two OnGUI calls after one Space press must leave the song paused rather than toggled
			// back on.
			Assert.False(music.isPlaying);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AnExportedScriptImportsBackUnderACommaDecimalCulture()
		{
			// A fractional event time and held time are saved and imported again under a
			// comma-decimal culture and must come back unchanged; the script is deleted in the
			// finally block.
			SongData song = new GameObject("Current Song Data").AddComponent<SongData>();
			song.songName = "Round Trip";
			song.songGenre = "Pop";
			song.songMood = MonsterLibrary.moodTypes.Wild;
			song.events.Add(new SongEvents { time = 7.5f, lyric = "hello", objectType = SongEvents.objectTypes.Lyric, heldEventTime = 1.5f });
			try
			{
				OnACommaDecimalDevice(() =>
				{
					ExternalFileManager.saveSongDataToDisk(song);
					SongImportData back = ExternalFileManager.buildSongFromDisk("Round Trip.txt", "0003yc", "yc", "");

					Assert.Equal(MonsterLibrary.moodTypes.Wild, back.songMood);
					SongEvents lyric = Assert.Single(back.events);
					Assert.Equal(7.5f, lyric.time);
					Assert.Equal(1.5f, lyric.heldEventTime);
				});
			}
			finally { System.IO.File.Delete(Application.dataPath + "/Resources/Audio/Music/Event Scripts/Round Trip.txt"); }
		}
	}
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class UpdateLaunchDebugTests : StartTest
	{
		string File(string name) { string f = Path.Combine(folder, name); System.IO.File.WriteAllText(f, ""); return f; }

		[Fact]
		public void AnUpdateFromVersionOneIsCleanedUpOnceAndTheNewVersionStored()
		{
			PlayerPrefs.SetString("App Version", "1-5-0");
			PlayerPrefs.SetInt("Level-0-HighScore-", 200000);
			string bundle = File("old.assetbundle"), xml = File("old.xml");
			Launch();
			Host.Run(1f);

			Assert.Equal("2-1-17", PlayerPrefs.GetString("App Version"));
			Assert.False(System.IO.File.Exists(bundle) || System.IO.File.Exists(xml));
			Assert.Equal(50000, PlayerPrefs.GetInt("Level-0-HighScore-"));
			Assert.Equal("true", PlayerPrefs.GetString("BOUGHT FIRST MONSTER"));

			bundle = File("new.assetbundle");
			PlayerPrefs.Reload();
			Launch();
			Host.Run(1f);
			Assert.True(System.IO.File.Exists(bundle));
			Assert.Equal("true", PlayerPrefs.GetString("LoggedInstall"));
		}

		[Fact]
		public void AMinorUpdateCountsEachPartOnItsOwnAndKeepsXmlFiles()
		{
			PlayerPrefs.SetString("App Version", "2-0-20");
			string bundle = File("old.assetbundle"), xml = File("old.xml");
			Launch();
			Host.Run(1f);

			Assert.Equal("2-1-17", PlayerPrefs.GetString("App Version"));
			Assert.False(System.IO.File.Exists(bundle));
			Assert.True(System.IO.File.Exists(xml));
			Assert.Equal("false", PlayerPrefs.GetString("BOUGHT FIRST MONSTER", "false"));
		}

		static void Link(string url)
		{
			GameObject.Find("LaunchDetector").SendMessage("ExternalLaunchDetected", url);
			Host.Run(2f);
		}

		[Fact]
		public void AnArtistLinkSelectsTheFeaturedModeShownAfterARestart()
		{
			Launch();
			Link("musicmonsters://facebook_artist=yc");
			Assert.Equal(1, PlayerPrefs.GetInt("Facebook Mode"));
			Assert.Equal("yc", PlayerPrefs.GetString("Current FB Artist"));

			PlayerPrefs.Reload();
			Launch();
			Assert.Equal("Featured Tracks Settings", Text("SoundtrackTitle"));
		}

		[Fact]
		public void ArtistIdsAreMatchedWholeAndAnotherLinkSelectsNothing()
		{
			Launch();
			Link("musicmonsters://other=yc");
			Assert.Equal(0, PlayerPrefs.GetInt("Facebook Mode"));

			Link("musicmonsters://facebook_artist=yc");
			Link("musicmonsters://facebook_artist=y");
			Link("musicmonsters://facebook_artist=yc");
			Assert.Equal("yc|y", PlayerPrefs.GetString("FB Artist List"));
			Assert.Empty(Host.Exceptions);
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

			Do("gui Debug", "gui Reset PlayerPrefs");
			Assert.False(PlayerPrefs.HasKey("App Version"));
			Assert.Contains(log, l => l.StartsWith("Data: 1 / 1 / 0002yc"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheBundleViewerShowsAndStepsThroughTheSongsIcons()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			Do("click Play");
			Assert.True(Host.RunUntil(() => GameObject.Find("MusicPlayer") != null && GameObject.Find("MusicPlayer").audio.isPlaying, 30f));

			Do("gui Get File from Server or Cache");
			Assert.Contains("[drum]", GUI.LastFrame);
			Do("gui drum", "gui drum");
			Assert.Contains("[guitar]", GUI.LastFrame);
		}

		/// <summary>A song name that leads the script's file from the game's script folder to this test's folder.</summary>
		string ScriptName()
		{
			return Path.GetRelativePath(Application.dataPath + "/Resources/Audio/Music/Event Scripts", Path.Combine(folder, "Song"));
		}

		[Fact]
		public void AnExportedEventScriptImportsBackToTheSameEvents()
		{
			SongData song = new GameObject("Current Song Data").AddComponent<SongData>();
			song.songName = ScriptName();
			song.songFileName = "song0002yc";
			song.songGenre = "Pop";
			song.events = new List<SongEvents> {
				new SongEvents { time = 0f, lyric = "Hey", objectType = SongEvents.objectTypes.Lyric },
				new SongEvents { time = 1.5f, lyric = "note", objectType = SongEvents.objectTypes.Icon, heldEventTime = 1.5f },
				new SongEvents { time = 2.25f, lyric = "star", objectType = SongEvents.objectTypes.GoldIcon },
			};
			ExternalFileManager.saveSongDataToDisk(song);

			SongImportData imported = ExternalFileManager.buildSongFromDisk(song.songName + ".txt", "0002yc", "yc", "");
			Assert.Equal("song0002yc", imported.songFileName);
			Assert.Equal(song.events.Select(e => e.time + e.lyric + e.objectType + e.heldEventTime),
				imported.events.Select(e => e.time + e.lyric + e.objectType + e.heldEventTime));
		}

		[Fact]
		public void ImportTrimsSpacesAndRefusesOutOfOrderTimes()
		{
			string header = "SONGFILENAME-s\nSONGNAME-s\nARTISTNAME-a\nSONGMOOD-Happy\nSONGGENRE-Pop\nSONGIMAGE-\nSORTSTRING-\n";
			System.IO.File.WriteAllText(Path.Combine(folder, "Song.txt"), header + "0:01:500- hey -Lyric\n2-mic-Icon");
			SongImportData imported = ExternalFileManager.buildSongFromDisk(ScriptName(), "s", "a", "");
			Assert.Equal(new[] { "1.5hey", "2mic" }, imported.events.Select(e => e.time + e.lyric));

			System.IO.File.WriteAllText(Path.Combine(folder, "Song.txt"), header + "2-hey-Lyric\n1-mic-Icon");
			Assert.Null(ExternalFileManager.buildSongFromDisk(ScriptName(), "s", "a", ""));
		}
	}
}

/*
 * Checks that per-level stats survive a reload of PlayerPrefs and that the song catalog and event
 * data load, including number parsing under a culture that writes decimals with a comma.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class SaveDataTests : GameTest
	{
		[Fact]
		public void BestStreakIsKeptPerLevelAcrossARestart()
		{
			Game.SelectedLevel = 1;
			PersistentGameplayData.currentSongIDToLoad = "0002yc";
			// The streak is saved under level 1; Reload then imitates a restart by rereading the
			// file.
			PersistentGameplayData.setCurrentSongData(PersistentGameplayData.SongSaveDataType.HighStreak, "12");
			PlayerPrefs.Reload();

			Assert.Equal("12", PersistentGameplayData.LoadLevelStats(PersistentGameplayData.SongSaveDataType.HighStreak, "1"));
			// Level 0 has no saved streak and reads back as "0", and saving and loading leave
			// SelectedLevel unchanged.
			Assert.Equal("0", PersistentGameplayData.LoadLevelStats(PersistentGameplayData.SongSaveDataType.HighStreak, "0"));
			Assert.Equal(1, Game.SelectedLevel);
		}
	}

	public class SongLibraryTests : GameTest
	{
		[Fact]
		public void CatalogLoadsTheShippedSongsAndArtists()
		{
			SongLibrary library = new GameObject("Song Library").AddComponent<SongLibrary>();
			library.StartCoroutine(library.LoadCatalog());
			// LoadCatalog is a coroutine, so RunUntil steps the host until at least two songs have
			// loaded.
			Assert.True(Host.RunUntil(() => library.Songs.Count >= 2, 5f));

			Assert.Contains(library.Songs, s => s.songID == "0001yc");
			Assert.Equal("Sample Artist", library.GetArtistBySongID("0002yc").artistName);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void SongEventTimesReadTheSameUnderACommaDecimalCulture()
		{
			// The body runs with a comma as the decimal separator; the event time must still read
			// as exactly 5.75.
			OnACommaDecimalDevice(() =>
			{
				SongLibrary library = new GameObject("Song Library").AddComponent<SongLibrary>();
				library.StartCoroutine(library.GetSongEventData("0001yc"));
				Assert.True(Host.RunUntil(() => library.GetLoadedSongEvents().Count > 0, 5f));
				Assert.Contains(library.GetLoadedSongEvents(), e => e.time == 5.75f && e.lyric == "bolt");
			});
		}
	}
}

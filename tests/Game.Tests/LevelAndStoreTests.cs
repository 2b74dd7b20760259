/*
 * Drives the menus with Start.Program actions to check level unlocking, store purchases, a song
 * missing from the library with the tutorial, the in-song bullet store and the Results screen.
 * Open launches to LevelSelect and hooks CountFailed to Game.PurchaseFailed, so failed counts
 * every purchase that fails; Dispose unhooks it and sets billing back to unpaid before the base
 * clean-up. ShowResults goes to Results directly, with a hand-made current song and score. Get and
 * Set come from Start.Build and read and write named fields of the game's objects.
 */
using UnityEngine;
using Xunit;
using static Start.Build;

namespace GameTests
{
	public class LevelAndStoreTests : StartTest
	{
		int failed;
		void CountFailed() { failed++; }

		void Open()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			Host.Run(1f);
			// The event is static, so Dispose must remove this handler or it would go on counting
			// in later tests.
			Game.PurchaseFailed += CountFailed;
		}

		public override void Dispose()
		{
			Game.PurchaseFailed -= CountFailed;
			GoogleIAB.testAnswersPaid = false;
			base.Dispose();
		}

		[Fact]
		public void LevelTwoWithoutThePackEndsOnTheStoreWithTheFirstLevelStillSelected()
		{
			Open();
			Do("click Level1", "click Level2");
			// Level 2 without the pack makes one purchase fail and ends on the Store, and the
			// level selection stays at 1.
			Assert.True(Host.RunUntil(() => failed == 1, 5f));
			RunUntilScreen("Store");
			Assert.Equal(1, Game.SelectedLevel);
			Assert.False(Game.HasExpansionPack1);
			Assert.True(GameObject.Find("Level2").transform.Find("Lock").gameObject.activeSelf);

			// Each store button pans to the Store again (SceneController.GoToStore): the player waits for it.
			Do("click BuyFastBullet", "wait 2", "click BuyShield", "wait 2", "click FullApp", "wait 2");
			// Three more failures make four in all; neither item is granted and FullApp stays
			// clickable.
			Assert.True(Host.RunUntil(() => failed == 4, 5f));
			Assert.False(Game.HasFastBullet || Game.HasShield);
			Assert.True(GameObject.Find("FullApp").collider.enabled);

			Do("click StoreBack", "wait 2", "click ToMonsters", "wait 2", "click Monster2");
			Assert.Equal(2, Game.SelectedCharacter);
			Assert.StartsWith("Troll", Text("MonsterDescription"));
		}

		[Fact]
		public void APaidPurchaseIsStoredAndUnlocksOnlyWhatWasBought()
		{
			Open();
			Do("click ToStore", "wait 2", "click BuyExpansion");
			// The first pack purchase fails because billing still answers unpaid.
			Assert.True(Host.RunUntil(() => failed == 1, 5f));

			// Only this test's own call makes billing answer paid.
			GoogleIAB.testAnswersPaid = true;
			Do("click BuyFastBullet");
			Assert.True(Host.RunUntil(() => Game.HasFastBullet, 5f));
			Host.Run(1f);
			Assert.False(Game.HasExpansionPack1); // the failed pack purchase left no handler behind

			Do("click BuyExpansion");
			Assert.True(Host.RunUntil(() => Game.HasExpansionPack1, 5f));
			// Reloading prefs from disk shows that the pack was saved, not only held in memory.
			PlayerPrefs.Reload();
			Assert.True(Game.HasExpansionPack1);
			Do("click StoreBack", "wait 2", "click Level2");
			Assert.Equal(2, Game.SelectedLevel);
			// Only the first attempt failed.
			Assert.Equal(1, failed);
		}

		[Fact]
		public void AnUnknownSongReturnsToTitleALaterStartShowsTheTutorialAndTheSongsBulletPageClosesOnResume()
		{
			Open();
			SongLibrary library = Object.FindObjectOfType<SongLibrary>();
			Assert.True(Host.RunUntil(() => library.Songs.Count > 1, 5f));
			SongLibrary.SongInfo song = library.Songs.Find(s => s.songID == "0002yc");
			// With the song removed, Play falls back to Title; adding it back lets the menus
			// return to LevelSelect.
			library.Songs.Remove(song);
			Do("click Play");
			RunUntilScreen("Title");
			library.Songs.Add(song);
			RunUntilScreen("LevelSelect");

			// A tutorial that ends sooner than the old fixed 5 s wait.
			TutorialController tutorial = ((GameObject)Get(Object.FindObjectOfType<Game>(), "tutorialWindow")).GetComponent<TutorialController>();
			// Fast text fading and 0.1 s animations make the tutorial end well within the wait for
			// the song.
			Set(tutorial, "textFadeSpeed", 100f);
			((AnimationClip)Get(tutorial, "slidingAnim")).length = 0.1f;
			((AnimationClip)Get(tutorial, "tappingAnim")).length = 0.1f;
			Do("click Level1", "click Play");
			Assert.True(Host.RunUntil(() => tutorial.gameObject.activeSelf, 15f));
			Assert.Equal("Sawed Up", Text("LoadingLevelName"));
			AudioSource music = null;
			Assert.True(Host.RunUntil(() => (music = GameObject.Find("MusicPlayer") != null ? GameObject.Find("MusicPlayer").audio : null) != null && music.isPlaying, 15f));
			Assert.False(tutorial.gameObject.activeSelf);

			Do("click Button - Buy Bullets");
			Host.Run(1f);
			// Opening the bullet store pauses the song.
			Assert.False(music.isPlaying);
			Assert.True(GameObject.Find("Bullet Purchase Screen") != null);
			Do("click Button - Purchase Bullets");
			Assert.True(Host.RunUntil(() => failed == 1, 5f));
			Assert.False(Game.HasFastBullet);
			Do("click Button - Resume");
			Assert.True(Host.RunUntil(() => music.isPlaying, 5f));
			// Resume restarts the song and closes the purchase screen.
			Assert.Null(GameObject.Find("Bullet Purchase Screen"));
			Assert.Empty(Host.Exceptions);
		}

		void ShowResults(int score)
		{
			Open();
			// A new SongData becomes the current song and lastGameEventsHit becomes the score,
			// then the game-over path leads to Results.
			PersistentGameplayData.currentSongData = new GameObject("CURRENT SONG").AddComponent<SongData>();
			PersistentGameplayData.currentSongData.songName = "Sample Song Two";
			PersistentGameplayData.lastGameEventsHit = score;
			Game.loadMenusSceneFromGameOver();
			RunUntilScreen("Results");
		}

		[Fact]
		public void ResultsKeepTheBestStreakUntilABetterRunAndAcrossARestart()
		{
			ShowResults(12345678);
			Assert.Equal("12,345,678", Text("ResultsScore"));
			Assert.Equal("Sample Song Two", Text("ResultsSongName"));
			Assert.Equal("Master Blaster", Text("ResultsTitle"));

			PersistentGameplayData.lastGameEventsHit = 3;
			Game.loadMenusSceneFromGameOver();
			Assert.Equal("3", Text("ResultsScore"));
			// A lower second score leaves My Best at the first run's score.
			Assert.Equal("My Best: 12345678", Text("ResultsMyBest"));

			PlayerPrefs.Reload();
			// After a reload, Score(0) still holds the best run.
			Assert.Equal(12345678, Game.Score(0));
		}

		[Fact]
		public void ThePowerUpPopupsStoreButtonGrantsTheFastBulletAndHidesItsButton()
		{
			ShowResults(3);
			Do("click GetFastBullet", "click PopupStore");
			// The popup's store button grants the bullet without any failed purchase.
			Assert.True(Game.HasFastBullet);
			Assert.Null(GameObject.Find("GetFastBullet"));
			Assert.Null(GameObject.Find("PopupTitle"));
			Assert.Equal(0, failed);
		}
	}
}

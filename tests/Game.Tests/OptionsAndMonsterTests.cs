/*
 * Drives the options, difficulty and monster screens through the running game, and builds monster
 * objects directly to check edge cases without a song. Tests issue UI commands with Do, then read
 * labels, components and PlayerPrefs. Restart imitates a new launch on the same saved data, so
 * anything the game did not write to PlayerPrefs is lost across it. Shield raises are counted by
 * subscribing CountShield to UIController.activateMonsterShield, and each test removes the handler
 * in a finally block so a failed assertion does not leave it attached for later tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class OptionsAndMonsterTests : StartTest
	{
		/// <summary>
		/// Counts shield raises while CountShield is subscribed; xUnit builds a new test class
		/// instance for each test, so the count starts at zero every time.
		/// </summary>
		int shieldCalls;
		void CountShield() { shieldCalls++; }

		/// <summary>A new launch of the program on the same saved data: the game's statics start empty again.</summary>
		void Restart()
		{
			Host.Reset();
			// Rereads the saved file, so only values the game actually saved survive the restart.
			PlayerPrefs.Reload();
			// Clearing these statics makes the next Launch rebuild the monsters and the selected
			// variety from saved data; the monster test relies on this when it checks with NotSame
			// that a new object was loaded.
			Game.Monsters = null;
			PersistentGameplayData.selectedMonsterVariety = null;
			Launch();
			RunUntilScreen("LevelSelect");
		}

		void PlayUntilTheSongRuns()
		{
			Do("click Play");
			// The MusicPlayer object appears only once the song scene loads, so Find is checked
			// for null before its audio is read; the wait gives up after 40 seconds.
			Assert.True(Host.RunUntil(() => GameObject.Find("MusicPlayer") != null && GameObject.Find("MusicPlayer").audio.isPlaying, 40f));
			// Two more seconds so play is under way before the test acts.
			Host.Run(2f);
		}

		void Shake(float strength)
		{
			// The same strength goes on x and y, so a strength of 1 gives a vector about 1.41 long
			// and 3 gives about 4.24; it lasts 0.1 s and then a quiet second follows.
			Input.acceleration = new Vector3(strength, strength, 0f);
			Host.Run(0.1f);
			Input.acceleration = Vector3.zero;
			Host.Run(1f);
		}

		[Fact]
		public void ShakeOffIsKeptAcrossARestartAndLeavesTheShieldToTheButton()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			// The wait lets the options screen store the choice before PlayerPrefs is checked.
			Do("click ToOptions", "set ShakePopup Off", "wait 1");
			Assert.Equal("Off", PlayerPrefs.GetString("ShakeEnabled"));
			Assert.False(OptionsController.ShakeEnabled);

			Restart();
			// The mode label reads Tap only if the saved Off was read back during the launch.
			Assert.Equal("Tap", Text("ShakeModeLabel"));
			Assert.Equal("Off", GameObject.Find("ShakePopup").GetComponent<UIPopupList>().selection);

			UIController.activateMonsterShield += CountShield;
			try
			{
				PlayUntilTheSongRuns();
				// With shake off, a shake raises no shield, and each press of the left shield
				// button raises it exactly once.
				Do("shake");
				Assert.Equal(0, shieldCalls);
				Do("click Button - Shield Left");
				Assert.Equal(1, shieldCalls);
			}
			finally { UIController.activateMonsterShield -= CountShield; }
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ShakeOnRaisesTheShieldAtTheSensitivityAndTheSongPlaysAtTheGameVolume()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			// Both options are set before leaving the screen, so they are already in force when
			// the song starts.
			Do("click ToOptions", "set ShakeSensitivitySlider 0.5", "set GameVolumeSlider 0.4", "click OptionsBack", "wait 1");

			UIController.activateMonsterShield += CountShield;
			try
			{
				PlayUntilTheSongRuns();
				// Compared to three decimal places.
				Assert.Equal(0.4f, GameObject.Find("MusicPlayer").audio.volume, 3);
				Assert.Equal(0, shieldCalls);    // half sensitivity: the phone at rest is no shake
				Shake(1f);
				Assert.Equal(0, shieldCalls);    // nor is a light one
				// Only the strong shake passes the threshold set by a sensitivity of 0.5.
				Shake(3f);
				Assert.True(shieldCalls > 0);
				int calls = shieldCalls;
				Do("click Button - Shield Left");
				// With shake on, pressing the button adds no raise to the count.
				Assert.Equal(calls, shieldCalls);
			}
			finally { UIController.activateMonsterShield -= CountShield; }
		}

		[Fact]
		public void RestoreDefaultsPutsEveryOptionBack()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			// Every option is moved off its default, and the three-second wait lets the menu music
			// volume follow its slider.
			Do("click ToOptions", "set GameVolumeSlider 0.2", "set MenuVolumeSlider 0.3", "set EffectsVolumeSlider 0.4",
				"set ShakeSensitivitySlider 0.5", "set ShakePopup Off", "set TapShakeSlider 0", "wait 3");
			AudioSource menuMusic = GameObject.Find("TitleMusic").audio;
			Assert.Equal(0.3f, menuMusic.volume, 2);
			Assert.Equal("Off", PlayerPrefs.GetString("ShakeEnabled"));

			Do("click RestoreDefaults", "wait 1");
			// The fallback of -1 makes a missing key fail the check instead of passing on a
			// default value.
			foreach (string key in new[] { "GamePlayVolume", "MenuVolume", "ShakeSensitivity" })
				Assert.Equal(1f, PlayerPrefs.GetFloat(key, -1f));
			// These two options are checked on their sliders rather than in PlayerPrefs.
			Assert.Equal(1f, GameObject.Find("EffectsVolumeSlider").GetComponent<UISlider>().sliderValue);
			Assert.Equal(1f, GameObject.Find("TapShakeSlider").GetComponent<UISlider>().sliderValue);
			Assert.Equal("On", GameObject.Find("ShakePopup").GetComponent<UIPopupList>().selection);
			Assert.True(OptionsController.ShakeEnabled);
			// The menu music that is already playing picks up the restored volume without a
			// restart.
			Assert.Equal(1f, menuMusic.volume, 2);
		}

		[Fact]
		public void ADifficultyButtonSavesAndHighlightsItsChoiceAlsoAfterARestartAndTheBestScoreLabelShowsItsScore()
		{
			var raised = new List<int>();
			DifficultyManager.difficultyChangeEvent listener = d => raised.Add(d);
			Launch();
			RunUntilScreen("LevelSelect");
			// Switching the label to BestScore makes it show the high score; the Easy streak of 9
			// is set so that showing the streak instead would fail the check for 100.
			GameObject.Find("BestStreakText").GetComponent<SetTextByDifficulty>().myPurpose = SetTextByDifficulty.MyPurpose.BestScore;
			PlayerPrefs.SetInt("0002yc-HighStreak-Easy", 9);
			PlayerPrefs.SetInt("0002yc-HighScore-Easy", 100);
			PlayerPrefs.SetInt("0002yc-HighScore-Medium", 200);
			PlayerPrefs.SetInt("0002yc-HighScore-Hard", 300);
			var best = new List<string>();
			System.Action read = () => best.Add(GameObject.Find("BestStreakText").GetComponent<EasyMotion2D.BitmapFontTextRenderer>().text);
			Do("click ToOptions", "click Easy"); read();
			Do("click Medium"); read();
			// The listener is attached only around the Hard click, so raised holds only that
			// change, which is reported as 2.
			DifficultyManager.DifficultyChanged += listener;
			try { Do("click Hard", "wait 1"); }
			finally { DifficultyManager.DifficultyChanged -= listener; }
			read();

			Assert.Equal(new[] { "100", "200", "300" }, best);
			Assert.Equal(new[] { 2 }, raised);
			Assert.Equal("Hard", PlayerPrefs.GetString("Difficulty"));
			Restart();
			DifficultyButtonManager buttons = GameObject.Find("DifficultyButtons").GetComponent<DifficultyButtonManager>();
			// After the restart the Hard button uses its depressed sprite as its normal image and
			// Easy keeps its normal sprite, so the saved choice is highlighted.
			Assert.Same(buttons.hardDepressed, buttons.hardButton.buttonNormalImage);
			Assert.Same(buttons.easyNormal, buttons.easyButton.buttonNormalImage);
		}

		[Fact]
		public void TheChosenMonsterShowsItsMoodAfterASongAndComesBackWithItsDataAfterARestart()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			// In this game data, Monster2 is the Troll.
			Do("click ToMonsters", "wait 1", "click Monster2", "wait 1");
			Assert.StartsWith("Troll", Text("MonsterDescription"));
			MonsterVariety troll = PersistentGameplayData.selectedMonsterVariety;
			Assert.Equal("Troll", troll.varietyName);
			// These values are set on the live selected variety, so they survive the restart only
			// if the game saves them.
			troll.currentMood = MonsterLibrary.moodTypes.Sad;
			troll.moodValue = 3;
			troll.loyalty = 5;
			troll.starCount = 7;
			troll.monsterIQScore = 2;

			Do("click MonstersDone", "wait 1");
			PlayUntilTheSongRuns();
			exSpriteFont emotion = GameObject.Find("Monster Emotion Text").GetComponent<exSpriteFont>();
			// The emotion text stays empty until the monster shows its mood, so the test waits up
			// to 10 seconds for it.
			Assert.True(Host.RunUntil(() => emotion.text != "", 10f));
			// The pattern accepts every intensity word and every sad phrase, so the check does not
			// depend on which one is picked.
			Assert.Matches("^I'm Feelin' (Very|Way|Totally|Really) Sad\n(Aww...|So sad.|Let's try again.)$", emotion.text);
			RunUntilScreen("Results", 60f);
			// The song's mood (Happy) replaces the monster's, starting again at 1.
			Assert.Equal(MonsterLibrary.moodTypes.Happy, troll.currentMood);
			Assert.Equal(1, troll.moodValue);
			// The song loaded the monster's prefab (BundleManager.GetMonsterData), which the preview animates.
			Host.Run(0.1f);
			// The short run before this line lets the preview switch to the loaded animation.
			Assert.Equal("Happy Menu", GameObject.Find("MonsterPreview").GetComponent<exSpriteAnimation>().defaultAnimation.name);

			Restart();
			MonsterVariety loaded = PersistentGameplayData.selectedMonsterVariety;
			Assert.Equal("Troll", loaded.varietyName);
			Assert.NotSame(troll, loaded);
			// All five fields are compared in one assertion, so a failure shows every value
			// together.
			Assert.Equal(new object[] { MonsterLibrary.moodTypes.Happy, 1, 5, 7, 2 },
				new object[] { loaded.currentMood, loaded.moodValue, loaded.loyalty, loaded.starCount, loaded.monsterIQScore });
			// The rank label is worked out from the loaded IQ score of 2.
			Assert.Equal("Master", Text("IQRank"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheMonsterScreenShowsTheIQAndBadgesOfEachMonsterChosenOnIt()
		{
			// The prefs file is written before Restart, so the next launch reads it as saved data;
			// selected character 3 is the Robot, whose values the screen shows first.
			System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "prefs.json"), "{\"Robot Monster IQ Score\": 7, \"Dino Monster IQ Score\": 2, " +
				"\"MonsterData_Robot\": \"s:3-1-0-00/00/00-5-NULL-\", \"Selected Character\": 3}");
			Restart();
			Do("click ToMonsters", "wait 2");
			// Robot's IQ of 7 and badge value of 5 come from the saved entries.
			Assert.Equal(new[] { "7", "5" }, new[] { Text("IQValue"), Text("BadgeValue") });
			Do("click Monster1", "wait 1");
			// Dino has an IQ entry but no MonsterData entry, so it shows a badge value of 0.
			Assert.Equal(new[] { "2", "0" }, new[] { Text("IQValue"), Text("BadgeValue") });
		}

		[Fact]
		public void ACatchPhraseIsAlwaysOneOfTheMoodsPhrasesHoweverFewThereAre()
		{
			MonsterMain monster = new GameObject("Monster").AddComponent<MonsterMain>();
			monster.sadCatchPhrases = new List<string> { "Aww..." };
			monster.happyCatchPhrases = new List<string> { "Rock on!", "Again!" };
			// The phrase is picked at random, so 300 draws test the bounds of the index: a
			// one-item list must always return its only phrase, and a two-item list must never
			// return a phrase outside it.
			for (int i = 0; i < 300; i++)
			{
				Assert.Equal("Aww...", monster.getCatchphraseForMood(MonsterLibrary.moodTypes.Sad));
				Assert.Contains(monster.getCatchphraseForMood(MonsterLibrary.moodTypes.Happy), monster.happyCatchPhrases);
			}
		}

		[Fact]
		public void AnObstacleHitWithNoClipForTheStateOrHeightPlaysNothing()
		{
			MonsterMain monster = new GameObject("Monster").AddComponent<MonsterMain>();
			// Neither state has a clip for its obstacle height; hitObstacle must do nothing, leave
			// the state as it is and throw nothing.
			monster.currentAnimationState = MonsterMain.monsterAnimationStates.slideToSide;
			monster.hitObstacle("side");
			monster.currentAnimationState = MonsterMain.monsterAnimationStates.missedEvent;
			monster.hitObstacle("high");
			Assert.Equal(MonsterMain.monsterAnimationStates.missedEvent, monster.currentAnimationState);
		}

		[Fact]
		public void ATrueWantCollectedOnTodaysDayNumberInAnEarlierMonthIsNotCoolingDown()
		{
			// The collection date shares today's day of the month but falls in an earlier month,
			// so a check on the day number alone would report a cooldown.
			MonsterVariety variety = new MonsterVariety { dayCollectedTrueWant = new System.DateTime(2000, 1, System.DateTime.Now.Day) };
			variety.Init();
			Assert.False(variety.trueWantIsCoolingDown);
		}

		[Fact]
		public void LeavingAMultiplierStateRemovesEverythingItAttached()
		{
			MonsterMain monster = new GameObject("Monster").AddComponent<MonsterMain>();
			monster.monsterSprite = monster.gameObject.AddComponent<exSprite>();
			PersistentGameplayData.selectedMonsterVariety = new MonsterVariety { varietyName = "Blob" };
			monsterMultiplierState state = monster.addMultiplierStateToMonster();
			// The state covers multiplier levels 1 to 2 and has three effect objects parented to
			// its node.
			state.multiplierRangeFloor = 1;
			state.multiplierRangeCeil = 2;
			GameObject node = monster.addNodeToMultiplierState(state).statePositionNode;
			for (int i = 0; i < 3; i++) new GameObject("Effect").transform.parent = node.transform;
			monster.currentMultiplierStateOnMonster = state;

			// Level 3 lies outside the range, and within half a second the state must remove every
			// child it attached.
			monster.currentMultiplierLevel = 3;
			Host.Run(0.5f);
			Assert.Equal(0, node.transform.childCount);
		}
	}
}

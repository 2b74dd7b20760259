/*
 * Plays level zero through the real game to check event spawning, scoring, losing, atlas release
 * and effect reuse. StartLevelZero launches the game, clicks Play and returns the
 * MusicEventHandler once its music player is playing. The song tests then call
 * Start.Program.Follow inside each RunUntil condition, so it runs on every check until the scene's
 * end transition begins. The last test builds its objects directly rather than playing a song.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class PlaySongTests : StartTest
	{
		MusicEventHandler StartLevelZero()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			Do("click Play");
			MusicEventHandler handler = null;
			// The assignment inside the condition keeps the handler found on the final check,
			// which is the one returned.
			Assert.True(Host.RunUntil(() => (handler = Object.FindObjectOfType(typeof(MusicEventHandler)) as MusicEventHandler) != null
				&& handler.musicPlayer != null && handler.musicPlayer.isPlaying, 30f));
			return handler;
		}

		[Fact]
		public void APlayerUnderTheEventsCatchesThemAllAndWins()
		{
			MusicEventHandler handler = StartLevelZero();
			// The event count is read at the start; once the song ends, nextEvent must equal it,
			// so every event was reached.
			int events = handler.currentSongData.events.Count;

			Assert.True(Host.RunUntil(() => { Start.Program.Follow(0.02f); return handler.sceneEndTransitionBegun; }, 40f));

			Assert.Equal(events, handler.currentSongData.nextEvent);
			// The failure message includes the actual number caught.
			Assert.True(PersistentGameplayData.lastGameEventsHit >= 10, "caught " + PersistentGameplayData.lastGameEventsHit);
			Assert.True(Host.RunUntil(() => Text("Perfect Song Text") == "Winner!", 5f));
			RunUntilScreen("Results");
			Assert.Equal("My Best: " + PersistentGameplayData.lastGameEventsHit, Text("ResultsMyBest"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void EventsThatPassDuringAHitchAreSkippedAndTheRestStillSpawn()
		{
			MusicEventHandler handler = StartLevelZero();
			// Moving the music 5.5 seconds ahead puts several events in the past at once; they
			// must be stepped over, and nextEvent must still reach the count.
			handler.musicPlayer.time += 5.5f; // the music runs on through a hitch in which no frame is drawn

			Assert.True(Host.RunUntil(() => { Start.Program.Follow(0.02f); return handler.sceneEndTransitionBegun; }, 40f));
			Assert.Equal(handler.currentSongData.events.Count, handler.currentSongData.nextEvent);
		}

		[Fact]
		public void ATapDuringAHoldScoresIt()
		{
			StartLevelZero();
			ComboBar combo = Object.FindObjectOfType(typeof(ComboBar)) as ComboBar;
			// Waits for the log to report a collected held event, then 0.2 s more so the hold is
			// still in progress when the tap comes.
			Assert.True(Host.RunUntil(() => { Start.Program.Follow(0.02f); return log.Contains("Held Event Collected!"); }, 20f));
			GameObject monster = GameObject.Find("Monster");
			Host.Run(0.2f);
			int score = combo.currentScore;

			Do("tap");

			Assert.True(combo.currentScore > score);
			Assert.Contains("Tap Particle Spawned", log);
			Do("move 100");
			// The monster's x must match the world x of screen point 100, to one decimal place.
			Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(100, 0, 0)).x, monster.transform.position.x, 1);
		}

		[Fact]
		public void AnEventThatReachesTheFloorEndsTheGame()
		{
			MusicEventHandler handler = StartLevelZero();
			ComboBar combo = Object.FindObjectOfType(typeof(ComboBar)) as ComboBar;

			// Moving to x 900 keeps the monster away from the events, so they reach the floor and
			// none are hit.
			Do("move 900");
			Assert.True(Host.RunUntil(() => handler.sceneEndTransitionBegun || GameObject.Find("Perfect Song Text").GetComponent<exSpriteFont>().text == "Game Over!", 30f));

			Assert.Equal(0, combo.hitEvents);
			Assert.True(RippleBlast.activated, "the ripple grows from where the event landed");
			RunUntilScreen("Results");
			Host.Run(1.5f);
			// Unity's overloaded equality makes a destroyed object compare equal to null, so this
			// holds once the song scene has been unloaded.
			Assert.True(handler == null, "the song scene is gone");
		}

		[Fact]
		public void TheNextSongsIconAtlasReleasesTheLastOne()
		{
			StartLevelZero();
			// References to the first atlas are kept so that, after the next song builds its own,
			// they can be checked as destroyed under Unity's null comparison.
			Texture2D image = DynamicAtlasGenerator.targetAtlas.atlasImage;
			Material material = DynamicAtlasGenerator.targetAtlas.atlasMaterial;
			Do("click Button - Pause", "click Button - Menu");
			RunUntilScreen("LevelSelect");
			Do("click Play");
			Assert.True(Host.RunUntil(() => DynamicAtlasGenerator.targetAtlas.atlasImage != image, 30f));
			Assert.True(image == null && material == null, "the last song's atlas texture and material are destroyed");
		}

		/// <summary>Effects that arm on enable, from a scene that loads at time 0 and from a pool; the trail picked for a hold.</summary>
		[Fact]
		public void EffectsRunFromTheFirstFrameOnEachReuseAndOverEveryTrail()
		{
			Animation glow = null;
			// Host.Load builds the scene at time 0 with one multiplier state whose five-second
			// glow is registered with the activator.
			Host.Load(() =>
			{
				GameObject state = new GameObject("Multiplier State");
				glow = state.AddComponent<Animation>();
				glow.clip = new AnimationClip { name = "Glow", length = 5f };
				new GameObject("Multiplier States").AddComponent<MultiplierStateRandomActivator>().animationObjectList.Add(state);
			});
			GameObject shot = new GameObject("Shot");
			shot.AddComponent<AutoDestruct>().lifeTime = 1f;
			int returned = 0;
			// The return hook is replaced so it counts returns and deactivates the object; it is
			// reset in the finally block.
			AutoDestruct.returnBullet = go => { returned++; go.SetActive(false); };
			try
			{
				// 1.1 s is past the one-second lifetime, so the shot is returned; reactivating it
				// must restart its timer for the second return, which makes 2 in all.
				Host.Run(1.1f);
				shot.SetActive(true);
				Host.Run(1.1f);
			}
			finally { AutoDestruct.returnBullet = null; }
			// The glow must still be playing after 2.2 s of its five-second clip.
			Assert.True(glow.isPlaying);
			Assert.Equal(2, returned);

			new GameObject("EventHandler");
			TrailController controller = new GameObject("Trails").AddComponent<TrailController>();
			controller.trails = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject trail = new GameObject("Trail " + i);
				trail.AddComponent<TrailCollisionDetector>();
				trail.AddComponent<MeshRenderer>();
				controller.trails[i] = trail.transform;
			}
			var chosen = new System.Collections.Generic.HashSet<Transform>();
			// Twenty picks over three trails must choose every trail at least once.
			for (int i = 0; i < 20; i++) { controller.GenerateTrail(null, 1f); chosen.Add(controller.chosenTrailObj); }
			Assert.Equal(3, chosen.Count);
		}
	}
}

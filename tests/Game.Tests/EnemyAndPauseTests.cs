/*
 * Plays level 1 through the built game with a held finger and checks enemies, their shots, the
 * bought shield and the pause menu against song time, plus two scenes built by hand for an
 * explosion and for the level script's block timing. Steer is the shared piece: on each step of
 * Host.RunUntil it picks a lane from what is falling and holds the mouse there. SteerUntil and
 * SteerUntilAShot wrap it, so every wait during a song keeps the player steering. The song tests
 * go Launch, LevelSelect, PlayLevel1, then steer; the lane field carries the chosen lane from step
 * to step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>Enemies, their bullets, the shield and the pause menu during a song (level 1: a mine, then shooters, then a repeat).</summary>
	public class EnemyAndPauseTests : StartTest
	{
		/// <summary>
		/// Null until the song's MusicPlayer exists and again once it is gone, as after quitting to
		/// the menu; the tests read Music.time as the song clock.
		/// </summary>
		static AudioSource Music { get { GameObject m = GameObject.Find("MusicPlayer"); return m != null ? m.audio : null; } }

		/// <summary>
		/// World x of the finger; kept between steps so Steer falls back to it when nothing is
		/// falling or when every candidate lane is blocked.
		/// </summary>
		float lane;

		/// <summary>The player's finger: under the lowest falling event (or a shot, if chasing them), in a lane that no obstacle
		/// (landing before the shot) and, if not chasing, no shot is about to reach.</summary>
		void Steer(bool chaseShots)
		{
			GameObject cam = GameObject.Find("Main Gameplay Camera");
			// Without the gameplay camera there is no world-to-screen mapping, so the finger is
			// left where it is.
			if (cam == null) return;
			var falling = Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.tag == "Word" && c.transform.position.y > -62f && c.transform.position.y < 220f).ToList();
			GameObject shot = chaseShots ? GameObject.Find("NormalBullet") : null;
			// Obstacles count only below this height: below the chased shot, which they would hit
			// first, or else below y 80.
			float below = shot != null ? shot.transform.position.y : 80f;
			var obstacles = falling.Where(c => c.transform.parent.GetComponent<ObstacleEvent>() != null && c.transform.position.y < below).Select(c => c.transform).ToList();
			// Shots with y between -100 and 40 (within 70 of y -30) are dodged; none are dodged
			// while chasing.
			var shots = chaseShots ? new List<Transform>() : Object.FindObjectsOfType<BulletBehaviors>().Where(b => Mathf.Abs(b.transform.position.y + 30f) < 70f).Select(b => b.transform).ToList();
			var word = falling.Where(c => c.transform.parent.GetComponent<ObstacleEvent>() == null && c.transform.position.y > -45f).OrderBy(c => c.transform.position.y).FirstOrDefault();
			float want = shot != null ? shot.transform.position.x : word != null ? word.transform.position.x : lane;
			// Candidates are the wanted x, 60 either side of it and four fixed lanes. Each must be
			// at least 72 from every obstacle and 66 from every shot; the one nearest want wins,
			// and the old lane stays if none qualify. With want 0 and one obstacle at x 30, the
			// candidates 0, 60, -30 and 30 fail, leaving -60, -105 and 105, so the finger goes to
			// -60.
			lane = new[] { want, want - 60f, want + 60f, -105f, -30f, 30f, 105f }
				.Where(x => obstacles.All(o => Mathf.Abs(o.position.x - x) >= 72f) && shots.All(b => Mathf.Abs(b.position.x - x) >= 66f))
				.OrderBy(x => Mathf.Abs(x - want)).DefaultIfEmpty(lane).First();
			// Only the lane's screen x is computed; the screen y is fixed at 100, and button 0
			// stays held so the finger remains down.
			Input.MoveMouse(new Vector3(cam.GetComponent<Camera>().WorldToScreenPoint(new Vector3(lane, 0f, 0f)).x, 100f, 0f));
			Input.SetMouseButton(0, true);
		}

		bool SteerUntil(System.Func<bool> done, float seconds, bool chaseShots = false)
		{
			// Steer runs before done inside the same predicate, so each step that Host.RunUntil
			// takes also moves the finger.
			return Host.RunUntil(() => { Steer(chaseShots); return done(); }, seconds);
		}

		void PlayLevel1()
		{
			Do("click Level1", "click Play");
			// Allows up to 40 s for loading before the song must be playing.
			Assert.True(Host.RunUntil(() => Music != null && Music.isPlaying, 40f), "the song did not start");
		}

		[Fact]
		public void EnemiesComeOnTheirBlockTimesAndAShotThatReachesTheMonsterCostsAMiss()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			PlayLevel1();
			float mineAt = 0, shooterAt = 0;
			Vector3 lastShot = Vector3.zero;
			// chaseShots is true here, so the finger follows the shot and lets it reach the
			// monster; the first song time at which a MINE and a SHOOTER exist is recorded.
			SteerUntil(() =>
			{
				if (Screen == "Results") return true;
				foreach (EnemyBehaviors e in Object.FindObjectsOfType<EnemyBehaviors>())
				{
					if (e.name == "MINE" && mineAt == 0) mineAt = Music.time;
					if (e.name == "SHOOTER" && shooterAt == 0) shooterAt = Music.time;
				}
				GameObject shot = GameObject.Find("NormalBullet");
				// The shot's position stops updating once the player is stunned, so lastShot is
				// where the shot was at the hit.
				if (shot != null && MusicEventHandler.stunnedAtTime < 0f) lastShot = shot.transform.position;
				return false;
			}, 40f, true);

			Assert.InRange(mineAt, 8f, 8.2f);     // the mine block: its one spawn at 8 s
			Assert.InRange(shooterAt, 8f, 8.2f);  // the shooter block follows at once
			Assert.InRange(lastShot.y, -55f, 5f); // the shot flew down to the monster (y -30) ...
			Assert.True(MusicEventHandler.stunnedAtTime > 0f); // ... which CollectEventObject stunned, and the miss ended the song
			Assert.Equal("Results", Screen);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheBoughtShieldComesOnByShakeAndRunsOut()
		{
			// Billing answers paid only for this test; the finally sets the static flag back so
			// later tests see unpaid purchases.
			GoogleIAB.testAnswersPaid = true;
			try
			{
				Launch();
				RunUntilScreen("LevelSelect");
				Do("click ToStore", "wait 1", "click BuyShield");
				Host.Run(1f);
				Assert.True(Game.HasShield);
				Do("click StoreBack", "wait 1");
				PlayLevel1();
				MonsterMain monster = Object.FindObjectOfType<MonsterMain>();
				// Steers past 9 s, after the 8 s enemy blocks have begun, then shakes the shield
				// on.
				SteerUntil(() => Music.time > 9f, 20f);
				Do("shake");
				Assert.True(monster.shieldIsActive);
				Assert.True(GameObject.Find("Shield") != null);

				float on = Time.time;
				var shots = new List<float>();
				// seen keeps each bullet only once, so shots holds the time at which each new
				// bullet first appeared.
				var seen = new HashSet<BulletBehaviors>();
				SteerUntil(() =>
				{
					foreach (BulletBehaviors b in Object.FindObjectsOfType<BulletBehaviors>())
						if (seen.Add(b)) shots.Add(Time.time);
					return !monster.shieldIsActive;
				}, 25f);
				Assert.InRange(Time.time - on, 19f, 21f); // the 20 s charge ran out
				Assert.Null(GameObject.Find("Shield"));
				Assert.True(shots.Count >= 2);
				Assert.True(shots[1] - shots[0] > 2.9f, "the first shooter shot again after " + (shots[1] - shots[0]) + " s, not timeBetweenShots (3 s)");

				Assert.Empty(Host.Exceptions);
			}
			finally { GoogleIAB.testAnswersPaid = false; }
		}

		[Fact]
		public void ThePauseMenuResumesAfterACountdownShowsHelpRestartsAndQuitsWithoutProgress()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			PlayLevel1();
			SteerUntil(() => Music.time > 9f, 20f);
			Do("click Button - Pause");
			float pausedAt = Music.time;
			// During a 2 s pause Music.time must stay exactly where the pause left it.
			Host.Run(2f);
			Assert.False(Music.isPlaying);
			Assert.Equal(pausedAt, Music.time);

			Do("click Button - Help");
			Assert.NotNull(GameObject.Find("Help Text"));
			Do("click Button - Close Help");
			Assert.Null(GameObject.Find("Help Text"));

			Do("click Button - Resume");
			var countdown = new List<string>();
			// Each label text is added only when it differs from the last, so the list holds the
			// countdown in order; the wait ends when the music plays again.
			Assert.True(Host.RunUntil(() => { string c = Text("Pause Resume Countdown"); if (countdown.LastOrDefault() != c) countdown.Add(c); return Music.isPlaying; }, 5f));
			Assert.Equal(new[] { "3", "2", "1", "" }, countdown);
			// The song resumes within 0.2 s of the pause point, so the time spent paused is not
			// skipped.
			Assert.InRange(Music.time, pausedAt, pausedAt + 0.2f);
			SteerUntil(() => Music.time > 10f, 5f);
			var subColliders = Object.FindObjectsOfType<EnemyBehaviors>().Where(e => e.isSubColliderForBullets).ToList();
			Assert.NotEmpty(subColliders);
			// Each sub-collider must sit exactly on its parent enemy after the resume.
			Assert.All(subColliders, e => Assert.Equal(e.transform.parent.position, e.transform.position)); // they stay on their enemies

			// Restart: the song from its start, a clean score, one pool of ten enemies and the level script loaded once more.
			Assert.True(Object.FindObjectOfType<ComboBar>().currentScore > 0);
			// Counts the level-script downloads so far; the restart must add exactly one.
			int loads = log.Count(l => l.Contains("DOWNLOADING LEVEL SCRIPT"));
			Do("click Button - Pause", "click Button - Restart");
			Assert.True(SteerUntil(() => Music.isPlaying, 5f));
			Assert.True(Music.time < 1f);
			Assert.Equal(0, Object.FindObjectOfType<ComboBar>().currentScore);
			// The true argument includes inactive enemies, so the whole pool is counted, with
			// sub-colliders left out.
			Assert.Equal(10, GameObject.Find("Gameplay Container").GetComponentsInChildren<EnemyBehaviors>(true).Count(e => !e.isSubColliderForBullets));
			Assert.Equal(loads + 1, log.Count(l => l.Contains("DOWNLOADING LEVEL SCRIPT")));
			Assert.True(SteerUntil(() => GameObject.Find("MINE") != null, 10f)); // enemies come again on the block times
			Assert.InRange(Music.time, 8f, 8.2f);

			// Quit: level select, and the song counts for nothing.
			Do("click Button - Pause", "click Button - Menu");
			Host.Run(5f);
			Assert.Equal("LevelSelect", Screen);
			Assert.Null(Music);
			// Quitting stores no play count for the song and leaves Total Score at 0.
			Assert.False(PlayerPrefs.HasKey("0002yc-PlayCount"));
			Assert.Equal(0, PlayerPrefs.GetInt("Total Score", 0));
			Assert.True(Object.FindObjectOfType<MenuMusic>().enabled);
			Assert.Empty(Host.Exceptions);
		}

		/// <summary>
		/// Counts the objectCaptured messages that the word receives.
		/// </summary>
		class Captures : MonoBehaviour { public int count; void objectCaptured() { count++; } }

		[Fact]
		public void AnExplosionCapturesAWordItsRaysCross()
		{
			GameObject cam = new GameObject("Main Gameplay Camera");
			cam.transform.position = new Vector3(0f, 0f, -500f);
			// An orthographic size of half the screen height makes the view exactly one screen
			// tall, so one world unit is one pixel and the 160-wide sprite is 160 pixels wide.
			cam.AddComponent<Camera>().orthographicSize = UnityEngine.Screen.height / 2f;
			GameObject explosion = new GameObject("Explosion");
			explosion.AddComponent<BoxCollider>().isTrigger = true;
			ExplosionAnimationController controller = explosion.AddComponent<ExplosionAnimationController>();
			controller.mySprite = explosion.AddComponent<exSprite>();
			controller.mySprite.width = controller.mySprite.height = 160f;
			controller.activeColor = Color.white;
			explosion.SendMessage("SetEnergy", 1f);
			GameObject word = new GameObject("Word");
			word.tag = "Word";
			word.transform.position = new Vector3(-40f, 0f, 0f);
			// The 4000-deep box meets the rays whatever their z; at x -40 the word sits within the
			// explosion's 160-wide sprite.
			word.AddComponent<BoxCollider>().size = new Vector3(20f, 20f, 4000f);
			Captures captures = word.AddComponent<Captures>();

			Host.Run(0.1f);
			Assert.True(captures.count > 0, "the middle ray, from the explosion's left edge, crosses the word");
		}

		/// <summary>Steers clear of shots until a new one flies; its song time.</summary>
		float SteerUntilAShot()
		{
			// Bullets already flying are recorded first, so only a bullet that appears afterwards
			// ends the wait.
			var before = new HashSet<BulletBehaviors>(Object.FindObjectsOfType<BulletBehaviors>());
			Assert.True(SteerUntil(() => Object.FindObjectsOfType<BulletBehaviors>().Any(b => !before.Contains(b)), 20f), "no shot came");
			return Music.time;
		}

		[Fact]
		public void AShooterPausedBetweenShotsHoldsItsShotTimerAndDoesNotShootOnResume()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			PlayLevel1();
			float shot = SteerUntilAShot();
			EnemyBehaviors shooter = Object.FindObjectsOfType<EnemyBehaviors>().Single(e => e.name == "SHOOTER" && !e.isSubColliderForBullets);
			// Shots so far, counted in the log; the count must not grow across the pause and the
			// half second after it.
			int shots = log.Count(l => l.Contains("SHOOTING AT PLAYER!"));
			Do("click Button - Pause", "wait 5", "click Button - Resume");
			Assert.True(Host.RunUntil(() => Music.isPlaying, 5f));
			// The condition never ends the wait, so the finger keeps steering for the full 0.5 s.
			SteerUntil(() => false, 0.5f);
			Assert.Equal(shots, log.Count(l => l.Contains("SHOOTING AT PLAYER!")));
			// Example: a shot at song time 9.0 and song time 9.6 now need Time.time − lastShotTime
			// to be near 0.6, although the 5 s pause and the countdown also passed on Time.time.
			Assert.InRange(Time.time - shooter.lastShotTime, Music.time - shot - 0.1f, Music.time - shot + 0.1f); // song time, not the pause
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ARestartLeavesNoShotInFlight()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			PlayLevel1();
			SteerUntilAShot();
			Do("click Button - Pause", "click Button - Restart");
			// Checked straight after Restart, before any frame runs.
			Assert.Empty(Object.FindObjectsOfType<BulletBehaviors>());
			Host.Run(3f);
			// Three seconds later no shot left over from before the restart has ended the game,
			// and no play has been counted.
			Assert.NotEqual("Game Over!", Text("Perfect Song Text"));
			Assert.False(PlayerPrefs.HasKey("0002yc-PlayCount"));
			Assert.Empty(Host.Exceptions);
		}

		/// <summary>The level script's blocks as GamePlayEventController steps through them while a (long) song plays.</summary>
		[Fact]
		public void BlocksFollowEachOtherRepeatEvenlyAndTheLastOneGoesOn()
		{
			AudioSource music = new GameObject("MusicPlayer").AddComponent<AudioSource>();
			// A silent mono clip of 120 s at 44100 samples a second outlasts the 60 s run.
			music.clip = AudioClip.Create("long song", 44100 * 120, 1, 44100, false, false);
			new GameObject("Main Gameplay Camera").AddComponent<Camera>();
			GamePlayEventController controller = new GameObject("GAME EVENT CONTROLLER").AddComponent<GamePlayEventController>();

			// Level 1: mine block to 8 s, shooter block to 22 s, then a repeat of both.
			Game.SelectedLevel = 1;
			controller.SendMessage("gameplayBegun");
			music.Play();
			var shooterBlockStarts = new List<float>();
			// last starts at 0, so block 1 counts on the first step it appears; a start is
			// recorded only when the index changes into 1.
			int last = 0;
			Host.RunUntil(() =>
			{
				if (controller.curLevelBlockIndex == 1 && last != 1) shooterBlockStarts.Add(music.time);
				last = controller.curLevelBlockIndex;
				return false;
			}, 60f);
			// If the first start is near 8 s, 23 s passes put the next two near 31 and 54 s, and a
			// fourth would come after the 60 s run.
			Assert.Equal(3, shooterBlockStarts.Count); // each pass takes the same 23 s
			Assert.InRange(shooterBlockStarts[1] - shooterBlockStarts[0], 22f, 24f);
			Assert.InRange(shooterBlockStarts[2] - shooterBlockStarts[1], 22f, 24f);

			// Level 0: one block that ends at 30 s; the song goes on past it.
			Game.SelectedLevel = 0;
			controller.SendMessage("gameplayBegun");
			music.Play();
			Host.Run(40f);
			// After 40 s the single block is still current; the index does not go past the last
			// block.
			Assert.Equal(0, controller.curLevelBlockIndex);

			// Level 2 on a comma-decimal device: the catalog's "1.5" is still one and a half seconds.
			OnACommaDecimalDevice(() =>
			{
				controller.StartCoroutine(controller.LoadLevelScript("2"));
				Assert.True(Host.RunUntil(() => controller.blockList.Count == 3, 5f));
			});
			// The first block's time must be 1.5 even though the script was parsed while de-DE was
			// the current culture.
			Assert.Equal(1.5f, controller.blockList[0].timeToActivate);
			Assert.Empty(Host.Exceptions);
		}
	}
}

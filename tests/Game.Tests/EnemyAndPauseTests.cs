using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace GameTests
{
	public class EnemyAndPauseTests : StartTest
	{
		readonly ITestOutputHelper output;
		public EnemyAndPauseTests(ITestOutputHelper output) { this.output = output; }

		/// <summary>Puts the finger under the lowest falling event, in a lane that no falling obstacle is about to reach.</summary>
		static float lane;
		static bool Steer()
		{
			if (GameObject.Find("Main Gameplay Camera") == null) return false;
			var falling = UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
				.Where(c => c.gameObject.tag == "Word" && c.transform.position.y > -62f && c.transform.position.y < 220f).ToList();
			var obstacles = falling.Where(c => c.transform.parent.GetComponent<ObstacleEvent>() != null && c.transform.position.y < 80f).ToList();
			var word = falling.Where(c => c.transform.parent.GetComponent<ObstacleEvent>() == null && c.transform.position.y > -45f).OrderBy(c => c.transform.position.y).FirstOrDefault();
			float want = word != null ? word.transform.position.x : lane;
			float best = new[] { want, want - 60f, want + 60f, -105f, -30f, 30f, 105f }.Where(x => obstacles.All(o => Mathf.Abs(o.transform.position.x - x) >= 72f))
				.OrderBy(x => Mathf.Abs(x - want)).DefaultIfEmpty(want).First();
			lane = best;
			Input.MoveMouse(new Vector3(GameObject.Find("Main Gameplay Camera").GetComponent<Camera>().WorldToScreenPoint(new Vector3(best, 0f, 0f)).x, 100f, 0f));
			Input.SetMouseButton(0, true);
			return false;
		}

		[Fact]
		public void Explore()
		{
			Launch();
			RunUntilScreen("LevelSelect");
			Do("click Level1", "click Play");
			ComboBar.gameOver += () => log.Add("GAMEOVER at music " + GameObject.Find("MusicPlayer").audio.time + " monster " + GameObject.Find("Monster").transform.position + " obstacles " + string.Join(";", UnityEngine.Object.FindObjectsOfType(typeof(ObstacleEvent)).Cast<ObstacleEvent>().Select(o => o.transform.position.ToString() + "/" + o.transform.GetChild(0).position)) + Environment.StackTrace);
			Host.RunUntil(() => { Steer(); if (Host.frameCount % 5 == 0 && GameObject.Find("Monster") != null) log.Add("T " + Time.time + " mouse " + Input.mousePosition + " monster " + GameObject.Find("Monster").transform.position + " ripple " + RippleBlast.activated + GameObject.Find("RippleObject").transform.position + GameObject.Find("RippleObject").transform.localScale + " enemies " + string.Join(";", UnityEngine.Object.FindObjectsOfType(typeof(EnemyBehaviors)).Cast<EnemyBehaviors>().Select(e => e.name + e.transform.position + e.collider.enabled))); return false; }, 60f);
			System.IO.File.WriteAllLines("/tmp/explore.log", log.Where(l => !l.Contains("METRICS")));
			foreach (var e in Host.Exceptions) output.WriteLine(e.ToString());
			output.WriteLine(Start.Program.Show());
		}
	}
}

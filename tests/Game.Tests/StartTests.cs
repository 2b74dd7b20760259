/*
 * Runs one launch from the title screen to a playing song, checking that a doubled Play tap is
 * refused, that the song and its icon atlas load, and that events are falling in the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class StartTests : StartTest
	{
		[Fact]
		public void TheStartRunsFromTheTitleToASongWithEventsFalling()
		{
			Launch();
			Assert.Equal("Title", Screen);
			RunUntilScreen("LevelSelect");

			// Once Level Select has faded in, a second tap comes while the camera is still fading out of it.
			Do("wait 1", "click Play", "click Play");
			// The second Play tap arrives while the level is still changing, so it must be refused
			// with this log line.
			Assert.Contains("Cannot start a level while waiting for it to finish changing.", log);
			RunUntilScreen("Loading");
			AudioSource music = null;
			Assert.True(Host.RunUntil(() => (music = GameObject.Find("MusicPlayer") != null ? GameObject.Find("MusicPlayer").audio : null) != null && music.isPlaying, 30f));
			// Five more seconds of play, so the music time must be past 4.
			Host.Run(5f);

			Assert.True(music.time > 4f);
			Assert.Equal("Song loaded", Text("LoadingStatusText"));
			// Icons between -50 and 200 in world y count as falling.
			var falling = Object.FindObjectsOfType(typeof(TextBubble_IconController)).Cast<TextBubble_IconController>()
				.Where(e => e.transform.position.y < 200f && e.transform.position.y > -50f);
			Assert.NotEmpty(falling);
			MusicEventHandler handler = Object.FindObjectOfType(typeof(MusicEventHandler)) as MusicEventHandler;
			Assert.Contains("drum", handler.songIconAtlasData.imageLookupNames);
			Assert.Equal("song0002yc", music.clip.name);
			Assert.NotNull(GameObject.Find("Monster").GetComponent<MonsterMain>());
			Assert.Empty(Host.Exceptions);
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>Facebook, scores server and leaderboard; sharing, links and metrics.</summary>
	public class SocialAndMetricsTests : StartTest
	{
		const string Me = "100000000000001";

		public SocialAndMetricsTests()
		{
			// What a new run of the program starts with (these are static in the game).
			FacebookUserController.id = string.Empty;
			FacebookUserController.friends.Clear();
			FacebookUserController.fbFriends.Clear();
			Metrics.metrics.Clear();
			Metrics.isSending = false;
		}

		public override void Dispose()
		{
			FacebookAndroid.logout(); // the Facebook stand-in's session outlives Host.Reset
			Application.reachability = null;
			base.Dispose();
		}

		List<string> Lines(string start) { lock (log) return log.Where(l => l.StartsWith(start)).ToList(); }

		[Fact]
		public void LoginFromOptionsSubmitsTheBestAndTheResultsLeaderboardListsFriendsUntilLogout()
		{
			Launch(withServers: true);
			RunUntilScreen("LevelSelect");
			Do("click ToOptions", "wait 1", "click Facebook");
			Assert.True(Host.RunUntil(() => FacebookUserController.Instance.isLoggedIntoServer, 10f));
			Assert.Equal("Logout", Text("FacebookLabel"));
			Assert.Null(GameObject.Find("FacebookPromptText"));

			Do("click OptionsBack", "wait 1", "click Play");
			RunUntilScreen("Results", 120f);
			Assert.True(Host.RunUntil(() => Lines("Completed Login to Facebook").Count > 0, 10f));
			Host.Run(3f);

			Assert.Equal(PlayerPrefs.GetInt("Level-0-HighStreak-", 0), servers.Players[Me].scores[0]);
			AssertBoardListsTheFriends();

			Do("click ResultsNext", "wait 1", "click ToOptions", "wait 1", "click Facebook");
			Host.Run(2f);
			Assert.Equal("Connect", Text("FacebookLabel"));
			// The board refreshes when the camera next arrives at a screen.
			Do("click OptionsBack", "wait 1");
			Leaderboard board = (Leaderboard)Object.FindObjectOfType(typeof(Leaderboard));
			Assert.False(board.leaderboardContainer.activeSelf);
			Assert.True(board.facebookLoginButton.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		/// <summary>The Results leaderboard's shown rows: the friends with their level-1 scores and the player with the best
		/// streak (if any), ranked by score.</summary>
		static void AssertBoardListsTheFriends()
		{
			// stubs/Server/players.json: Alex has 5 and Jo 1 on level 1; Priya is unknown to the server.
			var expected = new Dictionary<string, int> { { "Alex", 5 }, { "Jo", 1 } };
			int best = PlayerPrefs.GetInt("Level-0-HighStreak-", 0);
			if (best > 0) expected["Sam"] = best;
			Leaderboard board = (Leaderboard)Object.FindObjectOfType(typeof(Leaderboard));
			var rows = board.leaderboardObjects.Where(r => r.activeSelf).Select(r => new {
				name = r.transform.FindChild("Name").GetComponent<UILabel>().text,
				score = int.Parse(r.transform.FindChild("Score").GetComponent<UILabel>().text) }).ToList();
			Assert.Equal(expected.OrderBy(p => p.Key), rows.ToDictionary(r => r.name, r => r.score).OrderBy(p => p.Key));
			Assert.Equal(rows.Select(r => r.score).OrderByDescending(s => s), rows.Select(r => r.score));
		}

		[Fact]
		public void ALoginOnResultsBringsTheFriendsToTheLeaderboard()
		{
			Launch(withServers: true);
			RunUntilScreen("LevelSelect");
			Do("click Play");
			RunUntilScreen("Results", 120f);
			Do("click LeaderboardLogin");
			Assert.True(Host.RunUntil(() => Lines("Completed Login to Facebook").Count > 0, 10f));
			Host.Run(1f);
			AssertBoardListsTheFriends();
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ScoresGoToTheServerAndFriendsKeepTheScoresItReturns()
		{
			servers = Start.Program.StartServers();
			FacebookUserController user = null;
			Host.Load(() => {
				user = new GameObject("FacebookUserController").AddComponent<FacebookUserController>();
				new GameObject("FacebookLoginDialog").AddComponent<FacebookLoginDialog>();
			});
			// Without a signed-in user and id the check for friends cancels instead of waiting for ever.
			user.CheckServerForFriends();
			Host.Run(1.5f); // LoginSucceeded ignores a sign-in in the first second of its clock
			Assert.Single(Lines("Not signed in to facebook or id is null or empty"));

			Object.FindObjectOfType<FacebookLoginDialog>().OpenWindow();
			Assert.True(Host.RunUntil(() => user.isLoggedIntoServer, 10f));
			PlayerPrefs.SetInt("Level-1-HighStreak-", 7);
			FacebookUserController.SubmitScores();
			Assert.True(Host.RunUntil(() => Lines("Submit Scores was SUCCESSFUL").Count > 0, 10f));
			Assert.Equal(new[] { 0, 7, 0, 0 }, servers.Players[Me].scores);

			FacebookUserController.GetFacebookFriends();
			Assert.True(Host.RunUntil(() => Lines("Friends List Rebuilt").Count > 0, 10f));
			var friends = FacebookUserController.friends.ToDictionary(f => f.name, f => f.scores);
			Assert.Equal(new[] { "Alex Moreno", "Jo Tanaka" }, friends.Keys.OrderBy(n => n));
			Assert.Equal(new[] { 5, 9, 0, 0 }, friends["Alex Moreno"]);
			Assert.Equal(new[] { 1, 3, 0, 0 }, friends["Jo Tanaka"]);
		}

		[Fact]
		public void SharesPrintTheirMessagesLinksOpenAndEveryMetricReachesTheStatsServer()
		{
			Launch(withServers: true);
			RunUntilScreen("LevelSelect");
			Do("click Play");
			RunUntilScreen("Results", 120f);
			string streak = "Streak: " + PlayerPrefs.GetInt("Level-0-HighStreak-", 0);

			Do("click ShareText", "click Challenge", "click ShareSong", "click ChallengeSong", "click ArtistPage", "click ArtistiTunes", "click ResultsNext", "wait 1", "click MoreGames");
			List<string> sms = Lines("SMS composer opened");
			Assert.Equal(4, sms.Count);
			Assert.All(sms, m => Assert.True(m.Contains("Sample Song Two") && m.Contains("Sample Artist"), m));
			Assert.Contains(streak, sms[1]);
			Assert.Contains(streak, sms[3]);
			Assert.Equal(new[] { "https://www.facebook.example/sampleartist", "https://itunes.example/sample-song-two",
				"https://www.studio.example/moreGames.php" }, Host.OpenedUrls);

			Assert.True(Host.RunUntil(() => Metrics.metrics.Count == 0 && !Metrics.isSending, 10f));
			Assert.Equal(new[] { "Played=0002yc", "Facebook=yc", "iTunes=yc" }, servers.Metrics.Select(m => m.key + "=" + m.value));
			Assert.Equal("", PlayerPrefs.GetString("Saved Metrics"));

			Do("click ToOptions", "wait 1", "click Twitter");
			Assert.Equal("Logout", Text("TwitterLabel"));
			Do("click Twitter");
			Assert.Equal("Connect", Text("TwitterLabel"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheMetricsQueueIsKeptOfflineRestoredAfterARestartAndEachRecordSentOnce()
		{
			servers = Start.Program.StartServers();
			Application.reachability = NetworkReachability.NotReachable;
			Host.Load(() => new GameObject("Song Library").AddComponent<SongLibrary>());
			Metrics.SongPlayed("0001yc");
			Host.Run(1f);
			Assert.Empty(Lines("METRICS")); // no send is started while the network is unreachable
			Assert.Equal("Played=0001yc", PlayerPrefs.GetString("Saved Metrics"));

			// A restart: a new scene, an empty queue in memory, the same PlayerPrefs file, the network back.
			Host.Reset();
			Metrics.metrics.Clear();
			PlayerPrefs.Reload();
			Application.reachability = null;
			Host.Load(() => new GameObject("Song Library").AddComponent<SongLibrary>());
			Host.Step();
			Assert.True(Metrics.isSending);
			Metrics.LevelStarted("1"); // queued while the first send is on its way
			Assert.True(Host.RunUntil(() => servers.Metrics.Count == 2 && !Metrics.isSending, 10f));
			Host.Run(0.5f);

			Assert.Equal(new[] { "Played=0001yc", "LevelStarted=1" }, servers.Metrics.Select(m => m.key + "=" + m.value));
			Assert.Empty(Metrics.metrics);
			Assert.Equal("", PlayerPrefs.GetString("Saved Metrics"));
		}
	}
}

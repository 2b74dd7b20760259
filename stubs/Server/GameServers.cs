// Stands in for the game's servers: the scores server (https://www.game-scores.example/mm/game/fb.php,
// called by FacebookUserController) and the stats server (http://stats-host.example/mm/mtrc.php,
// called by Metrics). One HttpListener on 127.0.0.1 serves both paths; the engine stand-in's WWW
// host setting points those host names here. It keeps what it is sent in memory and answers from it,
// and prints each score submission and metrics record that it keeps.
// The scores server starts with the players it already knows (the other players, such as the player's
// friends): read at Start from the file in the environment variable GAME_SERVERS_PLAYERS, or else from
// stubs/Server/players.json next to the repo's Assets folder, as a list of entries in the form that
// checkForFriends answers with: [{"fbUserID":ID,"lastActive":"yyyy-MM-dd HH:mm:ss","level1":n,...,"level4":n}].
//
// /mm/game/fb.php (answers are JSON, as FacebookUserController parses them):
//   GET  ?userLogin=ID               registers the player ID (if new, with zero scores), marks it
//                                    active; {"success":true,"scores":{"level1":n,...,"level4":n}}
//   POST checkForFriends=ID|ID|...   {"success":true,"friendList":[{"fbUserID","lastActive","level1".."level4"}]}
//                                    for the IDs the server knows; "friendList" is left out when none is known
//   POST getScores={"list":[ID,...]} {"success":true,"scores":[ same entries ]}; "scores" left out when none
//   GET  ?submitScore={"fbUserID":ID,"scores":{"level1":n,...}}  keeps each level's best score,
//                                    marks the player active; {"success":true}
//   Anything else: {"success":false,"error":"..."}.
//   lastActive is written as "yyyy-MM-dd HH:mm:ss" (UTC), which DateTime.Parse reads.
// /mm/mtrc.php?KEY=VALUE&KEY=VALUE...&pl=PLAYERID: keeps each KEY=VALUE as a metrics record of
//   that player, in order; answers "OK" with the count stored.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JsonFx.Json;

namespace Server
{
	/// <summary>One player's record on the scores server.</summary>
	public class PlayerScores
	{
		public string fbUserID;
		/// <summary>Best score of level1..level4 (index 0..3).</summary>
		public int[] scores = new int[4];
		public DateTime lastActive;

		public PlayerScores Copy()
		{
			PlayerScores copy = new PlayerScores();
			copy.fbUserID = fbUserID;
			copy.scores = (int[])scores.Clone();
			copy.lastActive = lastActive;
			return copy;
		}
	}

	/// <summary>One KEY=VALUE record received by the stats server.</summary>
	public class MetricRecord
	{
		public string playerId;
		public string key;
		public string value;
		public DateTime received;
	}

	public class GameServers
	{
		public const string ScoresPath = "/mm/game/fb.php";
		public const string MetricsPath = "/mm/mtrc.php";

		readonly object gate = new object();
		readonly Dictionary<string, PlayerScores> players = new Dictionary<string, PlayerScores>();
		readonly List<MetricRecord> metrics = new List<MetricRecord>();
		HttpListener listener;
		Task loop;

		/// <summary>The port it listens on (0 while stopped).</summary>
		public int Port { get; private set; }


		/// <summary>Starts listening on 127.0.0.1:port (0 picks a free port). Returns the bound port.</summary>
		public int Start(int port)
		{
			if(listener != null && listener.IsListening){
				throw new InvalidOperationException("GameServers is already running on port " + Port);
			}
			int attempts = port == 0 ? 5 : 1;
			for(int attempt = 1; ; attempt++){
				int chosen = port == 0 ? FreePort() : port;
				HttpListener candidate = new HttpListener();
				candidate.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
				try{
					candidate.Start();
				}catch(HttpListenerException){
					candidate.Close();
					if(attempt >= attempts){
						throw;
					}
					continue;
				}
				listener = candidate;
				Port = chosen;
				break;
			}
			HttpListener running = listener;
			LoadPlayers();
			loop = Task.Run(() => Serve(running));
			return Port;
		}

		// The players the server knows before this run (see the top of this file); none when there is no file.
		void LoadPlayers()
		{
			string path = Environment.GetEnvironmentVariable("GAME_SERVERS_PLAYERS");
			if(string.IsNullOrEmpty(path)){
				path = Path.Combine(UnityEngine.Application.dataPath, "../stubs/Server/players.json");
			}
			if(!File.Exists(path)){
				return;
			}
			Dictionary<string, object>[] entries = JsonReader.Deserialize<Dictionary<string, object>[]>(File.ReadAllText(path));
			lock(gate){
				foreach(Dictionary<string, object> entry in entries ?? new Dictionary<string, object>[0]){
					PlayerScores player = Player((string)entry["fbUserID"]);
					for(int level = 0; level < 4; level++){
						string key = "level" + (level + 1);
						player.scores[level] = entry.ContainsKey(key) ? Convert.ToInt32(entry[key], CultureInfo.InvariantCulture) : 0;
					}
					if(entry.ContainsKey("lastActive")){
						player.lastActive = DateTime.SpecifyKind(DateTime.Parse((string)entry["lastActive"], CultureInfo.InvariantCulture), DateTimeKind.Utc);
					}
				}
			}
		}

		public void Stop()
		{
			HttpListener running = listener;
			listener = null;
			if(running != null){
				try{
					running.Stop();
					running.Close();
				}catch(ObjectDisposedException){
				}
			}
			if(loop != null){
				try{
					loop.Wait(2000);
				}catch(AggregateException){
				}
				loop = null;
			}
			Port = 0;
		}

		/// <summary>A copy of the players the scores server knows, by Facebook user ID.</summary>
		public Dictionary<string, PlayerScores> Players {
			get {
				lock(gate){
					Dictionary<string, PlayerScores> copy = new Dictionary<string, PlayerScores>();
					foreach(KeyValuePair<string, PlayerScores> pair in players){
						copy[pair.Key] = pair.Value.Copy();
					}
					return copy;
				}
			}
		}

		/// <summary>A copy of the records the stats server received, in order.</summary>
		public List<MetricRecord> Metrics {
			get {
				lock(gate){
					return new List<MetricRecord>(metrics);
				}
			}
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int free = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return free;
		}

		void Serve(HttpListener running)
		{
			while(running.IsListening){
				HttpListenerContext context;
				try{
					context = running.GetContext();
				}catch(HttpListenerException){
					return;
				}catch(ObjectDisposedException){
					return;
				}catch(InvalidOperationException){
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
			}
		}

		void Answer(HttpListenerContext context)
		{
			int status = 200;
			string contentType = "application/json";
			string body;
			try{
				NameValueCollection query = ParseQuery(context.Request.Url.Query);
				NameValueCollection form = ReadForm(context.Request);
				string path = context.Request.Url.AbsolutePath;
				if(path == ScoresPath){
					body = AnswerScores(query, form);
				}else if(path == MetricsPath){
					contentType = "text/plain";
					body = AnswerMetrics(context.Request.Url.Query);
				}else{
					status = 404;
					contentType = "text/plain";
					body = "Not found: " + path;
				}
			}catch(Exception e){
				status = 500;
				contentType = "text/plain";
				body = "Server error: " + e.Message;
			}
			try{
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.StatusCode = status;
				context.Response.ContentType = contentType + "; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.OutputStream.Close();
			}catch(Exception){
				// The client went away.
			}
		}

		// ---- fb.php ----

		string AnswerScores(NameValueCollection query, NameValueCollection form)
		{
			string value;
			if((value = Field("userLogin", query, form)) != null){
				return UserLogin(value);
			}
			if((value = Field("checkForFriends", query, form)) != null){
				return CheckForFriends(value);
			}
			if((value = Field("getScores", query, form)) != null){
				return GetScores(value);
			}
			if((value = Field("submitScore", query, form)) != null){
				return SubmitScore(value);
			}
			return Failure("no known request (userLogin, checkForFriends, getScores, submitScore)");
		}

		string UserLogin(string fbUserID)
		{
			if(string.IsNullOrEmpty(fbUserID)){
				return Failure("userLogin needs a user ID");
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			lock(gate){
				PlayerScores player = Player(fbUserID);
				player.lastActive = Now();
				answer["success"] = true;
				answer["scores"] = ScoresOf(player);
			}
			return JsonWriter.Serialize(answer);
		}

		string CheckForFriends(string delimitedIDs)
		{
			List<string> ids = new List<string>();
			foreach(string id in delimitedIDs.Split('|')){
				if(id.Length > 0){
					ids.Add(id);
				}
			}
			return Known(ids, "friendList");
		}

		string GetScores(string json)
		{
			List<string> ids = new List<string>();
			Dictionary<string, object> request;
			try{
				request = JsonReader.Deserialize<Dictionary<string, object>>(json);
			}catch(Exception e){
				return Failure("getScores is not JSON: " + e.Message);
			}
			object[] list = request != null && request.ContainsKey("list") ? request["list"] as object[] : null;
			if(list == null){
				return Failure("getScores needs {\"list\":[...]}");
			}
			foreach(object id in list){
				if(id != null){
					ids.Add(Convert.ToString(id, CultureInfo.InvariantCulture));
				}
			}
			return Known(ids, "scores");
		}

		string SubmitScore(string json)
		{
			Dictionary<string, object> request;
			try{
				request = JsonReader.Deserialize<Dictionary<string, object>>(json);
			}catch(Exception e){
				return Failure("submitScore is not JSON: " + e.Message);
			}
			string fbUserID = request != null && request.ContainsKey("fbUserID") ? request["fbUserID"] as string : null;
			Dictionary<string, object> submitted = request != null && request.ContainsKey("scores") ? request["scores"] as Dictionary<string, object> : null;
			if(string.IsNullOrEmpty(fbUserID) || submitted == null){
				return Failure("submitScore needs fbUserID and scores");
			}
			lock(gate){
				PlayerScores player = Player(fbUserID);
				for(int level = 0; level < 4; level++){
					string key = "level" + (level + 1);
					if(submitted.ContainsKey(key) && submitted[key] != null){
						int score = Convert.ToInt32(submitted[key], CultureInfo.InvariantCulture);
						if(score > player.scores[level]){
							player.scores[level] = score;
						}
					}
				}
				player.lastActive = Now();
				UnityEngine.Debug.Log("SCORES SERVER: best scores of " + fbUserID + " now " + string.Join(", ", player.scores));
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["success"] = true;
			return JsonWriter.Serialize(answer);
		}

		// The entries of the IDs the server knows, under listName (left out when there are none).
		string Known(List<string> ids, string listName)
		{
			List<Dictionary<string, object>> entries = new List<Dictionary<string, object>>();
			lock(gate){
				foreach(string id in ids){
					PlayerScores player;
					if(players.TryGetValue(id, out player)){
						Dictionary<string, object> entry = ScoresOf(player);
						entry["fbUserID"] = player.fbUserID;
						entry["lastActive"] = player.lastActive.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
						entries.Add(entry);
					}
				}
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["success"] = true;
			if(entries.Count > 0){
				answer[listName] = entries;
			}
			return JsonWriter.Serialize(answer);
		}

		PlayerScores Player(string fbUserID)
		{
			PlayerScores player;
			if(!players.TryGetValue(fbUserID, out player)){
				player = new PlayerScores();
				player.fbUserID = fbUserID;
				player.lastActive = Now();
				players[fbUserID] = player;
			}
			return player;
		}

		static Dictionary<string, object> ScoresOf(PlayerScores player)
		{
			Dictionary<string, object> scores = new Dictionary<string, object>();
			for(int level = 0; level < 4; level++){
				scores["level" + (level + 1)] = player.scores[level];
			}
			return scores;
		}

		static DateTime Now()
		{
			DateTime now = DateTime.UtcNow;
			return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc);
		}

		static string Failure(string error)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["success"] = false;
			answer["error"] = error;
			return JsonWriter.Serialize(answer);
		}

		// ---- mtrc.php ----

		string AnswerMetrics(string queryText)
		{
			List<KeyValuePair<string, string>> pairs = ParsePairs(queryText);
			string playerId = null;
			foreach(KeyValuePair<string, string> pair in pairs){
				if(pair.Key == "pl"){
					playerId = pair.Value;
				}
			}
			int stored = 0;
			lock(gate){
				foreach(KeyValuePair<string, string> pair in pairs){
					if(pair.Key == "pl"){
						continue;
					}
					MetricRecord record = new MetricRecord();
					record.playerId = playerId;
					record.key = pair.Key;
					record.value = pair.Value;
					record.received = DateTime.UtcNow;
					metrics.Add(record);
					stored++;
					UnityEngine.Debug.Log("STATS SERVER: kept " + record.key + "=" + record.value + " from " + playerId);
				}
			}
			return "OK " + stored;
		}

		// ---- request reading ----

		static string Field(string name, NameValueCollection query, NameValueCollection form)
		{
			return form[name] ?? query[name];
		}

		static NameValueCollection ParseQuery(string text)
		{
			NameValueCollection fields = new NameValueCollection();
			foreach(KeyValuePair<string, string> pair in ParsePairs(text)){
				fields.Add(pair.Key, pair.Value);
			}
			return fields;
		}

		// KEY=VALUE pairs in the order sent; '+' reads as a space, as in a form.
		static List<KeyValuePair<string, string>> ParsePairs(string text)
		{
			List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
			if(string.IsNullOrEmpty(text)){
				return pairs;
			}
			if(text[0] == '?'){
				text = text.Substring(1);
			}
			foreach(string part in text.Split('&')){
				if(part.Length == 0){
					continue;
				}
				int equals = part.IndexOf('=');
				string key = equals < 0 ? part : part.Substring(0, equals);
				string value = equals < 0 ? string.Empty : part.Substring(equals + 1);
				pairs.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(key), WebUtility.UrlDecode(value)));
			}
			return pairs;
		}

		static NameValueCollection ReadForm(HttpListenerRequest request)
		{
			if(!request.HasEntityBody){
				return new NameValueCollection();
			}
			string body;
			using(StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)){
				body = reader.ReadToEnd();
			}
			string type = request.ContentType ?? string.Empty;
			if(type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)){
				return ParseMultipart(body, type);
			}
			return ParseQuery(body);
		}

		static NameValueCollection ParseMultipart(string body, string contentType)
		{
			NameValueCollection fields = new NameValueCollection();
			int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if(at < 0){
				return fields;
			}
			string boundary = "--" + contentType.Substring(at + "boundary=".Length).Trim().Trim('"');
			foreach(string part in body.Split(new string[]{ boundary }, StringSplitOptions.None)){
				int headersEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if(headersEnd < 0){
					continue;
				}
				string headers = part.Substring(0, headersEnd);
				string name = DispositionName(headers);
				if(name == null){
					continue;
				}
				string value = part.Substring(headersEnd + 4);
				if(value.EndsWith("\r\n", StringComparison.Ordinal)){
					value = value.Substring(0, value.Length - 2);
				}
				fields.Add(name, value);
			}
			return fields;
		}

		// The name="..." (or name=...) of a part's Content-Disposition header, not filename=.
		static string DispositionName(string headers)
		{
			foreach(string line in headers.Split(new string[]{ "\r\n" }, StringSplitOptions.RemoveEmptyEntries)){
				if(!line.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase)){
					continue;
				}
				foreach(string parameter in line.Split(';')){
					string trimmed = parameter.Trim();
					if(trimmed.StartsWith("name=", StringComparison.OrdinalIgnoreCase)){
						return trimmed.Substring("name=".Length).Trim('"');
					}
				}
			}
			return null;
		}
	}
}

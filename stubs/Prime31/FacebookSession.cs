// Part of the Prime31 Facebook plugin's stand-in (no Prime31 type of its own): the signed-in
// session and the settings file that says who the player is on Facebook and who the friends are.
// The file is read at each sign-in, from the path in the environment variable FACEBOOK_SETTINGS,
// or else from stubs/Prime31/facebook.json next to the repo's Assets folder. Its form:
//   { "user": { "id": "...", "name": "...", "first_name": "...", "last_name": "...", "email": "..." },
//     "permissions": [ "public_profile", "email", "user_friends" ],
//     "friends": [ { "id": "...", "name": "..." }, ... ] }
using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;

namespace Prime31
{
	internal static class FacebookSession
	{
		static readonly object gate = new object();
		static bool open;
		static Dictionary<string, object> user;
		static List<Dictionary<string, object>> friends = new List<Dictionary<string, object>>();
		static List<string> permissions = new List<string>();

		internal static bool IsOpen {
			get { lock(gate){ return open; } }
		}

		internal static string SettingsPath()
		{
			string path = Environment.GetEnvironmentVariable("FACEBOOK_SETTINGS");
			if(string.IsNullOrEmpty(path)){
				path = Path.Combine(Application.dataPath, "../stubs/Prime31/facebook.json");
			}
			return Path.GetFullPath(path);
		}

		// Signs the player in as the settings file's user; sessionOpenedEvent follows next frame.
		internal static void Open()
		{
			string path = SettingsPath();
			Dictionary<string, object> settings;
			try{
				settings = JsonReader.Deserialize<Dictionary<string, object>>(File.ReadAllText(path));
			}catch(Exception e){
				Debug.LogError("FACEBOOK: cannot read the settings file " + path + ": " + e.Message);
				return;
			}
			Dictionary<string, object> settingsUser = settings != null && settings.ContainsKey("user") ? settings["user"] as Dictionary<string, object> : null;
			if(settingsUser == null || !settingsUser.ContainsKey("id")){
				Debug.LogError("FACEBOOK: the settings file " + path + " has no \"user\" with an \"id\"");
				return;
			}
			lock(gate){
				user = settingsUser;
				friends = new List<Dictionary<string, object>>();
				if(settings.ContainsKey("friends") && settings["friends"] is Dictionary<string, object>[]){
					friends.AddRange((Dictionary<string, object>[])settings["friends"]);
				}
				permissions = new List<string>();
				object[] settingsPermissions = settings.ContainsKey("permissions") ? settings["permissions"] as object[] : null;
				if(settingsPermissions != null){
					foreach(object permission in settingsPermissions){
						if(permission is string){
							permissions.Add((string)permission);
						}
					}
				}
				open = true;
			}
			Debug.Log("FACEBOOK: the player signs in as " + settingsUser["name"] + " (" + settingsUser["id"] + ")");
			P31Callbacks.Post(FacebookManager.RaiseSessionOpened);
		}

		internal static void Close()
		{
			lock(gate){
				open = false;
				permissions = new List<string>();
			}
		}

		internal static List<string> Permissions()
		{
			lock(gate){
				return new List<string>(permissions);
			}
		}

		internal static void Grant(string[] asked)
		{
			lock(gate){
				foreach(string permission in asked){
					if(!permissions.Contains(permission)){
						permissions.Add(permission);
					}
				}
			}
		}

		// The graph's answer, as the JSON text Facebook would send, or null for a path it does not know.
		internal static string GraphAnswer(string graphPath)
		{
			string path = graphPath.Trim('/');
			lock(gate){
				if(path == "me"){
					return JsonWriter.Serialize(user);
				}
				if(path == "me/friends"){
					List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
					foreach(Dictionary<string, object> friend in friends){
						Dictionary<string, object> entry = new Dictionary<string, object>();
						entry["id"] = friend.ContainsKey("id") ? friend["id"] : null;
						entry["name"] = friend.ContainsKey("name") ? friend["name"] : null;
						data.Add(entry);
					}
					Dictionary<string, object> answer = new Dictionary<string, object>();
					answer["data"] = data;
					return JsonWriter.Serialize(answer);
				}
				foreach(Dictionary<string, object> friend in friends){
					if(friend.ContainsKey("id") && (friend["id"] as string) == path){
						return JsonWriter.Serialize(friend);
					}
				}
				if(user != null && (user["id"] as string) == path){
					return JsonWriter.Serialize(user);
				}
			}
			return null;
		}
	}
}

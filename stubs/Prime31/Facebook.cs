// Stands in for Facebook (Prime31 Facebook plugin's Graph API client), used as Facebook.instance.
// The game asks the graph for "me" (FacebookUserController.LoginSucceeded reads id, name,
// first_name, last_name and email from the answer as an IDictionary), for the friends list
// (getFriends) and for profile pictures (fetchProfileImageForUserId_ForMaterial, a member this
// project's copy of the plugin has: it fetches the user's picture, puts it on the material and
// calls back with the user id, the material and the picture).
// Answers come from the signed-in session's settings file (see FacebookSession), on the next
// frame; each graph answer is also announced through FacebookManager.graphRequestCompletedEvent
// with its JSON text. Pictures are blank placeholder textures.
using System;
using System.Collections.Generic;
using JsonFx.Json;
using Prime31;
using UnityEngine;

public class Facebook
{
	static Facebook sharedInstance;

	public static Facebook instance {
		get {
			if(sharedInstance == null){
				sharedInstance = new Facebook();
			}
			return sharedInstance;
		}
	}

	public void graphRequest(string graphPath, Action<string, object> completionHandler)
	{
		string error;
		string answer = Answer(graphPath, out error);
		P31Callbacks.Post(delegate {
			if(answer == null){
				if(completionHandler != null){
					completionHandler(error, null);
				}
				return;
			}
			if(completionHandler != null){
				completionHandler(null, JsonReader.Deserialize<Dictionary<string, object>>(answer));
			}
			FacebookManager.RaiseGraphRequestCompleted(answer);
		});
	}

	public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
	{
		string error;
		string answer = Answer("me/friends", out error);
		P31Callbacks.Post(delegate {
			if(answer == null){
				if(completionHandler != null){
					completionHandler(error, null);
				}
				return;
			}
			FacebookFriendsResult result = new FacebookFriendsResult();
			Dictionary<string, object> parsed = JsonReader.Deserialize<Dictionary<string, object>>(answer);
			Dictionary<string, object>[] data = parsed["data"] as Dictionary<string, object>[];
			if(data != null){
				foreach(Dictionary<string, object> entry in data){
					FacebookFriend friend = new FacebookFriend();
					friend.id = entry["id"] as string;
					friend.name = entry["name"] as string;
					result.data.Add(friend);
				}
			}
			if(completionHandler != null){
				completionHandler(null, result);
			}
			FacebookManager.RaiseGraphRequestCompleted(answer);
		});
	}

	public void fetchProfileImageForUserId_ForMaterial(string userId, Material material, Action<string, Material, Texture2D> completionHandler)
	{
		P31Callbacks.Post(delegate {
			Texture2D picture = null;
			if(!string.IsNullOrEmpty(userId)){
				// Facebook's square profile picture is 50 by 50; here it is blank placeholder art.
				picture = new Texture2D(50, 50);
				picture.name = "Facebook picture " + userId;
				if(material != null){
					material.mainTexture = picture;
				}
			}
			if(completionHandler != null){
				completionHandler(userId, material, picture);
			}
		});
	}

	static string Answer(string graphPath, out string error)
	{
		error = null;
		if(!FacebookSession.IsOpen){
			error = "graph request \"" + graphPath + "\" needs a signed-in session";
			Debug.Log("FACEBOOK: " + error);
			return null;
		}
		string answer = FacebookSession.GraphAnswer(graphPath ?? string.Empty);
		if(answer == null){
			error = "unknown graph path \"" + graphPath + "\"";
			Debug.Log("FACEBOOK: " + error);
		}
		return answer;
	}
}

/*
 * Rewrites the level title and goal text every frame from the controller's levelName and the
 * static completionRequirement. It does nothing if no GamePlayEventController was found at Start.
 */
using UnityEngine;

public class GameplayLevelDisplayManager : MonoBehaviour {
	
	public exSpriteFont levelName;
	public exSpriteFont levelGoal;
	
	private GamePlayEventController gpec;

	// Use this for initialization
	void Start () {
		gpec = (GamePlayEventController)FindObjectOfType(typeof(GamePlayEventController));
	}
	
	// Update is called once per frame
	void Update () {
		if(gpec == null)  return;
		
		string levelDisplayName = "Level " + (Game.SelectedLevel+1) + ": " + gpec.levelName;
		
		// For levels 1 to 9 the prefix is 9 characters, so names of 14 or more characters go to a
		// second line.
		if(levelDisplayName.Length >= 23){
			levelDisplayName = "Level " + (Game.SelectedLevel+1) + ":\n" + gpec.levelName;
		}
		
		levelName.text = levelDisplayName;
		
		string requirements = GamePlayEventController.completionRequirement;
		// Requirements split on '|', so "Percent=85|Streak=10" shows "Max Score 85%, 10"; an
		// unknown token adds at most a comma.
		string[] completionReqs = requirements.Split('|');
		string completionText = string.Empty;
		int complReqIndex = 0;
		foreach(string thisReq in completionReqs) {
			string completionReqString = string.Empty;
			if(complReqIndex > 0) completionReqString = ", ";
			
			if(thisReq == "Complete") {
				completionReqString+= "Survive";
			} else if(thisReq.StartsWith("Percent=")) {
				string number = thisReq.Remove(0, 8);
				completionReqString+= number + "%";
				
			} else if(thisReq.StartsWith("Streak=")) {
				string streakNumber = thisReq.Remove(0,7);
				completionReqString+= streakNumber;
			} else if(thisReq == "Perfect") {
				completionReqString+= "Perfect";
			}
			
			complReqIndex++;
			
			completionText+=completionReqString;
		}
		levelGoal.text = "Max Score " + completionText;
	}
}

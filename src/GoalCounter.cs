/*
 * Drives a text label that shows progress toward the level's completion goal. Start parses the
 * goal string into one of three mode flags. Update then rewrites the label every frame: it is
 * blank in show mode, a caption early in the song, and a live value once the music passes three
 * seconds or an event has dropped.
 */
using UnityEngine;

public class GoalCounter : MonoBehaviour
{
	private exSpriteFont mySpriteFont;
	public bool showMode;
	public bool survive;
	public bool streak;
	public bool percent;
	
	private AudioSource musicPlayer;
	
	// Use this for initialization
	void Start ()
	{
		mySpriteFont = GetComponent<exSpriteFont>();
		
		GameObject musicPlayerGo = GameObject.Find("MusicPlayer");
		// Without a music player, musicPlayer stays null, so the flags keep their Inspector values
		// and Update returns at once every frame.
		if(musicPlayerGo == null) return;
		
		musicPlayer = musicPlayerGo.audio;
		
		
		
		// Update the mode and goal display accordingly depending on the mode
		string[] conditionsNames = GamePlayEventController.completionRequirement.Split('|');
		
		// If there is more than one condition, build a string from them
		string goalText = string.Empty;
		// Conditions are split on '|', and each becomes a readable fragment, with ", " before all
		// but the first; an unrecognised condition adds only that separator.
		int conditionIndex = 0;
		foreach(string condition in conditionsNames)
		{
			string comma = string.Empty;
			if(conditionIndex > 0)
			{
				comma = ", ";
			}
			
			// Format the goal and mode names nicely
			if(condition == "Complete")
			{
				comma += "Survive";
			}
			else if(condition.StartsWith("Percent="))
			{
				// Strips the 8-character "Percent=" prefix, so "Percent=85" becomes "85%".
				string percentNum = condition.Remove(0, 8);
				comma += percentNum + "%";
			}
			else if(condition.StartsWith("Streak="))
			{
				string streakNum = condition.Remove(0, 7);
				comma += streakNum + " Streak";
			}
			else if(condition == "Perfect")
			{
				comma += "Perfect";
			}
			
			conditionIndex++;
			goalText += comma;
		}
		
		// The checks run in order and each clears the other flags, so the last match wins:
		// "Complete|Streak=20" gives "Survive, 20 Streak" and leaves only streak set.
		if(goalText.Contains("Survive"))
		{
			survive = true;
			streak = false;
			percent = false;
		}
		if(goalText.Contains("Streak"))
		{
			streak = true;
			survive = false;
			percent = false;
		}
		if(goalText.Contains("Percent") || goalText.Contains("%"))
		{
			percent = true;
			survive = false;
			streak = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(musicPlayer == null) return;
		
		if(showMode)
		{
			if(survive)
			{
				mySpriteFont.text = string.Empty;
			}
			else if(streak)
			{
				mySpriteFont.text = string.Empty;
			}
			else if(percent)
			{
				mySpriteFont.text = string.Empty;
			}
		}
		else if((musicPlayer.time > 3f) || (MusicEventHandler.totalEventsDropped > 0))
		{
			if(survive)
			{
				GameObject eventHandlerGo = GameObject.Find("EventHandler");
				if(eventHandlerGo == null) return;
				
				MusicEventHandler musicEventHandler = eventHandlerGo.GetComponent<MusicEventHandler>();
				if(musicEventHandler == null) return;
				
				if(musicEventHandler.currentSongData == null) return;
				
				// With 120 events in total and 5 dropped this shows "115 ^"; the clamp keeps the
				// count within 0 to 9999.
				mySpriteFont.text = Mathf.Clamp((MusicEventHandler.TotalEventCountBeforeObstacleGeneration - MusicEventHandler.totalEventsDropped), 0, 9999).ToString() + " ^";
			}
			else if(streak)
			{
				mySpriteFont.text = GameObject.Find("ComboBar").GetComponent<ComboBar>().currentStreak.ToString() + " !";
			}
			else if(percent)
			{
				// Floors the hit ratio to a whole percent, so 7 hits over 9 dropped gives 77.7…
				// and shows "77%". With nothing dropped the ratio is meaningless, so "100%" is
				// shown instead.
				float percentValue = (Mathf.Floor(((float)PersistentGameplayData.lastGameEventsHit / (float)MusicEventHandler.totalEventsDropped) * 100f));
				
				string percentOutput = Mathf.Clamp(percentValue, 0f, 100f).ToString();
				
				mySpriteFont.text = (MusicEventHandler.totalEventsDropped != 0) ? percentOutput + "%" : "100%";
			}
		}
		else
		{
			if(survive)
			{
				mySpriteFont.text = "Events Left^";
			}
			else if(streak)
			{
				mySpriteFont.text = "Streak!";
			}
			else if(percent)
			{
				mySpriteFont.text = "% Caught";
			}
		}
	}
}

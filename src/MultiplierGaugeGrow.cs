using UnityEngine;
using System.Collections;

/// <summary>
/// Swings the multiplier gauge offscreen while scaling it up, then back while scaling it down,
/// whenever the multiplier rises.
/// </summary>
public class MultiplierGaugeGrow : MonoBehaviour
{
	private bool isWorking = false;
	
	// Magic numbers should be treated as bad code
	// These two vars will be given values in Start()
	private Vector3 startPositionLocal = Vector3.zero;
	private Vector3 startScale = Vector3.zero;
	
	void Start()
	{
		// Here we will set the magic numbers
		startPositionLocal = transform.localPosition;
		startScale = transform.localScale;
	}
	
	void OnEnable()
	{
		ComboBar.multiplierChanged += new ComboBar.musicEventOccur(MultiplierChanged);
		MusicEventHandler.gameplayWasReset += new MusicEventHandler.musicEventAction(GameplayWasReset);
	}
	void OnDisable()
	{
		ComboBar.multiplierChanged -= new ComboBar.musicEventOccur(MultiplierChanged);
		MusicEventHandler.gameplayWasReset -= new MusicEventHandler.musicEventAction(GameplayWasReset);
	}
	
	public void GameplayWasReset()
	{
		// A gameplay reset is treated as a multiplier of 1, which snaps the gauge back.
		MultiplierChanged(1);
	}
	
	
	public void MultiplierChanged(int currentMultiplier)
	{
		// Check to see if the multiplier is reset
		if(currentMultiplier == 1)
		{
			// Stopping the tweens first keeps a running tween from pulling the gauge away from the
			// restored position and scale.
			iTween.Stop(gameObject);
			transform.localPosition = startPositionLocal;
			transform.localScale = startScale;
			isWorking = false;
		}
		else
		{
			// Only execute this if we are not currently playing an animation already.
			// We don't want the animation to be all jacked up by being told to run twice.
			if(isWorking) return;
			
			isWorking = true;
			
			// We want this to work on both Left and Right handed players, so
			// we check for that preference with playScreenRighty.
			float offscreenOffset = 0f;
			if(PersistentGameplayData.playScreenRighty)
			{
				// The direction of the offset depends on the player's handedness setting. 4500
				// local units moves the gauge far past either side.
				offscreenOffset = -4500f;
			}
			else
			{
				offscreenOffset = 4500f;
			}
			
			// One part of the Multiplier Effect is making it dissapear
			// to the opposite of the play screen and end up off screen.
			// We grab the position it originally was and stuff that into
			// the hashtable to use with iTween.MoveTo()
			Hashtable tweenArgs = new Hashtable();
			tweenArgs.Add("x", startPositionLocal.x + offscreenOffset);
			tweenArgs.Add("y", startPositionLocal.y);
			tweenArgs.Add("z", startPositionLocal.z);
			tweenArgs.Add("islocal", true);
			// I chose linear because spring has a weird
			// wiggling effect that was actually not wanted here.
			tweenArgs.Add("easeType", iTween.EaseType.linear);
			tweenArgs.Add("time", 0.35f);
			
			iTween.MoveTo(gameObject, tweenArgs);
			
			// The mojo behind the effect. Scaling up to make a splash.
			Hashtable tweenArgs2 = new Hashtable();
			tweenArgs2.Add("x", 70f);
			tweenArgs2.Add("y", 70f);
			tweenArgs2.Add("z", transform.localScale.z);
			tweenArgs2.Add("islocal", true);
			// iTween calls this method by name through SendMessage, so renaming the method stops
			// the return stage.
			tweenArgs2.Add("oncomplete", "MultiplierAnimationComplete");
			tweenArgs2.Add("easeType", iTween.EaseType.spring);
			tweenArgs2.Add("time", 0.5f);
			
			iTween.ScaleTo(gameObject, tweenArgs2);
			
			
		}
	}
	
	public void MultiplierAnimationComplete()
	{
		// Move the multiplier mark back where it originally started
		// They arrive back off screen, but it goes back to the other 
		// side of the screen from where they left.
		// In the end Multiplier Marks once again become invisble.
		Hashtable tweenArgs = new Hashtable();
		// The gauge returns to the position saved in Start.
		tweenArgs.Add("x", startPositionLocal.x);
		tweenArgs.Add("y", startPositionLocal.y);
		tweenArgs.Add("z", startPositionLocal.z);
		tweenArgs.Add("islocal", true);
		tweenArgs.Add("easeType", iTween.EaseType.linear);
		tweenArgs.Add("time", 0.35f);
		
		iTween.MoveTo(gameObject, tweenArgs);
		
		// The ending mflourish of the splash effect. It scales back down/in.
		Hashtable tweenArgs2 = new Hashtable();
		tweenArgs2.Add("x", 35f);
		tweenArgs2.Add("y", 35f);
		tweenArgs2.Add("z", transform.localScale.z);
		tweenArgs2.Add("islocal", true);
		// The flag is cleared only when this scale tween completes. If that call is lost, the
		// gauge stays locked until a reset.
		tweenArgs2.Add("oncomplete", "MultiplierDisplayReturnedToStartPosition");
		tweenArgs2.Add("easeType", iTween.EaseType.spring);
		tweenArgs2.Add("time", 0.5f);
		
		iTween.ScaleTo(gameObject, tweenArgs2);
	}
	
	public void MultiplierDisplayReturnedToStartPosition()
	{
		isWorking = false;
	}
}

/*
 * Plays a fixed six-step tutorial each time the object is enabled: fade in a caption about
 * sliding, play the sliding clip, fade the caption out, then the same three steps for a tapping
 * caption and clip. animIndex selects the step run in Update, and after the last step
 * TutorialFinished is raised once and Update goes idle.
 */
using System;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
	[SerializeField]
	private UILabel text;
	
	[SerializeField]
	private Vector3 characterSlideRightPosition;
	
	[SerializeField]
	private Vector3 characterSlideLeftPosition;
	
	[SerializeField]
	private float textFadeSpeed;
	
	[SerializeField]
	private Transform containerObject;
	
	[SerializeField]
	private AnimationClip slidingAnim;
	
	[SerializeField]
	private AnimationClip tappingAnim;
	
	private int animIndex = 0;
	private bool animating = false;
	/// <summary>
	/// 0 means the current clip step has not started; it is reset to 0 when a clip step ends so the
	/// next one can start.
	/// </summary>
	private float animationEndTime = 0;
	
	public static event Action TutorialFinished;
	
	void OnEnable()
	{
		StartAnimation();
	}
	
	void ResetAllObjects()
	{
		// Only alpha is cleared, keeping the label's colour.
		text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
	}
	
	void StartAnimation()
	{
		animIndex = 0;
		ResetAllObjects();
		
		animating = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(animating)
		{
			if(animIndex == 0)
			{
				Debug.Log("Starting Animation Segment: " + animIndex);
				text.text = "Slide Your Character To Collect Lyrics & Beat Icons";
				if(text.color.a < 0.95f)
				{
					// Lerping toward the target with t = textFadeSpeed * deltaTime closes a fixed
					// share of the gap each frame and never quite arrives, hence the 0.95 and 0.05
					// thresholds; at textFadeSpeed 2 and 60 fps about 3.3% closes per frame,
					// reaching 0.95 after roughly 90 frames.
					text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 1), textFadeSpeed * Time.deltaTime);
				}
				else{
					animIndex++;
				}
			}
			else if(animIndex == 1)
			{
				Debug.Log("Starting Animation Segment: " + animIndex);
				if(animationEndTime == 0)
				{
					Debug.Log("Starting Animation Segment: " + animIndex);
					// The step lasts the clip's length, and the clip must exist by that name on
					// containerObject's Animation.
					animationEndTime = Time.time + slidingAnim.length;
					containerObject.animation.Play(slidingAnim.name);
				}
				else if(Time.time >= animationEndTime)
				{
					containerObject.animation.Stop();
					animationEndTime = 0;
					animIndex++;
				}
			}
			else if(animIndex == 2)
			{
				Debug.Log("Starting Animation Segment: " + animIndex);
				if(text.color.a > 0.05f)
				{
					text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 0), textFadeSpeed * Time.deltaTime);
				}
				else{
					animIndex++;
				}
			}else if(animIndex == 3)
			{
				text.text = "Double-Tap Your Character To Shoot Enemies";
				if(text.color.a < 0.95f)
				{
					text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 1), textFadeSpeed * Time.deltaTime);
				}
				else{
					animIndex++;
				}
			}
			else if(animIndex == 4)
			{
				Debug.Log("Starting Animation Segment: " + animIndex);
				if(animationEndTime == 0)
				{
					Debug.Log("Starting Animation Segment: " + animIndex);
					animationEndTime = Time.time + tappingAnim.length;
					containerObject.animation.Play(tappingAnim.name);
				}
				else if(Time.time >= animationEndTime)
				{
					containerObject.animation.Stop();
					animationEndTime = 0;
					animIndex++;
				}
			}
			else if(animIndex == 5)
			{
				Debug.Log("Starting Animation Segment: " + animIndex);
				if(text.color.a > 0.05f)
				{
					text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 0), textFadeSpeed * Time.deltaTime);
				}
				else{
					animIndex++;
				}
			}
			else
			{
				Debug.Log("Tutorial Animation is Over.");
				
				if(TutorialFinished != null)
					TutorialFinished();
				
				animating = false;
			}
		}
	}
}

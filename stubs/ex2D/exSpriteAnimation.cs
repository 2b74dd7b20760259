// Stand-in for ex2D's exSpriteAnimation: plays clips by name on a sprite. Nothing is drawn; a
// clip that is played counts as playing until its length has passed on the game clock
// (Time.time), or until Stop or another Play.
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
	// The clips this animation can play; Play finds them by name.
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public exSpriteAnimClip defaultAnimation;

	Dictionary<string, exSpriteAnimClip> mNamed = new Dictionary<string, exSpriteAnimClip>();
	exSpriteAnimClip mCurrent;
	float mStartTime;

	public void AddAnimation(exSpriteAnimClip clip)
	{
		if (clip == null) return;
		AddAnimation(clip.name, clip);
	}

	public void AddAnimation(string name, exSpriteAnimClip clip)
	{
		if (clip == null) return;
		if (!animations.Contains(clip)) animations.Add(clip);
		mNamed[name ?? string.Empty] = clip;
	}

	public void Play(string name)
	{
		exSpriteAnimClip clip = animations.Find(c => c != null && c.name == name);
		exSpriteAnimClip named;
		if (clip == null && mNamed.TryGetValue(name ?? string.Empty, out named) && animations.Contains(named)) clip = named;
		if (clip == null)
		{
			Debug.LogWarning("exSpriteAnimation on " + gameObject.name + " has no animation named \"" + name + "\".");
			return;
		}
		StartClip(clip);
	}

	public void PlayDefault()
	{
		if (defaultAnimation != null) StartClip(defaultAnimation);
	}

	void StartClip(exSpriteAnimClip clip)
	{
		mCurrent = clip;
		mStartTime = Time.time;
	}

	public void Stop()
	{
		mCurrent = null;
	}

	// True while the named clip is the one played and its length has not yet passed.
	public bool IsPlaying(string name)
	{
		if (mCurrent == null) return false;
		if (Time.time > mStartTime + mCurrent.length)
		{
			mCurrent = null;
			return false;
		}
		return mCurrent.name == name;
	}
}

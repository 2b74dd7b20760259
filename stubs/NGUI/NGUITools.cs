// Stand-in for NGUI's NGUITools: only PlaySound, which plays a clip once as an interface sound
// (PlayOneShot) through the AudioSource of one scene object kept for the purpose, and returns
// that source.
using UnityEngine;

public static class NGUITools
{
	const string SoundObjectName = "NGUITools Sound";

	public static AudioSource PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1f);
	}

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null) return null;

		GameObject go = GameObject.Find(SoundObjectName);
		if (go == null)
		{
			go = new GameObject(SoundObjectName);
			Object.DontDestroyOnLoad(go);
			go.AddComponent<AudioSource>();
		}
		AudioSource source = go.GetComponent<AudioSource>();
		source.PlayOneShot(clip, volume);
		return source;
	}
}

/*
 * Plays any given clip through this GameObject's AudioSource, replacing whatever clip it held
 * before.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public AudioClip buttonPress;

	public void playSound(AudioClip soundClip)
	{
		AudioSource myAudioSource = gameObject.GetComponent<AudioSource>();
		myAudioSource.clip = soundClip;
		myAudioSource.Play ();
	}
}

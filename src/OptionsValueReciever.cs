using UnityEngine;

public class OptionsValueReciever : MonoBehaviour
{
	public enum OptionType
	{
		GameVolume,
		MenuVolume,
		SFXVolume,
		ShakeToggle,
		ShakeSensitivity
	}

	public OptionType myType;
	public AudioClip dingSound;
	public AudioSource menuAudioSource;

	private float lastDingPlayedAt;

	/// <summary>
	/// Game and SFX volume changes play a ding at most once per half second while the slider moves.
	/// </summary>
	void OnSliderChange(float val)
	{
		Debug.Log ("Slider value changed to: " + val);

		if (myType == OptionType.GameVolume)
		{
			if(Time.time >= (lastDingPlayedAt + 0.5f))
			{
				NGUITools.PlaySound(dingSound, val);
				lastDingPlayedAt = Time.time;
			}
			PlayerPrefs.SetFloat("GamePlayVolume", val);
		}

		if (myType == OptionType.MenuVolume)
		{
			if(menuAudioSource != null)
				menuAudioSource.volume = val;

			PlayerPrefs.SetFloat("MenuVolume", val);
		}

		if (myType == OptionType.SFXVolume)
		{
			if(Time.time >= (lastDingPlayedAt + 0.5f))
			{
				NGUITools.PlaySound(dingSound, val);
				lastDingPlayedAt = Time.time;
			}
			PlayerPrefs.SetFloat("SFXVolume", val);
		}

		// If the setting is shake to control, we need to adjust the shake sensitivity to accommodate.
		if(myType == OptionType.ShakeSensitivity)
		{
			// Stores the slider value (0 to 1); MusicEventHandler scales it to its threshold.
			PlayerPrefs.SetFloat("ShakeSensitivity", val);
		}
	}

	void OnSelectionChange(string selection)
	{
		if(myType == OptionType.ShakeToggle)
		{
			// Stores the selected label text, "On" or "Off", as the readers of ShakeEnabled expect.
			PlayerPrefs.SetString("ShakeEnabled", selection);
		}
	}
}

// Stand-in for NGUI's UISlider: keeps a value from 0 to 1. When the value changes it tells
// eventReceiver (SendMessage functionName, "OnSliderChange", with the new value) and, when
// PlayerPrefsFloatName is set, saves it there (a member this game's copy of NGUI added). Each
// time the slider starts or is enabled again it loads the saved value, or goes back to the value
// it started with when nothing is saved (so deleting the key and re-enabling the slider restores
// the default, as the options screen does).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public string PlayerPrefsFloatName = string.Empty;

	[SerializeField]
	float rawValue = 1f;

	bool mStarted = false;
	float mDefaultValue;

	public float sliderValue
	{
		get { return rawValue; }
		set { Set(value, true); }
	}

	void Start()
	{
		mDefaultValue = rawValue;
		mStarted = true;
		Load();
	}

	void OnEnable()
	{
		// The first enable comes before Start, which does the first load.
		if (mStarted) Load();
	}

	void Load()
	{
		bool saved = !string.IsNullOrEmpty(PlayerPrefsFloatName) && PlayerPrefs.HasKey(PlayerPrefsFloatName);
		Set(saved ? PlayerPrefs.GetFloat(PlayerPrefsFloatName) : mDefaultValue, false);
	}

	void Set(float value, bool save)
	{
		float val = Mathf.Clamp01(value);
		if (val == rawValue) return;
		rawValue = val;

		if (save && !string.IsNullOrEmpty(PlayerPrefsFloatName))
			PlayerPrefs.SetFloat(PlayerPrefsFloatName, val);

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
	}
}

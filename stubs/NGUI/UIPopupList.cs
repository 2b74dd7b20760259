// Stand-in for NGUI's UIPopupList: keeps the selected item's text. When the selection changes it
// tells eventReceiver (SendMessage functionName, "OnSelectionChange", with the new text) and,
// when PlayerPrefsStringName is set, saves it there (a member this game's copy of NGUI added).
// Each time the list starts or is enabled again it loads the saved selection, or goes back to the
// one it started with when nothing is saved (so deleting the key and re-enabling the list
// restores the default, as the options screen does).
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public string PlayerPrefsStringName = string.Empty;

	[SerializeField]
	string mSelectedItem;

	bool mStarted = false;
	string mDefaultSelection;

	public string selection
	{
		get { return mSelectedItem; }
		set { Set(value, true); }
	}

	void Start()
	{
		mDefaultSelection = mSelectedItem;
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
		bool saved = !string.IsNullOrEmpty(PlayerPrefsStringName) && PlayerPrefs.HasKey(PlayerPrefsStringName);
		Set(saved ? PlayerPrefs.GetString(PlayerPrefsStringName) : mDefaultSelection, false);
	}

	void Set(string value, bool save)
	{
		if (value == mSelectedItem) return;
		mSelectedItem = value;

		if (save && !string.IsNullOrEmpty(PlayerPrefsStringName))
			PlayerPrefs.SetString(PlayerPrefsStringName, value);

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}
}

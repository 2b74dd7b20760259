/*
 * Shows the selected difficulty as a pressed button. It listens to
 * DifficultyManager.DifficultyChanged and applies the saved mode in Start. The buttons' select
 * messages go to DifficultyManager, which saves the choice and raises the event, and the event
 * comes back to DifficultyChanged here. Update keeps reapplying the pressed state to whichever
 * button holds its pressed texture.
 */
using UnityEngine;

public class DifficultyButtonManager : MonoBehaviour {
	
	public ImagemapButtonControl easyButton;
	public ImagemapButtonControl mediumButton;
	public ImagemapButtonControl hardButton;
	
	public Texture easyNormal;
	public Texture easyDepressed;
	
	public Texture mediumNormal;
	public Texture mediumDepressed;
	
	public Texture hardNormal;
	public Texture hardDepressed;
	
	void OnEnable()
	{
		DifficultyManager.DifficultyChanged += DifficultyChanged;
	}
	
	void OnDisable()
	{
		DifficultyManager.DifficultyChanged -= DifficultyChanged;
	}
	
	// Use this for initialization
	void Start () {
		
		// The mode is read straight from PlayerPrefs, with Easy as the default, and handled
		// locally, so nothing is saved and no event fires. A stored string other than the three
		// literals leaves the buttons as set in the inspector.
		string mode = PlayerPrefs.GetString(DifficultyManager.difficultyKeyName, DifficultyManager.easyModeIdentifier);
		
		if(mode == "Easy") {
			DifficultyChanged(0);
		}
		if(mode == "Medium") {
			DifficultyChanged(1);
		}
		if(mode == "Hard") {
			 DifficultyChanged(2);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame, a button showing its pressed texture gets OnMouseOver then OnMouseExit, and
		// the other two are set back to their normal textures.
		if(easyButton.buttonNormalImage == easyDepressed) {
			easyButton.OnMouseOver();
			easyButton.OnMouseExit();
			mediumButton.buttonNormalImage = mediumNormal; // default to normal.
			hardButton.buttonNormalImage = hardNormal;
		}
		if(mediumButton.buttonNormalImage == mediumDepressed) {
			mediumButton.OnMouseOver();
			mediumButton.OnMouseExit();
			easyButton.buttonNormalImage = easyNormal;
			hardButton.buttonNormalImage = hardNormal;
		}
		if(hardButton.buttonNormalImage == hardDepressed) {
			hardButton.OnMouseOver();
			hardButton.OnMouseExit();
			easyButton.buttonNormalImage = easyNormal;
			mediumButton.buttonNormalImage = mediumNormal;
			hardButton.OnMouseExit();
		}
	}
	
	// The buttons' messages, handed on to the static DifficultyManager, which cannot receive them.
	void SelectEasyMode() { DifficultyManager.SelectEasyMode(); }
	void SelectMediumMode() { DifficultyManager.SelectMediumMode(); }
	void SelectHardMode() { DifficultyManager.SelectHardMode(); }
	
	/// <summary>
	/// Levels 0, 1 and 2 mean Easy, Medium and Hard. The chosen button gets its pressed texture;
	/// each other button gets its normal texture, then OnMouseOver followed by OnMouseExit. Any
	/// other value changes nothing.
	/// </summary>
	private void DifficultyChanged(int difficultyLevel) {
		if(difficultyLevel == 0) {
			easyButton.buttonNormalImage = easyDepressed;
			mediumButton.buttonNormalImage = mediumNormal;
			mediumButton.OnMouseOver();
			mediumButton.OnMouseExit();
			
			hardButton.buttonNormalImage = hardNormal;
			hardButton.OnMouseOver();
			hardButton.OnMouseExit();
		}
		
		if(difficultyLevel == 1) {
			mediumButton.buttonNormalImage = mediumDepressed;
			easyButton.buttonNormalImage = easyNormal;
			easyButton.OnMouseOver();
			easyButton.OnMouseExit();
			
			hardButton.buttonNormalImage = hardNormal;
			hardButton.OnMouseOver();
			hardButton.OnMouseExit();
		}
		
		if(difficultyLevel == 2) {
			hardButton.buttonNormalImage = hardDepressed;
			easyButton.buttonNormalImage = easyNormal;
			easyButton.OnMouseOver();
			easyButton.OnMouseExit();
			
			mediumButton.buttonNormalImage = mediumNormal;
			mediumButton.OnMouseOver();
			mediumButton.OnMouseExit();
		}
	}
}

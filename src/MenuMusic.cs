/*
 * Cross-fades a title music source and a menu music source by scene index. Both start playing at
 * volume 0, and Update eases each toward its target. Gameplay start disables the component and the
 * final game over enables it again.
 */
using UnityEngine;

/// <summary>
/// For controlling the menu music cross-fading.
/// </summary>
public class MenuMusic : MonoBehaviour {

	/// <summary>
	/// The music.
	/// </summary>
	public enum Music { TitleTheme, MenuTheme }

	/// <summary>
	/// Title theme AudioSource.
	/// </summary>
	[SerializeField]AudioSource titleMusic;

	/// <summary>
	/// Menu theme AudioSource.
	/// </summary>
	[SerializeField]AudioSource menuMusic;
	
	void Start() {
		titleMusic.volume = 0;
		titleMusic.Play();
		
		menuMusic.volume = 0;
		menuMusic.Play();

		ComboBar.finalGameOver += GameplayEnded;
		MusicEventHandler.gameplayBegun += GameplayStarted;
	}

	void GameplayStarted() {
		enabled = false;
	}

	void GameplayEnded() {
		enabled = true;
	}
	
	void Update() {
		// The target volume comes from the MenuVolume setting, or full volume if it is unset.
		float volume = PlayerPrefs.GetFloat("MenuVolume", 1f);
		if (SceneController.CurrentScene == 0) {
			return;
		}
		else if (SceneController.CurrentScene == 1 || SceneController.CurrentScene == 5
			|| SceneController.CurrentScene == 6) {

				// Lerp by deltaTime approaches the target only gradually, so fading stops once
				// within 95 percent of it. At target 1 and deltaTime 0.02, volume goes from 0 to
				// 0.02 on the first frame.
				if (titleMusic.volume < 0.95f * volume || menuMusic.volume > 0.01f) {
					titleMusic.volume = Mathf.Lerp(titleMusic.volume, volume, Time.deltaTime);
					menuMusic.volume = Mathf.Lerp(menuMusic.volume, 0, Time.deltaTime);
				}
		}
		else if (SceneController.CurrentScene == 3) {
			if (titleMusic.volume > 0.01f || menuMusic.volume > 0.01f) {
				titleMusic.volume = Mathf.Lerp(titleMusic.volume, 0, Time.deltaTime);
				menuMusic.volume = Mathf.Lerp(menuMusic.volume, 0, Time.deltaTime);
			}
		}
		else {
			if (menuMusic.volume < 0.95f * volume || titleMusic.volume > 0.01f) {
				titleMusic.volume = Mathf.Lerp(titleMusic.volume, 0, Time.deltaTime);
				menuMusic.volume = Mathf.Lerp(menuMusic.volume, volume, Time.deltaTime);
			}
		}
	}
}

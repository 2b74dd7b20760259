/*
 * Keeps its GameObject alive across scene loads and destroys it when ComboBar raises
 * finalGameOver, unless the current stage is set to reload on menu load. An object named
 * MusicPlayer has its audio stopped and its clip cleared first.
 */
using UnityEngine;

public class DestroyOnGameOver : MonoBehaviour
{
	void OnEnable()
	{
		DontDestroyOnLoad (gameObject);
		ComboBar.finalGameOver += OnGameOver;
	}

	void OnDisable()
	{
		ComboBar.finalGameOver -= OnGameOver;
	}

	void OnGameOver()
	{
		if(PersistentGameplayData.reloadCurrentStageOnMenuLoad)
			return;

		Debug.Log("DestroyOnGameOver: Destroying " + gameObject.name);

		if(gameObject.name == "MusicPlayer")
		{
			audio.Stop();
			Debug.Log("GAMEOVER BEING CALLED");
			audio.clip = null;
		}

		Destroy (gameObject);
	}
}

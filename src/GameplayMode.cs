/*
 * Holds the gameplay mode on a singleton kept across scene loads; until Start assigns instance,
 * CurrentMode reads Normal and setting it only logs an error.
 */
using UnityEngine;

public class GamePlayMode : MonoBehaviour {

	public enum Mode {
		Normal,
		Pong,
		Rain,
	};
	
	public Mode c_Mode;
	
	public static Mode CurrentMode {
    get {
		if(instance != null) {
			return instance.c_Mode;
		}
		return Mode.Normal;
    }
    set {
		if(instance != null) {
			instance.c_Mode = value;
		} else {
			Debug.LogError("Cannot set Gameplay Mode because the GameplayMode singleton hasnt been instanced.");	
		}
    }
	}
	
	public static GamePlayMode instance;
	
	// Use this for initialization
	void Start () {
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
}

using UnityEngine;

public class PauseScreenManager : MonoBehaviour {
	
	private GamePlayEventController gpec;
	private MusicEventHandler evHandler;
	
	
	// Use this for initialization
	private void Start () {
		// A missing object leaves the field null, and Update then does nothing.
		evHandler = (MusicEventHandler)FindObjectOfType(typeof(MusicEventHandler));
		gpec = (GamePlayEventController) FindObjectOfType(typeof(GamePlayEventController));
	}
	
	// Update is called once per frame
	private void Update () {
	    if(gpec == null || evHandler == null) return;
	}
}

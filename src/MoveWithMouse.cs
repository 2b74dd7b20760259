using UnityEngine;

/// <summary>
/// Moves the player's monster sideways under the player's finger (or the mouse). While a held event is
/// pinned on the monster, each new tap scores it: heldEventTapOccured tells the monster and WordSynced the
/// combo bar.
/// </summary>
public class MoveWithMouse : MonoBehaviour {
	
	public delegate void syncEvents(int scoreAmt);
	public delegate void heldEvent(GameObject heldEventObj);
	
	public static syncEvents WordSynced;
	public static heldEvent heldEventTapOccured;
	
	private GameObject heldEventObject;
	private int heldEventPointValue;
	private bool gameIsPaused;
	
	void OnEnable() {
		TextBubble_IconController.heldEventBegun += iconHeldEventBegun;
		TextBubble_IconController.heldEventEnded += iconHeldEventEnded;
		TextBubble_BubbleController.heldEventBegun += bubbleHeldEventBegun;
		TextBubble_BubbleController.heldEventEnded += bubbleHeldEventEnded;
		MusicEventHandler.gameWasPaused += gameWasPaused;
		MusicEventHandler.gameWasUnPaused += gameWasUnpaused;
	}
	
	void OnDisable() {
		TextBubble_IconController.heldEventBegun -= iconHeldEventBegun;
		TextBubble_IconController.heldEventEnded -= iconHeldEventEnded;
		TextBubble_BubbleController.heldEventBegun -= bubbleHeldEventBegun;
		TextBubble_BubbleController.heldEventEnded -= bubbleHeldEventEnded;
		MusicEventHandler.gameWasPaused -= gameWasPaused;
		MusicEventHandler.gameWasUnPaused -= gameWasUnpaused;
	}
	
	private void gameWasPaused() { gameIsPaused = true; }
	private void gameWasUnpaused() { gameIsPaused = false; }
	
	private void iconHeldEventBegun(int scoreAmt, bool isShredEvent, GameObject go) { heldEventBegun(scoreAmt, go); }
	private void iconHeldEventEnded(int scoreAmt, bool isShredEvent, GameObject go) { heldEventEnded(go); }
	private void bubbleHeldEventBegun(int scoreAmt, bool isShredEvent, GameObject go) { heldEventBegun(scoreAmt, go); }
	private void bubbleHeldEventEnded(int scoreAmt, bool isShredEvent, GameObject go) { heldEventEnded(go); }
	
	private void heldEventBegun(int scoreAmt, GameObject go) {
		heldEventObject = go;
		heldEventPointValue = scoreAmt;
	}
	
	private void heldEventEnded(GameObject go) {
		if(heldEventObject == go) {
			heldEventObject = null;
		}
	}
	
	void Update () {
		if(gameIsPaused || Camera.main == null) return;
		
		if(Input.GetMouseButton(0)) {
			Vector3 fingerPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3(fingerPosition.x, transform.position.y, transform.position.z);
		}
		
		if(Input.GetMouseButtonDown(0) && heldEventObject != null) {
			if(heldEventTapOccured != null) {
				heldEventTapOccured(heldEventObject);
			}
			if(WordSynced != null) {
				WordSynced(heldEventPointValue);
			}
		}
	}
}

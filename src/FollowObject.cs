/*
 * Keeps a trail object 150 units below a tracked text-bubble or icon event, tinted gold or normal
 * from that event's isGold flag. Start sets the colour and caches a sync marker and drop speed,
 * which Update then uses.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {
	
	public GameObject objectToTrack;
	public Color normalEventColor = Color.blue;
	public Color goldEventColor = Color.yellow;
	
	Vector3 targetPosition = Vector3.zero;
	
	private GameObject syncPosition;
	
	private float standaloneDropSpeed;
	
	private bool beingDestroyed;
	
	private TrailRenderer myTrailRend;
	
	// Use this for initialization
	void Start () {
		
		myTrailRend = GetComponent<TrailRenderer>();
		
		// The text controller is checked before the icon controller, so an object carrying both
		// takes its gold flag from the text controller.
		TextBubble_TextController txtBubController = objectToTrack.GetComponent<TextBubble_TextController>();
		TextBubble_IconController iconController = objectToTrack.GetComponent<TextBubble_IconController>();
		
		
		if(txtBubController) {
			if(txtBubController.isGold) {
				transform.renderer.material.color = goldEventColor;
			} else {
				transform.renderer.material.color = normalEventColor;
			}
		} else if(iconController) {
			if(iconController.isGold) {
				transform.renderer.material.color = goldEventColor;
			} else {
				transform.renderer.material.color = normalEventColor;
			}
			
		}else {
			Debug.LogError("The Trail Event Object Could not determine what kind of object it was following. Reverting to default color.");
			transform.renderer.material.color = normalEventColor;
		}
		
		syncPosition = GameObject.Find("DesiredSyncPosition");
		standaloneDropSpeed = GameObject.Find("EventHandler").GetComponent<MusicEventHandler>().dropSpeed;
	}
	
	void OnDestroy() { beingDestroyed = true; }
	
	// Update is called once per frame
	void Update () {
		if(beingDestroyed) {
			return;
		}
		
		// A destroyed tracked object tests false, so the trail then stays where it is.
		if(!objectToTrack)  {
			return;
		}
		
		targetPosition = new Vector3(objectToTrack.transform.position.x, objectToTrack.transform.position.y-150, objectToTrack.transform.position.z+10);
		if(transform.position != targetPosition) {
			
			// While the sync marker is lower than the target, the trail snaps onto the target;
			// otherwise it sinks at dropSpeed times 10 units per second. For example, a drop speed
			// of 5 at 60 frames per second moves it about 0.83 units a frame.
			if(syncPosition.transform.position.y < targetPosition.y){
				transform.position = targetPosition;
				
			} else {
				transform.position = new Vector3(transform.position.x, transform.position.y-(standaloneDropSpeed*10*Time.deltaTime), transform.position.z);
			}
			
		}
	}
}

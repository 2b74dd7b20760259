using UnityEngine;

/// <summary>
/// The ripple on the object named "RippleObject": Grow places it at a point and widens its trigger over
/// growTime, so the bubbles and enemies it reaches react to "RippleObject"; then it shrinks away.
/// activated is true while it grows, and no enemies are handed out meanwhile.
/// </summary>
public class RippleBlast : MonoBehaviour {
	
	public static bool activated = false;
	
	public float maxScale = 1500f;
	public float growTime = 1f;
	
	private float growStartTime;
	
	void Start () {
		transform.localScale = Vector3.zero;
		collider.enabled = false;
	}
	
	public void Grow(Vector3 position) {
		transform.position = position;
		transform.localScale = Vector3.zero;
		collider.enabled = true;
		growStartTime = Time.time;
		activated = true;
	}
	
	void Update () {
		if(!activated) return;
		
		float size = Mathf.Lerp(0f, maxScale, (Time.time - growStartTime) / growTime);
		transform.localScale = new Vector3(size, size, transform.localScale.z == 0 ? 1 : transform.localScale.z);
		
		if(Time.time - growStartTime >= growTime) {
			activated = false;
			collider.enabled = false;
			transform.localScale = Vector3.zero;
		}
	}
	
	void OnDisable() {
		activated = false;
	}
}

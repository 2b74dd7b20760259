using UnityEngine;

/// <summary>
/// An enemy's bullet: Move sends it in a straight line at speed towards where its target stood, until it
/// has flown maxDistance. Its name tells CollectEventObject what it costs ("KillerBullet", "BadBullet").
/// </summary>
public class BulletBehaviors : MonoBehaviour {
	
	public float speed = 100f;
	public float maxDistance = 2000f;
	
	private GameObject target;
	private Vector3 direction = Vector3.zero;
	private float distanceFlown;
	private bool gameIsPaused;
	
	void OnEnable() {
		MusicEventHandler.gameWasPaused += gameWasPaused;
		MusicEventHandler.gameWasUnPaused += gameWasUnpaused;
	}
	
	void OnDisable() {
		MusicEventHandler.gameWasPaused -= gameWasPaused;
		MusicEventHandler.gameWasUnPaused -= gameWasUnpaused;
	}
	
	private void gameWasPaused() { gameIsPaused = true; }
	private void gameWasUnpaused() { gameIsPaused = false; }
	
	public void SetTarget(GameObject newTarget) {
		target = newTarget;
	}
	
	// The level script names the graphic: "Normal", "Bad" or "Killer".
	public void SetBulletGraphicForEnemy(string graphicName) {
		gameObject.name = graphicName + "Bullet";
	}
	
	public void Move() {
		if(target == null) return;
		Vector3 toTarget = target.transform.position - transform.position;
		toTarget.z = 0;
		direction = toTarget.normalized;
	}
	
	void Update () {
		if(gameIsPaused || direction == Vector3.zero) return;
		
		float step = speed * Time.deltaTime;
		transform.position += direction * step;
		distanceFlown += step;
		
		if(distanceFlown >= maxDistance) {
			Destroy(gameObject);
		}
	}
}

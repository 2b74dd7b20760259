using UnityEngine;

public class AutoDestructParticleWhenComplete : MonoBehaviour {

	private ParticleSystem myParSys;
	public bool isPoolObj = false;
	private MusicEventHandler eveHandler;
	
	// Use this for initialization
	void Start () {
		myParSys = GetComponent<ParticleSystem>();
		eveHandler = GameObject.Find("EventHandler").GetComponent<MusicEventHandler>();
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame. Once the particle system stops, the object either goes back to the
		// event pool or is destroyed.
		if(!myParSys.isPlaying){

			if(isPoolObj){
				this.transform.parent = null; // this will prevent it from being destroyed by main game scene if we happen to do that.
				eveHandler.returnObjectToEventPool(this.gameObject);
			} else{
				Destroy(gameObject);
			}

		}
	}
}

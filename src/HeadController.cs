using UnityEngine;

public class HeadController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		LookAtNextEvent();
	}
	
	void LookAtNextEvent(){
		
	}
}

/*
 * Keeps the object parked off to the side at zero scale until Grow is called; Grow makes its
 * collider solid and tweens it larger, and when that tween completes Hide parks it again.
 */
using UnityEngine;
using System.Collections;

public class ForceFieldBlaster : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		transform.position = new Vector3(500.0f,500.0f,0.0f);
		transform.localScale = Vector3.zero;
	}
	
	void Grow(){
		collider.enabled = true;
		collider.isTrigger=false;
		// It starts flat on x and y, then expands to (20, 20, 10) in half a second.
		transform.localScale = new Vector3(0.0f,
		                                   0.0f,
		                                   20.0f);
		
		Hashtable ht = new Hashtable ();
		ht.Add("x",20.0f);
		ht.Add("y",20.0f);
		ht.Add("z",10.0f);
		ht.Add("islocal",true);
		ht.Add("easetype",iTween.EaseType.linear);
		ht.Add("time",0.5f);
		ht.Add("oncomplete","Hide");
		ht.Add("oncompletetarget",gameObject);
		iTween.ScaleTo(this.gameObject,ht);
	}
	
	void Hide(){
		transform.position = new Vector3(500.0f,500.0f,0.0f);
		transform.localScale = Vector3.zero;
	}
}

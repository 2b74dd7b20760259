/*
 * Shrinks the object to near zero on enable, then after waitTime seconds tweens it up to
 * targetScale stretched by 1.5, 1.2 and 1.35 on x, y and z.
 */
using UnityEngine;
using System.Collections;

public class WantIconGrow : MonoBehaviour {

	public UITexture myUITexture;
	public Renderer myRenderer;
	public GameObject sparkleParticle;
	private float enableTime;
	
	public float waitTime = 1.0f;
	
	public string lastIconName = "firstRun";
	public Vector3 targetScale = Vector3.one;
	public AudioClip sparkleSound;
	
	// Use this for initialization
	void OnEnable () {
		transform.localScale = new Vector3(0.00001f,
		                                   0.00001f,
		                                   0.00001f);
		enableTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Zeroing enableTime makes the tween start once per enable; an enable at time zero would
		// never start it.
		if(enableTime!=0 && enableTime+waitTime < Time.time){
			enableTime=0;
			Hashtable param1 =  new Hashtable();
			param1.Add("scale", new Vector3(targetScale.x*1.5f,targetScale.y*1.2f,targetScale.z*1.35f) );
			param1.Add("time",1.0f);
			param1.Add("easetype", iTween.EaseType.easeInExpo);
			param1.Add("oncomplete","CheckForIconChange");
			iTween.ScaleTo(gameObject,param1);
		}
	}
	
	void CheckForIconChange(){
	}

}

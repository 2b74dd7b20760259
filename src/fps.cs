using UnityEngine;
using EasyMotion2D;
public class fps : MonoBehaviour {
	BitmapFontTextRenderer text;
	float time;
	int c;
	// Use this for initialization
	void Start () {
		text=GetComponent<BitmapFontTextRenderer>();
		time=Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		c++;
		// Counts frames over just over one second of real time, so timeScale and pausing do not
		// skew it.
		if(Time.realtimeSinceStartup-time>1){
			text.text="FPS:"+c.ToString();
			time=Time.realtimeSinceStartup;
			c=0;
		}
	}
}

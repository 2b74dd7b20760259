using UnityEngine;

public class LoadingTextAnimator : MonoBehaviour {
	
	private EasyMotion2D.BitmapFontTextRenderer myTextRen;
	private float nextAnimTime = 0;
	/// <summary>
	/// Starts at 1, but the first Update advances it before drawing, so "Loading.." appears first.
	/// </summary>
	private int currAnimFrame = 1; // will be between 1-3
	
	// Use this for initialization
	void Start () {
		myTextRen = this.GetComponent<EasyMotion2D.BitmapFontTextRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (myTextRen != null && nextAnimTime < Time.time){
			// Dots cycle every half second, so one loop of three frames takes 1.5 seconds.
			nextAnimTime = Time.time + 0.5f;
			currAnimFrame += 1;
			// The limit must match the cases in the switch. A frame number with no case would show
			// empty text.
			if (currAnimFrame > 3){ // <-- change this magic number if you want more or fewer animation frames
				currAnimFrame = 1;
			}
			string newText = string.Empty;
			switch (currAnimFrame){
			case 1: newText = "Loading."; break;
			case 2: newText = "Loading.."; break;
			case 3: newText = "Loading..."; break;
			}
			myTextRen.text = newText;
		}
	}
}

/*
 * Pulses an exSpriteFont text: fadeInPulse starts raising its alpha to 1, Update holds it for
 * holdTime seconds, then lowers it to 0 and clears the text. The top colour's alpha is the shared
 * fade value, copied each frame to the bottom, outline and shadow colours.
 */
using UnityEngine;

public class TextFadePulse : MonoBehaviour 
{
	public float fadeSpeed = 0.1f;
	public float holdTime = 3.0f;
	
	public float startFadeVal = 0.0f;
	
	private exSpriteFont myFontRenderer;
	
	public bool isFading = false;
	public bool isFadingIn = false;
	
	private float displayTime = 0.0f;
	// Use this for initialization
	void Start ()
	{
		myFontRenderer = GetComponent<exSpriteFont>();
		
		Color currTopCol = myFontRenderer.topColor;
		Color currBotCol = myFontRenderer.botColor;
		Color currOutlineCol = myFontRenderer.outlineColor;
		
		// Shadow alpha is left as is here and only follows the fade once Update runs one.
		currTopCol.a = startFadeVal;
		currBotCol.a = startFadeVal;
		currOutlineCol.a = startFadeVal;
		
		myFontRenderer.topColor = currTopCol;
		myFontRenderer.botColor = currBotCol;
		myFontRenderer.outlineColor = currOutlineCol;

	}
	
	// Update is called once per frame
	void Update ()
	{
	    if(isFading)
		{
			Color currTopCol = myFontRenderer.topColor;
			Color currBotCol = myFontRenderer.botColor;
			Color currOutlineCol = myFontRenderer.outlineColor;
			Color currshadowCol = myFontRenderer.shadowColor;
			
			float fadeValAmount = currTopCol.a; //Assume there is no alpha customization by gradient
			
			if(isFadingIn)
			{
				// Each direction takes 1 / fadeSpeed seconds, e.g. 10 seconds at the default 0.1.
				fadeValAmount += fadeSpeed * Time.deltaTime;
				
				if(fadeValAmount >= 1.0f)
				{
					fadeValAmount = 1.0f;
					isFadingIn = false;
					
					displayTime = Time.time + holdTime;
				}
			}
			else
			{
				// displayTime starts at 0, so a fade-out begun without a prior fade-in starts at
				// once.
				if(displayTime < Time.time)
				{
					fadeValAmount -= fadeSpeed * Time.deltaTime;
					
					if(fadeValAmount <= 0.0f)
					{
						fadeValAmount = 0.0f;
						GetComponent<exSpriteFont>().text = string.Empty;
						isFading = false;
					}
				}
			}
			
			currTopCol.a = fadeValAmount;
			currBotCol.a = fadeValAmount;
			currOutlineCol.a = fadeValAmount;
			
			
			currshadowCol.a = fadeValAmount;
			
			myFontRenderer.topColor = currTopCol;
			myFontRenderer.botColor = currBotCol;
			myFontRenderer.outlineColor = currOutlineCol;
			myFontRenderer.shadowColor = currshadowCol;
			
		}
	}
	
	
	public void fadeInPulse()
	{
		isFading = true;
		isFadingIn = true;
	}
}

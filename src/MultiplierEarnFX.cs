/*
 * Shows a fading "xN" label whenever the combo multiplier rises. Two ComboBar events set the
 * label's text and tint, and they are subscribed only while the component is enabled. FixedUpdate
 * then steps the label's alpha through fade-in, a hold, and fade-out, and finally clears the text
 * and the highlight.
 */
using UnityEngine;

public class MultiplierEarnFX : MonoBehaviour
{
	[SerializeField]
	private float fadeSpeed = 0.03f;
	
	private float timeToFadeOut = 0f;
	private float timeToFadeIn = 0f;
	
	private exSpriteFont displayFont;
	
	public Color colorOnNewBestMultiplier = Color.green;
	
	public GameObject bestStreakDisplayText;
	
	void OnEnable()
	{
		ComboBar.newMultiplier += new ComboBar.musicEventOccur(newMultiplier);
		ComboBar.bestMultiplierForSongReached += new ComboBar.musicEventOccur(bestMultiplierForSongReached);
	}
	void OnDisable()
	{
		ComboBar.newMultiplier -= newMultiplier;
		ComboBar.bestMultiplierForSongReached -= bestMultiplierForSongReached;
	}
	
	// Use this for initialization
	void Start ()
	{
		displayFont = GetComponent<exSpriteFont>();
		
		// The label starts fully transparent and empty, and it appears only once a multiplier
		// above 1 arrives.
		displayFont.topColor = new Color(1f, 1f, 1f, 0f);
		displayFont.botColor = new Color(1f, 1f, 1f, 0f);
		displayFont.outlineColor = new Color(1f, 1f, 1f, 0f);
		
		displayFont.text = string.Empty;
		
		gameObject.layer = LayerMask.NameToLayer("Default");
	}
	
	void FixedUpdate ()
	{
		Color tempTopColor = Color.white;
		Color tempBotColor = Color.white;
		Color tempOutlineColor = Color.white;
		
		// Each fixed step moves alpha by fadeSpeed, so at the default 0.03 a full fade takes about
		// 34 steps. Fade-in starts from the current alpha, so a new multiplier during a fade-out
		// brightens the label again.
		if(timeToFadeIn > 0f)
		{
			tempTopColor = displayFont.topColor;
			tempBotColor = displayFont.botColor;
			tempOutlineColor = displayFont.outlineColor;
			tempTopColor.a += fadeSpeed;
			tempBotColor.a += fadeSpeed;
			tempOutlineColor.a += fadeSpeed;
			
			if(tempTopColor.a >= 1f)
			{
				tempTopColor.a = 1f;
				tempBotColor.a = 1f;
				tempOutlineColor.a = 1f;
				
				timeToFadeIn = 0f;
				// Reaching full alpha holds the label for 1.5 s, then it fades out.
				timeToFadeOut = Time.time + 1.5f;
			}
			
			displayFont.topColor = tempTopColor;
			displayFont.botColor = tempBotColor;
			displayFont.outlineColor = tempOutlineColor;
		}
		else if(timeToFadeOut > 0f && timeToFadeOut < Time.time)
		{
			tempTopColor = displayFont.topColor;
			tempBotColor = displayFont.botColor;
			tempOutlineColor = displayFont.outlineColor;
			tempTopColor.a -= fadeSpeed;
			tempBotColor.a -= fadeSpeed;
			tempOutlineColor.a -= fadeSpeed;
			
			if(tempTopColor.a <= 0f)
			{
				tempTopColor.a = 0f;
				tempBotColor.a = 0f;
				tempOutlineColor.a = 0f;
				
				timeToFadeOut = 0f;
				
				// The text is cleared once the label is invisible, so a later fade-in shows only
				// fresh text; a new best's tint and glow layer go with it.
				displayFont.text = string.Empty;
				tempTopColor = tempBotColor = new Color(1f, 1f, 1f, 0f);
				gameObject.layer = LayerMask.NameToLayer("Default");
			}
			
			displayFont.topColor = tempTopColor;
			displayFont.botColor = tempBotColor;
			displayFont.outlineColor = tempOutlineColor;
		}
	}
	
	private void newMultiplier(int newVal)
	{
		if(newVal == 1) return;
		
		displayFont.text = "x" + newVal.ToString();
		
		// Any positive value starts the fade-in; the amount is never read as a time.
		timeToFadeIn = 0.1f;
	}
	
	private void bestMultiplierForSongReached(int newVal)
	{
		// As in newMultiplier, a multiplier of 1 is ignored.
		if(newVal == 1) return;
		
		gameObject.layer = LayerMask.NameToLayer("GlowEffect");
		
		displayFont.topColor = colorOnNewBestMultiplier;
		displayFont.botColor = colorOnNewBestMultiplier;
	}
	
}

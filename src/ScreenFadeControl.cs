/*
 * Fades the UITexture on this object by lerping its material colour between opaque white and
 * transparent white. Start sets the initial end, toggleFadeIn and toggleFadeOut restart a fade,
 * and Update advances it until completion, when an optional message is sent and the texture may be
 * hidden.
 */
using UnityEngine;

public class ScreenFadeControl : MonoBehaviour 
{
	public float fadeSpeed = 1.0f;
	public bool startFadedOut = false;
	
	public GameObject objectToEnableOnFadeComplete;
    public GameObject objectToCallMethodOn;
    public string methodToCallOnObject;

    private float currFadeAmount = 0.0f;
	private bool isFading = false;

    Material targetMat;

	Color fadeTargetColor;
	Color fadingFromColor;
	
	Color fadedInCol = Color.white;
	Color fadedOutCol = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	
	UITexture uiTextureObj;

	// Use this for initialization
	void Start () 
	{
        uiTextureObj = GetComponent<UITexture>();
        targetMat = uiTextureObj.material;

        if (startFadedOut)
        {
            targetMat.color = fadedOutCol;

            uiTextureObj.enabled = false;
        }
        else
        {
            targetMat.color = fadedInCol;

            uiTextureObj.enabled = true;
        }

	}
	
	public void toggleFadeIn()
	{
        // Snapping to the start colour first makes every fade begin from the full opposite end,
        // even if called mid-fade.
        targetMat.color = fadedOutCol;

		isFading = true;
		currFadeAmount = 0.0f;
		
		fadeTargetColor = fadedInCol;
        fadingFromColor = targetMat.color;
		
		uiTextureObj.enabled = true;
	}
	
	public void toggleFadeOut()
	{
        targetMat.color = fadedInCol;

		isFading = true;
		currFadeAmount = 0.0f;
		
		fadeTargetColor = fadedOutCol;
        fadingFromColor = targetMat.color;
		
		uiTextureObj.enabled = true;
	}
	
	void Update()
	{
		if(isFading)
		{
			// A fade lasts 1 / fadeSpeed seconds, e.g. fadeSpeed 0.5 gives 2 seconds; Color.Lerp
			// clamps the overshoot on the last frame.
			currFadeAmount += fadeSpeed * Time.deltaTime;
			
			targetMat.color = Color.Lerp(fadingFromColor, fadeTargetColor, currFadeAmount);
			
			if(currFadeAmount >= 1.0f)
			{
                if (objectToCallMethodOn != null && methodToCallOnObject != string.Empty)
                {
                    objectToCallMethodOn.SendMessage(methodToCallOnObject, SendMessageOptions.DontRequireReceiver);
                }
				
				isFading = false;
				
				// With startFadedOut false, the texture is hidden after either fade finishes,
				// fade-ins included; otherwise it stays enabled.
				if(!startFadedOut)
				{
					uiTextureObj.enabled = false;
				}
			}
		}
	}
	
}

// Stand-in for NGUI's UIFilledSprite: a UISprite that shows only a fraction of itself; keeps the
// fill amount (0 to 1) that the game sets; draws nothing.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	// How much of the sprite is shown, clamped to 0..1.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

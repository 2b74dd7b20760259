// Stand-in for NGUI's UIWidget: the base of the widgets the game touches (UILabel, UISprite,
// UITexture); keeps the tint colour that the game sets. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	// The widget's tint. Kept exactly as set (the game fades alpha past 0 and 1 and tests it).
	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}
}

// Stand-in for NGUI's UISprite: keeps the name of the atlas sprite it shows and its colour;
// draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	string mSpriteName = "";

	// Name of the sprite in the widget's atlas.
	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

// Stand-in for ex2D's exSpriteFont: a bitmap-font text renderer. Keeps the text and the colours
// the game sets (top/bottom gradient, outline, shadow); draws nothing.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;
	public bool useOutline = false;
	public Color outlineColor = Color.black;
	public Color shadowColor = Color.black;
}

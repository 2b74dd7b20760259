// Stand-in for EasyMotion2D's BitmapFontTextRenderer: renders text in a bitmap font. Keeps the
// text and the 2D scale the game sets; draws nothing.
using UnityEngine;

namespace EasyMotion2D
{
	public class BitmapFontTextRenderer : MonoBehaviour
	{
		public string text = "";
		public Vector2 localScale = Vector2.one;
	}
}

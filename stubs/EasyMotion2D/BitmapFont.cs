// Stand-in for EasyMotion2D's BitmapFont: a bitmap font asset that palettes refer to. The game
// only passes it around; it holds nothing here.
using UnityEngine;

namespace EasyMotion2D
{
	public class BitmapFont : ScriptableObject
	{
	}
}

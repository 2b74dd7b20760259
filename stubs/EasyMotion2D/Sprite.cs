// Stand-in for EasyMotion2D's Sprite: a sprite asset that the song icon lists refer to. The game
// only keeps references to it; it holds nothing here.
using UnityEngine;

namespace EasyMotion2D
{
	public class Sprite : ScriptableObject
	{
	}
}

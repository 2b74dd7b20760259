// Stand-in for EasyMotion2D's SpriteRenderer: renders one sprite. Keeps the 2D scale the game
// sets; draws nothing.
using UnityEngine;

namespace EasyMotion2D
{
	public class SpriteRenderer : MonoBehaviour
	{
		public Vector2 localScale = Vector2.one;
	}
}

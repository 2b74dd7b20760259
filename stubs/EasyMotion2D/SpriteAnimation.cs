// Stand-in for EasyMotion2D's SpriteAnimation: plays sprite animations on an object. The game
// only stops it, and nothing here starts a clip, so Stop has nothing to end; draws nothing.
using UnityEngine;

namespace EasyMotion2D
{
	public class SpriteAnimation : MonoBehaviour
	{
		public void Stop()
		{
		}
	}
}

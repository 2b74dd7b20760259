// Stand-in for ex2D's exSpriteAnimClip: an animation clip asset. Only its name (the asset name)
// and its length in seconds matter here; it has no frames.
using UnityEngine;

public class exSpriteAnimClip : ScriptableObject
{
	public float length = 0f;
}

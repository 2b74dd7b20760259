// Stand-in for ex2D's exSprite: a 2D sprite renderer. Keeps what the game sets (colour, scale,
// size, atlas and sprite index, the camera it renders for); draws nothing.
using UnityEngine;

public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector2 scale = Vector2.one;
	public float width = 0f;
	public float height = 0f;
	// When true the sprite uses width/height instead of its texture's size.
	public bool customSize = false;
	public bool trimTexture = false;
	public exAtlas atlas;
	public Camera renderCamera;

	int mIndex = -1;

	// Shows sprite number `index` of `atlas`.
	public void SetSprite(exAtlas atlas, int index, bool resize)
	{
		this.atlas = atlas;
		mIndex = index;
	}
}

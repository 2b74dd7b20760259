// Stand-in for ex2D's exAtlas: an atlas asset of packed sprites. Holds only the sprites' names,
// in atlas order (filled by whoever builds the atlas), so that GetIndexByName can answer.
using System.Collections.Generic;
using UnityEngine;

public class exAtlas : ScriptableObject
{
	public List<string> spriteNames = new List<string>();

	// Index of the named sprite in the atlas, or -1 when the atlas has no such sprite.
	public int GetIndexByName(string name)
	{
		return spriteNames.IndexOf(name);
	}
}

// Stand-in for ex2D's exLayer: a node in ex2D's draw-order tree. Keeps its child layers in order;
// draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class exLayer : MonoBehaviour
{
	List<exLayer> mChildren = new List<exLayer>();

	// Puts `layer` at position `index` among this layer's children (moving it if already there).
	public void InsertAt(int index, exLayer layer)
	{
		if (layer == null) return;
		mChildren.Remove(layer);
		mChildren.Insert(Mathf.Clamp(index, 0, mChildren.Count), layer);
	}
}

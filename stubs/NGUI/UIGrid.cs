// Stand-in for NGUI's UIGrid: lays its children out in cells. Here the cells are the places the
// children held when the grid first repositions (in child order); setting repositionNow moves
// the active children, in order, into the first cells, so hidden rows leave no gaps.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	// Set by the game to ask for a re-layout on the next frame.
	public bool repositionNow = false;

	List<Vector3> mCells;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;

		Transform t = transform;
		if (mCells == null)
		{
			mCells = new List<Vector3>();
			for (int i = 0; i < t.childCount; ++i) mCells.Add(t.GetChild(i).localPosition);
		}

		int cell = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			if (cell < mCells.Count) child.localPosition = mCells[cell];
			++cell;
		}
	}
}

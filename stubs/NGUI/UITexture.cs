// Stand-in for NGUI's UITexture: a widget that shows a material's texture; keeps the material
// that the game sets or reads (the game fades and swaps it); draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField]
	Material mMaterial;

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}
}

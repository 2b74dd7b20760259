/*
 * Holds per-icon settings as a ScriptableObject asset; isNew starts true and is hidden from the
 * Inspector.
 */
using UnityEngine;

public class IconData : ScriptableObject
{
	public string name;
	public bool canBeWanted;

	public string textureName;
	public Color iconColor;

	[HideInInspector]
	public bool isNew = true;
}

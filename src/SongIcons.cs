/*
 * Serializable pairing of a song name with its icon sprites.
 */
using UnityEngine;

[System.Serializable]
public class SongIcons {
	public string songName;
	public EasyMotion2D.Sprite[] icons;
}

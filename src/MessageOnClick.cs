/*
 * On a mouse press over its collider, logs the last '-'-separated part of the GameObject's name,
 * e.g. "Artist-Pop" logs "Pop"; empty parts are dropped first.
 */
using UnityEngine;

public class MessageOnClick : MonoBehaviour
{
	public MessageOnClick () 
	{
	
	}

	void OnMouseDown()
	{
		string[] components = gameObject.name.Split (new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);

		UnityEngine.Debug.Log ("Chose the artist: " + components[components.Length - 1]);
	}
}

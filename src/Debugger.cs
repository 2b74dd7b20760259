/*
 * Draws nothing, since its OnGUI method has an empty body.
 */
using UnityEngine;

public class Debugger : MonoBehaviour{
	
	void OnGUI () {
	}
}

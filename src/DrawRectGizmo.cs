/*
 * In the editor, draws a solid cube gizmo with side rectSize, centred on this object.
 */
using UnityEngine;

public class DrawRectGizmo : MonoBehaviour {
	public Color gizmoColor = Color.yellow;
	public float rectSize = 20f;
	
	void OnDrawGizmos(){
		Gizmos.color = gizmoColor; 
		Gizmos.DrawCube(this.transform.position, new Vector3(rectSize,rectSize,rectSize));
	}
}

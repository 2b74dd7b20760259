/*
 * Treats each node's first child as its next path node. The hierarchy is re-read every frame, in
 * edit mode too, and drawn as linked spheres, with a cube marking a node that has no child.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathNode : MonoBehaviour {

    private Transform nextNode;
    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        if(nextNode != null)
        {
            Gizmos.DrawSphere(this.transform.position, 5f);
            Gizmos.DrawLine(this.transform.position, nextNode.position);
        }
        else
        {
            Gizmos.DrawCube(this.transform.position, new Vector3(10f, 10f, 10f));
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (this.transform.childCount > 0)
        {
            // Only child 0 counts, so a path is a chain of nested transforms.
            nextNode = this.transform.GetChild(0);
        }
        else
        {
            nextNode = null;
        }
	}
}

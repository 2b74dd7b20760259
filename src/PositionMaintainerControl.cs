/*
 * Pins the flagged local position axes to their values at Start by rewriting them every frame, in
 * edit mode as well as play mode, so any other change to those axes is undone.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PositionMaintainerControl : MonoBehaviour 
{
    public bool maintainXPos = false;
    public bool maintainYPos = false;
    public bool maintainZPos = false;

    private float xPos;
    private float yPos;
    private float zPos;

	void Start () 
    {
        Vector3 currPos = transform.localPosition;

        // Unflagged axes are not captured, so turning a flag on after Start pins that axis to 0.
        if (maintainXPos)
            xPos = currPos.x;
        if (maintainYPos)
            yPos = currPos.y;
        if (maintainZPos)
            zPos = currPos.z;
	}
	
	// Update is called once per frame
	void Update () 
    {
        Vector3 currPos = transform.localPosition;

        if (maintainXPos)
            currPos.x = xPos;
        if (maintainYPos)
            currPos.y = yPos;
        if (maintainZPos)
            currPos.z = zPos;

        transform.localPosition = currPos;
	}
}

/*
 * Moves cameraObject to the position of the first child of cameraNodes whose name matches exactly,
 * and returns that child. If no child matches, it logs an error and returns null. Both static
 * fields must be assigned before the first call.
 */
using UnityEngine;

public static class CameraNodeManager
{
	public static GameObject cameraNodes;
	public static GameObject cameraObject = null;

	public static GameObject changeCameraPosition(string nodeName)
	{
		foreach (Transform child in cameraNodes.transform) 
		{
			GameObject childGameObject = child.gameObject;
			if(childGameObject.name == nodeName)
			{
				cameraObject.transform.position = childGameObject.transform.position;
				return childGameObject;
			}
		}
		Debug.LogError("ERROR: CameraNodeManager was unable to find the Camera Node named " + nodeName + " when attempting to change the camera position.");
		return null;
	}


}

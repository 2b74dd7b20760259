/*
 * Moves the object to androidPosition in local space each time it is enabled.
 */
using UnityEngine;

public class PositionOnDeviceType : MonoBehaviour {
	public Vector3 iOSPosition;
	public Vector3 androidPosition;
	public Vector3 pcMacPosition;
	
	void OnEnable(){
		transform.localPosition = androidPosition;
	}
}

/*
 * Pans an orthographic camera to a point with iTween and eases its orthographic size while the
 * move runs. ZoomIn clears zoomedIn and sets changingZoom, so Update lerps toward
 * zoomedCameraSize. ZoomOut sets zoomedIn, so Update lerps toward unZoomedCameraSize. Each tween's
 * completion handler flips zoomedIn and clears changingZoom, which stops the lerp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LimitMapCameraBounds : MonoBehaviour {
	
	public Rect zoomedCameraBounds = new Rect();
	public float zoomedCameraSize = 1.339508F;
	public Rect unZoomedCameraBounds = new Rect();
	public float unZoomedCameraSize = 1.339508F;
	[SerializeField]
	float zoomSpeed = 5.0f;
	
	public Vector3 targetPosition = Vector3.zero;
	public bool zoomedIn = false;

	private float lastTouchTime = 0.0F;
	
	public List<Vector3> autoZoomLocations = new List<Vector3>();
	
	public bool changingZoom = false;

	void Update () {
		if(changingZoom){
			if(zoomedIn){
				if(camera.orthographicSize!=unZoomedCameraSize){
					// A lerp factor of zoomSpeed*deltaTime closes a fixed share of the gap each
					// frame, for example 5*0.02 = 10%, so the size may stop short of the target
					// when the move ends.
					camera.orthographicSize = Mathf.Lerp(camera.orthographicSize,unZoomedCameraSize, zoomSpeed*Time.deltaTime);
				}
			
			}else{
				if(camera.orthographicSize!=zoomedCameraSize){
					camera.orthographicSize = Mathf.Lerp(camera.orthographicSize,zoomedCameraSize, zoomSpeed*Time.deltaTime);
				}
			
			}
		}//end zoom changing
	}

	public void ZoomIn(int index){
		// autoZoomLocations holds local points; they are converted to world space here because the
		// other overload converts back.
		ZoomIn(transform.TransformPoint(autoZoomLocations[index]));
	}
	
	public void ZoomIn(Vector3 toPosition){
		Debug.Log("Moving and zooming Camera to "+toPosition.ToString());
		
		targetPosition = transform.InverseTransformPoint(toPosition);

		// The rect's width and height are used as the maximum x and y, not as extents.
		float clampedX = Mathf.Clamp(targetPosition.x,zoomedCameraBounds.x, zoomedCameraBounds.width);
		float clampedY = Mathf.Clamp(targetPosition.y,zoomedCameraBounds.y, zoomedCameraBounds.height);
		
		Hashtable ht = new Hashtable ();
		
		ht.Add("x",clampedX);
		ht.Add("y",clampedY);
		ht.Add("islocal",true);
		ht.Add("time",1.0f);
		ht.Add("oncompletetarget",this.gameObject);
		ht.Add("oncomplete","ZoomInComplete");
		changingZoom = true;
		zoomedIn = false;
		iTween.MoveTo(this.gameObject,ht);
	}
	
	void ZoomInComplete(){
		zoomedIn=true;
		changingZoom=false;
	}
	
	void ZoomOut(){
		Debug.Log("Zooming Out");
		
		Hashtable ht = new Hashtable ();
		
		ht.Add("x",0.0f);
		ht.Add("y",0.0f);
		ht.Add("islocal",true);
		ht.Add("time",0.5f);
		ht.Add("oncompletetarget",this.gameObject);
		ht.Add("oncomplete","ZoomOutComplete");
		changingZoom = true;
		zoomedIn = true;
		iTween.MoveTo(this.gameObject,ht);
	}
	
	
	void ZoomOutComplete(){
		zoomedIn=false;
		changingZoom=false;
	}
}

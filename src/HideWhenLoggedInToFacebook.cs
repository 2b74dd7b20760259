/*
 * Each frame, hides every direct child while logged in to Facebook and shows them all otherwise;
 * the object itself stays active.
 */
using UnityEngine;

public class HideWhenLoggedInToFacebook : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if(FacebookLoginDialog.LoggedInToFacebook()){
			foreach (Transform t in transform){
				t.gameObject.SetActive(false);
			}
		}else{
			foreach (Transform t in transform){
				t.gameObject.SetActive(true);
			}			
		}
	}
}

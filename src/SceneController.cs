using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is used to control the current scene by sliding between each. This works by scrolling 
/// one camera back and forth horizontally depending on what scene is currently selected.
/// </summary>
public class SceneController : MonoBehaviour
{
	/// <summary>
	/// The camera that slides back and forth.
	/// </summary>
	[SerializeField]
	Camera sceneCamera;
	
	[SerializeField]
	UISprite cameraFadePlane;
	
	int currentScene;
	int previousScene;
	
	/// <summary>
	/// The list of available scenes. The camera will pan across each of these sequentially.
	/// </summary>
	[SerializeField]
	List<GameObject> scenes = new List<GameObject>();

	/// <summary>
	/// Occurs when the scene is changed.
	/// </summary>
	public static event Action SceneChanged;

	/// <summary>
	/// Gets the index of the current scene.
	/// </summary>
	/// <value>The index of the current scene.</value>
	public static int CurrentScene {
		get {
			// Searches the scene for the controller on every read.
			SceneController c = (SceneController)FindObjectOfType( typeof( SceneController ) );
			return c.currentScene;
		}
	}
	
	/// <summary>
	/// The screen starts fully black, so the first move skips the fade-out.
	/// </summary>
	void Awake() {
		cameraFadePlane.color = Color.black;
		ChangeScene( 0 );
	}

	void Start() {
		FacebookLoginDialog.LoginDidFinish += FacebookLoginDidFinish;
	}

	void OnDestroy() {
		FacebookLoginDialog.LoginDidFinish -= FacebookLoginDidFinish;
	}

	void FacebookLoginDidFinish() {
		// A results screen is any scene whose name contains "RESULT", ignoring case.
		if( scenes[currentScene] != null && scenes[currentScene].gameObject.name.ToUpper().Contains( "RESULT" ) ) {
			Debug.Log( "Completed Login to Facebook. We Are on Results Screen, lets updated it all." );
			Leaderboard l = (Leaderboard)FindObjectOfType( typeof( Leaderboard ) );
			l.UpdateLeaderboard();
		}
	}

	public void ChangeScene( string sceneNumber ) {
		// Convert.ToInt16 throws on text that isn't a number.
		ChangeScene( Convert.ToInt16( sceneNumber ) );
	}

	/// <summary>
	/// Uses the first scene whose name contains sceneName (case-sensitive). With no match it falls
	/// back to scene 0.
	/// </summary>
	public void ChangeSceneByName( string sceneName ) {
		int s = 0;
		for( int i = 0; i < scenes.Count; i++ ) {
			if( scenes[i].name.Contains( sceneName ) ) {
				s = i;
				break;
			}
		}
		ChangeScene( s );
	}
	
	/// <summary>
	/// Will pan the camera after loading the store scene, then will call a purchase.
	/// </summary>
	public void GoToStore( string purchaseID ) {
		ChangeSceneByName( "Store" );
		Game.PurchaseProduct( purchaseID );
	}
	
	/// <summary>
	/// Changes the scene by pre-specified scene number.
	/// </summary>
	/// <param name="sceneNumber">Scene number.</param>
	public void ChangeScene( int sceneNumber ) {
		// The index isn't range-checked against scenes.
		previousScene = currentScene;
		currentScene = sceneNumber;

		// Entering a results scene while logged in fetches friends before the camera moves.
		if( scenes[currentScene].name.ToUpper().Contains( "RESULT" ) && FacebookLoginDialog.LoggedInToFacebook() ) {
			FacebookUserController.GetFacebookFriends();
		}

		StartCoroutine( CameraMove( scenes[currentScene].transform.localPosition ) );
	}

	/// <summary>
	/// Returns to the previous scene.
	/// </summary>
	public void PreviousScene() {
		currentScene = previousScene;
		// Only one step back is kept: after returning, the previous scene becomes 0.
		previousScene = 0;
		
		StartCoroutine( CameraMove( scenes[currentScene].transform.localPosition ) );
	}
	
	/// <summary>
	/// Fades to black at 2 alpha per second (about half a second from clear), then jumps the camera
	/// with a 0.01 s tween that calls OnCameraMove.
	/// </summary>
	IEnumerator CameraMove( Vector3 newPosition ) {
		while( cameraFadePlane.color.a < 1 ) {
			cameraFadePlane.color = new Color( cameraFadePlane.color.r, cameraFadePlane.color.g, cameraFadePlane.color.b, cameraFadePlane.color.a + 2.0f * Time.deltaTime );
			yield return new WaitForEndOfFrame();
		}

		Hashtable tween = new Hashtable();
		tween.Add( "x", newPosition.x );
		tween.Add( "y", newPosition.y );
		tween.Add( "islocal", true );
		tween.Add( "time", 0.01f );
		tween.Add( "oncomplete", "OnCameraMove" );
		tween.Add( "oncompletetarget", gameObject );

		iTween.MoveTo( sceneCamera.gameObject, tween );
	}
	
	/// <summary>
	/// SceneChanged fires while the screen is still black, before the fade-in.
	/// </summary>
	void OnCameraMove() {
		Debug.Log( "Scene Change complete." );
		if( SceneChanged != null ) {
			SceneChanged();
		}
		StartCoroutine( CameraFadeIn() );
	}
	
	IEnumerator CameraFadeIn() {
		// Unused assets are freed while the screen is black, then it fades in at the same rate.
		yield return Resources.UnloadUnusedAssets();

		while( cameraFadePlane.color.a > 0 ) {
			cameraFadePlane.color = new Color( cameraFadePlane.color.r, cameraFadePlane.color.g, cameraFadePlane.color.b, cameraFadePlane.color.a - 2.0f * Time.deltaTime );
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForEndOfFrame();

		// Scene 0 holds for 6 seconds after fading in, then moves to scene 1 on its own.
		if( currentScene == 0 ) {
			yield return new WaitForSeconds(6);
			ChangeScene( 1 );
		}
	}

}

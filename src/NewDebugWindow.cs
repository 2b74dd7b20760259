/*
 * In debug builds with enableDebugWindow set, draws a button near the top center that toggles a
 * window whose first button clears all PlayerPrefs.
 */
using UnityEngine;

public class NewDebugWindow : MonoBehaviour
{
	
	public bool enableDebugWindow;
	public GUISkin skin;
	
	private bool showingWindow = false;
	
	void OnGUI()
	{
		GUI.skin = skin;
		
		if( Debug.isDebugBuild && enableDebugWindow )
		{
			Rect buttonRect = new Rect( (Screen.width / 2), 10, 100, 40 );
			
			if( GUI.Button( buttonRect, "Debug" ) )
			{
				showingWindow = !showingWindow;
			}
			
			if( showingWindow )
			{
				Rect windowRect = new Rect( 15, 50, Screen.width - 30, 300);
				// buildWindow draws the window's contents on each GUI pass while showingWindow
				// stays true.
				GUILayout.Window( 0, windowRect, buildWindow, "MM Debug" );
				
			}
		}
	}
	
	void buildWindow( int windowID )
	{
		if( GUILayout.Button( "Reset PlayerPrefs", GUILayout.Height(60) ) )
		{
			PlayerPrefs.DeleteAll();
		}

		if( GUILayout.Button( "DELETE BUNDLES AND XML FILES.", GUILayout.Height(60) ) )
		{
			Debug.Log( "Nothing to delete on android" );
			return;
		}
	}
}

using UnityEngine;

/// <summary>
/// A class which makes it easy to change materials on objects which don't work on some OpenGL versions.
/// </summary>
public class OpenGLSolution : MonoBehaviour {
	
	/// <summary>
	/// The open GL 3.0 version of this material. (The same material, but a solution that works on
	/// OpenGL 3.0 devices.)
	/// </summary>
	public Material openGL3;
	/// <summary>
	/// The open GL 2.0 version of this material. (The same material, but a solution that works on
	/// OpenGL 2.0 devices.)
	/// </summary>
	public Material openGL2;
	
	void Start () {
		Debug.Log("Graphics Version: " + SystemInfo.graphicsDeviceVersion);
		// The OpenGL 2 material is always applied. The logged version doesn't affect the choice.
		renderer.material = openGL2;
	}
}

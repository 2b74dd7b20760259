using UnityEngine;

/// <summary>
/// Empty placeholder; holds no path logic.
/// </summary>
public class PathNodeController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Empty placeholder component; Start and Update do nothing.
/// </summary>
public class MonsterBundleManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Shows three OnGUI buttons that spawn a sprite, an icon event or a text prefab at spawnLocation.
 * After each spawn it shifts spawnLocation 0.6 units along its own x axis, so the next spawn sits
 * beside the last one.
 */
using UnityEngine;

public class DrawCallDebugging : MonoBehaviour {

	public GameObject spritePrefab;
	public GameObject iconEventPrefab;
	public GameObject textPrefab;

	public Transform spawnLocation;

	void OnGUI(){

		if(GUILayout.Button("Create NGUI Sprite")){
			GameObject instantiatedSprite = Instantiate(spritePrefab, spawnLocation.position, spawnLocation.rotation) as GameObject;
			spawnLocation.Translate(0.6f,0f,0f);
		}

		if(GUILayout.Button("Create Icon Event")){
			GameObject instantiated = Instantiate(iconEventPrefab, spawnLocation.position, spawnLocation.rotation) as GameObject;
			// Each axis is multiplied by 0.25, so a prefab scale of 2 becomes 0.5.
			instantiated.transform.localScale = new Vector3(instantiated.transform.localScale.x*0.25f, instantiated.transform.localScale.y*0.25f, instantiated.transform.localScale.z*0.25f);
			// Hides the spawned icon's children named Object Shadow and HoldEffect, leaving only
			// the icon itself visible.
			instantiated.transform.FindChild("Object Shadow").gameObject.active = false;
			instantiated.transform.FindChild("HoldEffect").gameObject.active = false;
			spawnLocation.Translate(0.6f,0f,0f);
		}

		if(GUILayout.Button("Create Text Object")){
			GameObject instantiatedText = Instantiate(textPrefab, spawnLocation.position, spawnLocation.rotation) as GameObject;
			instantiatedText.transform.FindChild("HoldEffect").gameObject.active = false;
			spawnLocation.Translate(0.6f,0f,0f);
		}

	}
}

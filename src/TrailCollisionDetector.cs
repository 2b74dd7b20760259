/*
 * Scores a trail by testing each frame whether the sync position lies inside the box spanned by
 * any two consecutive child nodes, adding combo score at a limited rate while it does. Once it
 * leaves after having scored, returnObjToPool is sent to sourceObject. Node order is the child
 * order read in Start.
 */
using UnityEngine;

public class TrailCollisionDetector : MonoBehaviour {
	GameObject desiredSyncObj;
	public float gainFrequencyInSeconds = 0.1f;
	private float nextScoreGain;
	public Transform[] nodes 				= new Transform[1];
	public bool trailSyncStarted;
	public bool isRackingUpScore;
	public GameObject sourceObject;
	// Use this for initialization
	void Start () {
		desiredSyncObj 						= GameObject.Find("DesiredSyncPosition");
	
		nodes								= new Transform[transform.childCount];
		for(int i = 0; i < transform.childCount; i++){
			nodes[i]						= transform.GetChild(i);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(trailSyncStarted){
			Vector3 camWithAdjust = desiredSyncObj.transform.position;
			// Checks start only once the sync point is level with or above the first node. A pair
			// counts only when the sync point lies strictly between the two x values and strictly
			// above nodes[i] and below nodes[i + 1] in y; pairs with equal x match neither test.
			if(desiredSyncObj.transform.position.y >= nodes[0].position.y){
				bool isOnTrail = false;
				for(int i = 0; i < nodes.Length - 1; i++){
				    if(nodes[i + 1].position.x < nodes[i].position.x){
				        if(desiredSyncObj.transform.position.x < nodes[i].position.x){
				            if(desiredSyncObj.transform.position.x > nodes[i + 1].position.x){
				                if(desiredSyncObj.transform.position.y < nodes[i + 1].position.y){
				                    if(desiredSyncObj.transform.position.y > nodes[i].position.y){
				                        isOnTrail = true;
				                        RackUpScore();
				                    }
				                }
				            }
				        }
				    }
				    if (nodes[i + 1].position.x > nodes[i].position.x){
				        if (desiredSyncObj.transform.position.x > nodes[i].position.x){
				            if (desiredSyncObj.transform.position.x < nodes[i + 1].position.x){
				                if (desiredSyncObj.transform.position.y < nodes[i + 1].position.y){
				                    if (desiredSyncObj.transform.position.y > nodes[i].position.y){
				                        isOnTrail = true;
				                        RackUpScore();
				                    }
				                }
				            }
						} 
					}
				}
				// Leaving the trail after scoring at least once sends returnObjToPool to the
				// components on sourceObject and its children.
				if(isRackingUpScore && !isOnTrail){
					print("OFF TRAIL");
					sourceObject.BroadcastMessage("returnObjToPool");
				}
			}
		}
	}
	
	/// <summary>
	/// Adds 10 to the ComboBar at most once per gainFrequencyInSeconds; at 0.1 s that is up to 100
	/// points a second, and several matching pairs in one frame still score once.
	/// </summary>
	void RackUpScore(){
		if (Time.time >= nextScoreGain) {
			Debug.Log("Standing in a trail! WoooooT!");
			ComboBar RackCombo = GameObject.Find("ComboBar").GetComponent<ComboBar>();
				RackCombo.currentScore += 10;
			Game inGame = FindObjectOfType(typeof(Game)) as Game;
			Instantiate(inGame.collectedEventPrefab, transform.position, transform.rotation);
			nextScoreGain = Time.time + gainFrequencyInSeconds;
		}
		isRackingUpScore = true;
	}
}

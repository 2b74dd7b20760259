/*
 * Shows child state objects according to the combo multiplier reported by
 * ComboBar.multiplierChanged. Each index pairs an entry of stateObjects with the multiplier value
 * in multiplierStateChangeValue that selects it, so both arrays need the same length. A clearing
 * activation raises multiplierReset and hides every direct child before showing the chosen state
 * and broadcasting PlayDefault to it. A separate coroutine points exSprite components under the
 * states at the gameplay camera once that camera exists.
 */
using UnityEngine;
using System.Collections;

public class MultiplierStateManager : MonoBehaviour 
{
    public delegate void multiplierStateEvent();
    /// <summary>
    /// Raised each time a clearing activation runs, before the children are hidden.
    /// </summary>
    public static event multiplierStateEvent multiplierReset;
	
    public int currentState = 0;
	public GameObject[] stateObjects = new GameObject[1];
	public int[] multiplierStateChangeValue = new int[1];
    public bool newStateDeactivatesAllOtherStates = false;
    public exLayer sceneSourceLayer = null;
	
    void OnEnable () 
	{
		ComboBar.multiplierChanged += CheckForStateChange;
	}
	
	void OnDisable()
	{
		ComboBar.multiplierChanged -= CheckForStateChange;
	}
	
	void Start ()
	{
		if(sceneSourceLayer != null)
		{
			exLayer mng = GameObject.Find("Main Gameplay Camera").GetComponent<exLayerMng>();
            mng.InsertAt(0, sceneSourceLayer);
		}
		
		// A length mismatch is logged and Debug.Break pauses the editor, but execution continues.
		if(multiplierStateChangeValue.Length != stateObjects.Length)
		{
			Debug.LogError("There are " + stateObjects.Length + " stateObjects and " + multiplierStateChangeValue.Length + " multiplierStateChangeValue's. There should be the same amount of each.");
			Debug.Break();
		}
		
		CheckForStateChange(1);
	}
	
	void CheckForStateChange(int currentMultiplier)
    {
        {
            // Above the floor, only an exact match selects a state, and a multiplier with no equal
            // entry changes nothing; e.g. values {1,2,4,8} and multiplier 4 select index 2.
            if (currentMultiplier > PersistentGameplayData.currentGameplayScoreMultiplierFloor)
            {
				
				for (int i = 0; i < multiplierStateChangeValue.Length; i++) {
					
					if (multiplierStateChangeValue[i] == currentMultiplier)
					{
                        currentState = i;
                        ActivateState(currentState, newStateDeactivatesAllOtherStates);
						break;
					}
				}
				
            }
			else
			{
                ActivateState(0, true); //deactivate all states first.

				// At or below the floor, every state whose value is within the floor is shown,
				// stopping at the first larger value, so values must ascend; with values {1,2,4,8}
				// and floor 2, states 0 and 1 are shown and currentState ends at 1.
				for (int i = 0; i < multiplierStateChangeValue.Length; i++)
				{
					if (multiplierStateChangeValue[i] <= PersistentGameplayData.currentGameplayScoreMultiplierFloor)
                    {
                        currentState = i;
                        ActivateState(currentState, false);
                    }
					else
						break;
				}
            }
		}
    }
	
	
	void ActivateState(int state, bool clearAllStateSettings)
	{
		if(clearAllStateSettings)
		{
            if (multiplierReset != null)
                multiplierReset();

			for(int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActiveRecursively(false);
			}
		}

        // state must index stateObjects; the broadcast tolerates objects with no PlayDefault
        // receiver.
        stateObjects[state].SetActiveRecursively(true);
        stateObjects[state].BroadcastMessage("PlayDefault", SendMessageOptions.DontRequireReceiver);
        
	}

    
    public IEnumerator GetCameraForSpriteObjects()
    {
        GameObject gameplayCamera = GameObject.Find("Main Gameplay Camera");

        int x = 0;

        // Polls once per frame end until the camera object exists, so it may wait indefinitely.
        while (gameplayCamera == null)
        {
            yield return new WaitForEndOfFrame();
            gameplayCamera = GameObject.Find("Main Gameplay Camera");
            x++;
        }



        // Only sprites up to three levels below each state object get the camera; deeper ones are
        // untouched.
        foreach (Transform state in transform)
        {

            foreach (Transform child in state)
            {
                if (child.gameObject.GetComponent<exSprite>() != null)
                {
                    child.gameObject.GetComponent<exSprite>().renderCamera = gameplayCamera.camera;
                }
                
                foreach (Transform grandChild in child)
                {
                    if (grandChild.gameObject.GetComponent<exSprite>() != null)
                    {
                        grandChild.gameObject.GetComponent<exSprite>().renderCamera = gameplayCamera.camera;
                    }

                    if (grandChild != null)
                    {
                        foreach (Transform greatGrandChild in grandChild)
                        {
                            if (greatGrandChild.gameObject.GetComponent<exSprite>() != null)
                            {
                                greatGrandChild.gameObject.GetComponent<exSprite>().renderCamera = gameplayCamera.camera;
                            }
                        }
                    }
                }
            }
        }

    }

}

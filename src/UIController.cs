/*
 * Raises the static activateMonsterShield event from two HUD entry points, each allowed only while
 * GamePlayEventController.userCanHaveTheShield is true; Start records the title-screen camera
 * node.
 */
using UnityEngine;

public class UIController : MonoBehaviour 
{
    public delegate void uiInputEvent();
    public static event uiInputEvent activateMonsterShield;

    public GameObject currentCameraNode = null;
    public GameObject lastCameraNode = null;

    void Start()
    {
		currentCameraNode = GameObject.Find("CamNode_TitleScreen");
    }
    
    public void hud_activateMonsterShieldwithShake()
    {
        if(!GamePlayEventController.userCanHaveTheShield)
            return;
        
        // PlayerPrefs stores the setting as the shake popup's "On" or "Off".
        if (PlayerPrefs.GetString("ShakeEnabled", "On") == "On")
        {
            if(activateMonsterShield != null)
                activateMonsterShield();
        }
    }

    public void hud_activateMonsterShield()
    {
        if(!GamePlayEventController.userCanHaveTheShield)
            return;
        
        // Opposite test to the shake handler, so for any stored value exactly one entry point can
        // fire; an unset key counts as On.
        if(PlayerPrefs.GetString("ShakeEnabled", "On") != "On")
        {
            if(activateMonsterShield != null)
                activateMonsterShield();
        }
    }
}

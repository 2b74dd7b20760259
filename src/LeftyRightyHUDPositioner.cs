/*
 * At start, moves this HUD element's local x to the right-hand or left-hand position chosen by
 * PersistentGameplayData.playScreenRighty and destroys the shield button belonging to the other
 * side.
 */
using UnityEngine;

public class LeftyRightyHUDPositioner : MonoBehaviour 
{

	public GameObject leftShieldButton;
	public GameObject rightShieldButton;
	
	private float xDistFromScreenSide = 12.0f;
	
	// Use this for initialization
	void Start () 
	{
		Vector3 position = transform.localPosition;
		
		if(PersistentGameplayData.playScreenRighty)
		{
			position.x = 31.681f * 1000;
			Destroy(leftShieldButton);
		}
		else
		{
			position.x = -32.549f * 1000;
			Destroy(rightShieldButton);
		}
		
		transform.localPosition = position;
	}
	
}

/*
 * While enabled, listens for MultiplierStateManager.multiplierReset and answers it by posing this
 * object's default clip at its first frame and leaving it stopped.
 */
using UnityEngine;

public class MultiplierAnimationToggler : MonoBehaviour 
{
    void OnEnable()
	{
		MultiplierStateManager.multiplierReset += stopAnimation;
	}
	
	void OnDisable()
	{
		MultiplierStateManager.multiplierReset -= stopAnimation;
	}
	
	public void stopAnimation()
	{
		animation[animation.clip.name].time = 0;
		animation[animation.clip.name].enabled = true;
		animation.Sample();
		animation[animation.clip.name].enabled = false;
	}
	
}

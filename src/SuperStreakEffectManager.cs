using UnityEngine;

/// <summary>
/// Keeps the sparkle effect on only while the combo multiplier is above 15.
/// </summary>
public class SuperStreakEffectManager : MonoBehaviour {
	
	ComboBar comboBar;
	public GameObject starSparkleEffect;
	
	// Use this for initialization
	void Start () {
		comboBar = GameObject.Find("ComboBar").GetComponent<ComboBar>();
	}
	
	// Update is called once per frame
	void Update () {
		if (comboBar.currentMultiplier > 15)
		{
			// Checking first avoids calling SetActive every frame when nothing changes.
			if (!starSparkleEffect.activeInHierarchy)
				starSparkleEffect.SetActive(true);
		}
		else
		{
			if (starSparkleEffect.activeInHierarchy)
				starSparkleEffect.SetActive(false);
		}
	}
}

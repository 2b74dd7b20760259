/*
 * Shows the shield sprite, gauge and shake label only while Game.HasShield is true. This is
 * checked at Start and again every LateUpdate. The gauge fills with powerUpTimeLimit as a fraction
 * of powerUpMAXTIME.
 */
using UnityEngine;

public class PowerUpIconDisplayController : MonoBehaviour {

	public UIFilledSprite myGauge;
	public UISprite mySprite;
    public GameObject shakeLabel;
	public Vector2 myDesiredSize = Vector2.one;

	void Start() {
        if (!Game.HasShield)
        {
            mySprite.gameObject.SetActive(false);
            myGauge.gameObject.SetActive(false);
            shakeLabel.SetActive(false);
        }
        else
        {
            mySprite.gameObject.SetActive(true);
            myGauge.gameObject.SetActive(true);
            shakeLabel.SetActive(true);
        }
    }

	void LateUpdate () {
        // Until a monster variety is selected, the visibility and gauge stay as Start left them.
        if(PersistentGameplayData.selectedMonsterVariety == null)
        {
            return;
        }

        if (!Game.HasShield)
        {
            mySprite.gameObject.SetActive(false);
            myGauge.gameObject.SetActive(false);
            shakeLabel.SetActive(false);
        }
        else
        {
            mySprite.gameObject.SetActive(true);
            myGauge.gameObject.SetActive(true);
            shakeLabel.SetActive(true);
        }

        // For example, 3 of 12 gives a fillAmount of 0.25, a quarter-filled gauge.
        myGauge.fillAmount = (MonsterMain.powerUpTimeLimit / MonsterMain.powerUpMAXTIME);

	}
}

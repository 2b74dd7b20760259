/*
 * On enable and every frame, fills a slider with the selected monster's IQ score out of 5 and
 * labels it "Power". While no monster is selected, nothing changes.
 */
using UnityEngine;
using System;

public class PowerBarController : MonoBehaviour
{
    public UILabel statusLabel;
    public UILabel statusLabelShadow;
    public UISlider progressBar;

    void OnEnable ()
    {
        UpdateMonsterProgress ();
    }

    void Update ()
    {
        UpdateMonsterProgress ();
    }

    public void UpdateMonsterProgress ()
    {
        if ( PersistentGameplayData.selectedMonsterVariety != null )
        {
            if ( PersistentGameplayData.selectedMonsterVariety.monsterIQScore < 5 )
            {
                // A score of 3, for example, gives 0.6; scores of 5 or more pin the bar at 1.
                progressBar.sliderValue = Convert.ToSingle ( PersistentGameplayData.selectedMonsterVariety.monsterIQScore ) / (Single) 5;

                statusLabel.text = "Power";
            }
            else
            {
                progressBar.sliderValue = 1;
                statusLabel.text = "Power";
            }
            statusLabelShadow.text = statusLabel.text;
        }
    }
}

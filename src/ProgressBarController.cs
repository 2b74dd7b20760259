/*
 * On enable and every frame, shows the selected monster's IQ score as a fill out of 5, plus a rank
 * title copied to a shadow label. While no monster is selected, nothing changes.
 */
using UnityEngine;
using System;

public class ProgressBarController : MonoBehaviour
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
                progressBar.sliderValue = Convert.ToSingle ( PersistentGameplayData.selectedMonsterVariety.monsterIQScore ) / (Single)5;

                // The checks run in order and the last true one wins: 0 is "Plebe", 1
                // "Apprentice", 2 "Master", and 3 or 4 "Professor". A negative score leaves the
                // label as it was.
                if ( PersistentGameplayData.selectedMonsterVariety.monsterIQScore >= 0 )
                    statusLabel.text = "Plebe";
                if ( PersistentGameplayData.selectedMonsterVariety.monsterIQScore >= 1 )
                    statusLabel.text = "Apprentice";
                if ( PersistentGameplayData.selectedMonsterVariety.monsterIQScore >= 2 )
                    statusLabel.text = "Master";
                if ( PersistentGameplayData.selectedMonsterVariety.monsterIQScore >= 3 )
                    statusLabel.text = "Professor";

            }
            else
            {
                progressBar.sliderValue = 1;
                // Scores of 5 or more show "Wizard" with a full bar.
                statusLabel.text = "Wizard";
            }
            statusLabelShadow.text = statusLabel.text;
        }
    }
}

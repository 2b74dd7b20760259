/*
 * Copies the selected monster's description into this object's UILabel each frame, writing only
 * when the text differs. While no monster is selected, it does nothing.
 */
using UnityEngine;

public class UpdateMonsterDescription : MonoBehaviour
{
    UILabel descriptionLabel;

    void Start ()
    {
        descriptionLabel = GetComponent<UILabel> ();
    }

    void Update ()
    {
        if ( PersistentGameplayData.selectedMonsterVariety == null )
            return;

        if ( descriptionLabel.text != PersistentGameplayData.selectedMonsterVariety.description )
        {
            descriptionLabel.text = PersistentGameplayData.selectedMonsterVariety.description;
        }
    }
}

using UnityEngine;
using System.Collections.Generic;

public class UIShowLevelName : MonoBehaviour
{
    private UILabel myLabel;
    public List<string> levelNames = new List<string>();

    // Use this for initialization
    void Start ()
    {
        myLabel = GetComponent<UILabel> ();
    }

    // Update is called once per frame
    void Update ()
    {
        // Throws if LevelJustPlayed is outside the levelNames list, so the list needs an entry for
        // every level index.
        myLabel.text = levelNames[GamePlayEventController.LevelJustPlayed];
    }
}

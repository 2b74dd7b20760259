/*
 * Each time the object is enabled, shows the sprite named after the My Tracks or the game tracks
 * texture, chosen by PersistentGameplayData.MyTracksMode.
 */
using UnityEngine;

public class MusicGearDisplay : MonoBehaviour {

    public Texture2D myTracksSprite;
    public Texture2D gameTracksSprite;

    void OnEnable()
    {
        if (PersistentGameplayData.MyTracksMode)
        {
            this.GetComponent<UISprite>().spriteName = myTracksSprite.name;
            // Both branches set the same 50 by 65 scale, so only the sprite name depends on the
            // mode.
            this.transform.localScale = new Vector3(50f, 65f, 1f);
        }
        else
        {
            this.GetComponent<UISprite>().spriteName = gameTracksSprite.name;
            this.transform.localScale = new Vector3(50f, 65f, 1f);
        }

    }


}

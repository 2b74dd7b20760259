/*
 * Toggles a thumbnail between its starting local position and scale and a full-screen pose, using
 * iTween. Start records the thumbnail pose. Enlarge and Shrink each disable the collider and tween
 * for 0.25 seconds. TweenFinished runs when the scale tween completes; it re-enables the collider
 * and flips the UIButtonMessage's functionName so the next tap calls the other method.
 */
using UnityEngine;
using System.Collections;

public class ImagePreview : MonoBehaviour
{
    public GameObject objectToDisableWhenPreviewing;
    Vector3 thumbPosition = Vector3.zero;
    Vector3 thumbScale = Vector3.zero;
    /// <summary>
    /// This is a local-space target, because the tweens pass islocal, so it is relative to the
    /// parent.
    /// </summary>
    public Vector3 fullScreenPosition = Vector3.zero;
    public Vector3 fullScreenScale = new Vector3(3.36f, 3.5f, 1.00f);
    public UILabel descText;
    public bool forCheatScreen;

    void Start ()
    {
        // The pose is captured once at Start, so moves made after that are not taken as the
        // thumbnail pose.
        thumbPosition = this.transform.localPosition;
        thumbScale = this.transform.localScale;
    }

    void Update ()
    {

    }

    public void Enlarge ()
    {
        if ( objectToDisableWhenPreviewing != null ) {
            objectToDisableWhenPreviewing.SetActiveRecursively ( false );
        }
        
        // The collider stays off while the tween runs, so a second tap cannot start an opposite
        // tween partway through. TweenFinished turns it back on.
        this.gameObject.collider.enabled = false;

        Hashtable iTween_MoveTo_Hash = new Hashtable ();
        iTween_MoveTo_Hash.Add ( "x", fullScreenPosition.x );
        iTween_MoveTo_Hash.Add ( "y", fullScreenPosition.y );
        iTween_MoveTo_Hash.Add ( "z", fullScreenPosition.z );
        iTween_MoveTo_Hash.Add ( "time", 0.25f );
        iTween_MoveTo_Hash.Add ( "islocal", true );

        Hashtable iTween_ScaleTo_Hash = new Hashtable ();
        iTween_ScaleTo_Hash.Add ( "x", fullScreenScale.x );
        iTween_ScaleTo_Hash.Add ( "y", fullScreenScale.y );
        iTween_ScaleTo_Hash.Add ( "z", fullScreenScale.z );
        iTween_ScaleTo_Hash.Add ( "time", 0.25f );
        iTween_ScaleTo_Hash.Add ( "islocal", true );
        // Only the scale tween carries oncomplete, so TweenFinished runs once per transition. Both
        // tweens share the same duration.
        iTween_ScaleTo_Hash.Add ( "oncomplete", "TweenFinished" );

        iTween.MoveTo ( this.gameObject, iTween_MoveTo_Hash );
        iTween.ScaleTo ( this.gameObject, iTween_ScaleTo_Hash );

        // descText must be assigned unless forCheatScreen is set.
        if ( !forCheatScreen ) {
            descText.text = "Tap again to go back.";    // HARD CODED
        }
    }

    public void Shrink ()
    {
        if ( objectToDisableWhenPreviewing != null )
        {
            objectToDisableWhenPreviewing.SetActiveRecursively ( true );
        }

        this.gameObject.collider.enabled = false;

        Hashtable iTween_MoveTo_Hash = new Hashtable ();
        iTween_MoveTo_Hash.Add ( "x", thumbPosition.x );
        iTween_MoveTo_Hash.Add ( "y", thumbPosition.y );
        iTween_MoveTo_Hash.Add ( "z", thumbPosition.z );
        iTween_MoveTo_Hash.Add ( "time", 0.25f );
        iTween_MoveTo_Hash.Add ( "islocal", true );

        Hashtable iTween_ScaleTo_Hash = new Hashtable ();
        iTween_ScaleTo_Hash.Add ( "x", thumbScale.x );
        iTween_ScaleTo_Hash.Add ( "y", thumbScale.y );
        iTween_ScaleTo_Hash.Add ( "z", thumbScale.z );
        iTween_ScaleTo_Hash.Add ( "time", 0.25f );
        iTween_ScaleTo_Hash.Add ( "islocal", true );
        iTween_ScaleTo_Hash.Add ( "oncomplete", "TweenFinished" );

        iTween.MoveTo ( this.gameObject, iTween_MoveTo_Hash );
        iTween.ScaleTo ( this.gameObject, iTween_ScaleTo_Hash );

        if ( !forCheatScreen ) {
            descText.text = "Here are a few previews! Tap to enlarge.";   // HARD CODED
        }
    }

    public void TweenFinished ()
    {
        this.gameObject.collider.enabled = true;

        // The object must carry a UIButtonMessage. Any functionName other than "Enlarge" becomes
        // "Enlarge".
        if ( this.gameObject.GetComponent<UIButtonMessage>().functionName == "Enlarge" )
        {
            this.gameObject.GetComponent<UIButtonMessage>().functionName = "Shrink";
        }
        else
        {
            this.gameObject.GetComponent<UIButtonMessage>().functionName = "Enlarge";
        }
    }
}

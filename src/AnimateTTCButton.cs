/*
 * Each frame, replays the assigned clip whenever it stops while PersistentGameplayData's
 * server-cheat flag is set; otherwise it stops any playing animation and rewinds it to the start.
 */
using UnityEngine;

public class AnimateTTCButton : MonoBehaviour
{
    public AnimationClip buttonAnimationClip;

    void Update ()
    {
        if ( PersistentGameplayData.serverHasActiveCheatsAndWeAreEligible )
        {
            if ( !gameObject.animation.isPlaying )
            {
                gameObject.animation.Play ( buttonAnimationClip.name );
            }
        }
        else
        {
            if ( gameObject.animation.isPlaying )
            {
                gameObject.animation.Rewind ();
                gameObject.animation.Stop ();
                gameObject.animation.Rewind ();
            }
        }
    }
}

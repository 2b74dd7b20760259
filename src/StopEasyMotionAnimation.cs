/*
 * Stops the EasyMotion2D sprite animation on this object when called.
 */
using UnityEngine;

public class StopEasyMotionAnimation : MonoBehaviour
{
    public void stopEMAnimation ()
    {
        Debug.Log ( "STOPPING" );
        gameObject.GetComponent<EasyMotion2D.SpriteAnimation> ().Stop ();
    }
}

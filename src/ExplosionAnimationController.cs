/*
 * Runs one explosion effect. Start and SetEnergy begin a colour fade from startColor to
 * activeColor over the first second, and once myEnergy seconds have passed the object destroys
 * itself. While it lives, horizontal raycasts across the sprite and trigger contacts send
 * objectCaptured to the objects they touch. EnemyBehaviors calls SetEnergy right after spawning to
 * set the lifetime and restart the timer.
 */
using UnityEngine;

public class ExplosionAnimationController : MonoBehaviour
{
	private bool changingColors;
	public exSprite mySprite;
	public Color startColor;
	public Color activeColor;
    /// <summary>
    /// Lifetime in seconds, set through SetEnergy.
    /// </summary>
    public float myEnergy;
	private Color desiredColor = Color.clear;
	/// <summary>
	/// A value of 0 means timing has not started; the next Update stamps Time.time.
	/// </summary>
	private float timeStartedChangingColors;
    private float elapsedTime;
    public AudioClip eventCapturedSound;

	void Start()
	{
		mySprite.color = startColor;
		this.collider.enabled = true;
		changingColors=true;
		desiredColor = activeColor;
	}

    /// <summary>
    /// Zeroing the start time makes Update restart its timing on the next frame.
    /// </summary>
    public void SetEnergy(float time)
    {
        myEnergy = time;
        timeStartedChangingColors = 0;
        changingColors = true;
        Debug.Log("Energy for explosion set to " + time + ". Allowing fade-in now.");

    }
	void Update()
	{
        try
        {
            if (changingColors)
            {
                if (desiredColor == activeColor)
                {
                    // For example, with myEnergy 3 the colour is fully activeColor after 1 s, and
                    // the switch below happens at 3 s.
                    if (elapsedTime < myEnergy)
                    {
                        if (timeStartedChangingColors == 0)
                        {
                            timeStartedChangingColors = Time.time;
                        }
                        elapsedTime = Time.time - timeStartedChangingColors;
                        // If time has not been reached, continue lerping.
                        if (elapsedTime < 1.0f)
                        {
                            mySprite.color = Color.Lerp(startColor, activeColor, (elapsedTime) / 1.0f);
                        }
                    }
                    else
                    {
                        // Clearing the timers and switching desiredColor hands over to the block
                        // below in the same frame. With elapsedTime now 0 and a positive myEnergy,
                        // that block takes its Destroy path.
                        elapsedTime = 0;
                        timeStartedChangingColors = 0;
                        desiredColor = startColor;
                    }

                }
                if (desiredColor == startColor)
                {
                    if (elapsedTime > myEnergy)
                    {
                        if (timeStartedChangingColors == 0)
                        {
                            timeStartedChangingColors = Time.time;
                        }
                        elapsedTime = Time.time - timeStartedChangingColors;
                        // If time has not been reached, continue lerping.
                        if (elapsedTime > myEnergy - 1)
                        {
                            mySprite.color = Color.Lerp(activeColor, startColor, (elapsedTime) / 1.0f);
                        }
                    }
                    else
                    {
                        Destroy(this.gameObject);
                        return;
                    }
                }


                // EXPLOSION LYRICS COMING FROM THE EXPLOSION ANIMATIONS


                // Three horizontal rays along the top, middle and bottom edges, in world units,
                // span the sprite's width; only the first hit per frame is captured.
                Vector3 pointCastingFrom = this.transform.position;
                // For example, a 4 by 2 sprite at (10,5) casts rays from (8,6), (8,5) and (8,4),
                // each running 4 units to x=12.
                Vector3 pointCastingFromUpper = new Vector3(pointCastingFrom.x - mySprite.width / 2, pointCastingFrom.y + mySprite.height / 2,pointCastingFrom.z);
                Vector3 pointCastingFromMiddle = new Vector3(pointCastingFrom.x - mySprite.width / 2, pointCastingFrom.y, pointCastingFrom.z);
                Vector3 pointCastingFromLower = new Vector3(pointCastingFrom.x - mySprite.width / 2, pointCastingFrom.y - mySprite.height / 2, pointCastingFrom.z);
                RaycastHit rhit;
                if (Physics.Raycast(pointCastingFromUpper, Vector3.right, out rhit, mySprite.width) || Physics.Raycast(pointCastingFromMiddle, Vector3.right, out rhit, mySprite.width) || Physics.Raycast(pointCastingFromLower, Vector3.right, out rhit, mySprite.width))
                {
                    rhit.collider.gameObject.SendMessageUpwards("objectCaptured", SendMessageOptions.DontRequireReceiver);
                    Debug.DrawLine(pointCastingFrom, rhit.point, Color.magenta, 1);
                }
            }
        }
        catch (System.Exception)
        {
            Debug.LogError("Harmless");
        }

	}


	/// <summary>
	/// Objects tagged Word are captured on entry, with the optional sound and a ripple from the
	/// explosion's centre.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Word" )
		{
            if (eventCapturedSound != null)
            {
                NGUITools.PlaySound(eventCapturedSound);
            }
            collider.gameObject.SendMessageUpwards("objectCaptured", SendMessageOptions.DontRequireReceiver);
			RippleBlast ripple = GameObject.FindObjectOfType(typeof(RippleBlast)) as RippleBlast; 
			if(ripple != null)
			{
				ripple.Grow(this.transform.position);
			}
		}
	}

    /// <summary>
    /// Exit also sends objectCaptured, so a Word passing through receives it on both entry and
    /// exit.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "Word")
        {
            collider.gameObject.SendMessageUpwards("objectCaptured", SendMessageOptions.DontRequireReceiver);
        }
    }

}

/*
 * Times each enabling of its GameObject and, once lifeTime seconds have passed, hands the object
 * to returnBullet when a handler is set, or destroys it otherwise.
 */
using UnityEngine;

using System;

public class AutoDestruct : MonoBehaviour
{
	public static Action<GameObject> returnBullet;
	public float lifeTime = 3.0f;
	private bool done;
	private float startTime;

	private void OnEnable()
	{
		startTime = Time.time;
		done = false;
	}

	private void LateUpdate()
	{
		// done blocks a second hand-off in later frames until OnEnable resets it.
		if (done) return;
		if(Time.time - startTime >= lifeTime)
		{
			done = true;

			if(returnBullet != null)
				returnBullet(gameObject);
			else
				Destroy (gameObject);
		}
	}
}

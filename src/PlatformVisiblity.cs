/*
 * At Start, removes its GameObject when visibleOnAndroid is false, destroying it if
 * destroyIfNotNeeded is set and otherwise deactivating it.
 */
using UnityEngine;

public class PlatformVisiblity : MonoBehaviour
{
	public bool destroyIfNotNeeded;
	public bool visibleOnAndroid = true;
	public bool visibleOniPhone = true;
	
	void Start()
	{
		if( !visibleOnAndroid ){
			if( destroyIfNotNeeded )
			{
				Destroy( gameObject );
			}
			else
			{
				gameObject.SetActive( false );
			}
			return;
		}
	}
}

/*
 * When enabled in a built player, turns emission back on for whichever particle system or legacy
 * emitter is assigned, and logs an error if neither is.
 */
using UnityEngine;

public class ParticleSystemLOD : MonoBehaviour {

	public ParticleSystem myParticleSystem;
	public ParticleEmitter myParticleEmitter;

	void OnEnable ()
	{
		if(Application.isEditor)
			return;

		if(myParticleSystem)	myParticleSystem.enableEmission = true;
		if(myParticleEmitter)	myParticleEmitter.emit = true;

		if(!myParticleSystem && !myParticleEmitter)
			Debug.LogError ("ParticleSystemLOD attached to a gameobject with no emitter.", gameObject);
	}

}

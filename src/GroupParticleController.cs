/*
 * Drives every particle system on this object and its children as one group, playing, stopping or
 * scaling their emission. An object with no particle systems deactivates itself in Awake.
 */
using UnityEngine;

public class GroupParticleController : MonoBehaviour {

	ParticleSystem[] particleSystems;

	void Awake () {
		particleSystems = GetComponentsInChildren<ParticleSystem>();
		if (particleSystems.Length == 0){
			gameObject.SetActive(false);
			}
	}
	
	public void SetParticleOutPutPercentage(float percentage){
		if (particleSystems != null) {		
			for (int i = 0; i < particleSystems.Length; i++) {
				// Emission per second is the fraction times each system's particle cap, e.g. 0.5
				// with maxParticles 200 gives 100.
				particleSystems [i].emissionRate = percentage * particleSystems [i].maxParticles;
			}
		}
	}

	public void Play(){
		if (particleSystems != null) {		
			for (int i = 0; i < particleSystems.Length; i++) {
				particleSystems [i].Play ();
			}
		}
	}

	public void Stop(){
		if (particleSystems != null) {		
			for (int i = 0; i < particleSystems.Length; i++) {
				particleSystems [i].Stop ();
			}
		}
	}

}

/*
 * Destroys its GameObject once the attached particle system's duration has elapsed, and the
 * countdown restarts on each enable.
 */
using UnityEngine;

public class AutoDel : MonoBehaviour {
	
	private ParticleSystem particleSystem;
	private float time;

	void OnEnable () {
		particleSystem = GetComponent<ParticleSystem>();
		time = particleSystem.duration;
	}

	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		if(time < 0){
			Destroy(gameObject);
		}
	}
}

/*
 * At randomized intervals, restarts one randomly chosen particle system from crowd.
 */
using UnityEngine;

public class DynamicBirdController : MonoBehaviour {
	public ParticleSystem[] crowd;

	private float nextPlayTime = 0;

	public float playInterval = 33;
	public float randomIntervalBiasWeight = 0.1f;

	void Awake() {
		nextPlayTime = Time.time;
	}
	
	void Update () {
		if (nextPlayTime <= Time.time) {
			// Example: 33 with weight 0.1 gives 29.7 to 36.3 seconds.
			nextPlayTime = Time.time + playInterval * (1f + Random.Range(-randomIntervalBiasWeight, randomIntervalBiasWeight));

			// The 0.01 keeps the float below Length, so truncation stays in range.
			int index = (int)Random.Range(0, crowd.Length - 0.01f);
			
			crowd[index].Stop();
			crowd[index].Play();
		}
	}
}

/*
 * Plays pooled particle effects on the Particle sorting layer and returns the object to the pool
 * once the longest system's duration plus start lifetime has passed.
 */
using UnityEngine;

using Alpha;

public class ParticlePlayer : MonoBehaviour {

	public ParticleSystem[] particleSystems;

	void Awake() {
		foreach(var p in particleSystems) {
			p.GetComponent<Renderer>().sortingLayerName = "Particle";
		}
	}

	public float Play() {
		float maxLifetime = 0f;
		foreach(var p in particleSystems) {
			p.Play();
			maxLifetime = Mathf.Max(maxLifetime, p.duration+p.startLifetime);
		}
		Invoke("Recycle", maxLifetime);
		return maxLifetime;
	}

	void Recycle() {
		GOPool.Abandon(gameObject);
		gameObject.SetActive(false);
	}
}

/*
 * Destroys its object lifeSeconds after Start. If shouldShrink is set, it scales the object down
 * linearly over the last shrinkTime seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SelfDestructor : MonoBehaviour {
	public float lifeSeconds;

	public float shrinkTime;

	public bool shouldShrink;

	private float spawnTime;

	private Vector3 originalScale;

	public SelfDestructor() {
		lifeSeconds = 1f;
		shrinkTime = 0.5f;
	}

	public virtual void Start() {
		spawnTime = Time.time;
		originalScale = transform.localScale;
		// The shrink window cannot start before spawn.
		if (shrinkTime > lifeSeconds) {
			shrinkTime = lifeSeconds;
		}
		StartCoroutine(SelfDestruct());
	}

	public virtual void Update() {
		if (shouldShrink) {
			float timeSinceSpawn = Time.time - spawnTime;
			float shrinkStartTime = lifeSeconds - shrinkTime;
			if (timeSinceSpawn > shrinkStartTime) {
				// With lifeSeconds 1 and shrinkTime 0.5, at 0.75 s this gives 1 - 0.25 / 0.5 = 0.5
				// of the original scale.
				float normFinished = 1 - ((timeSinceSpawn - shrinkStartTime) / shrinkTime);
				// A floor of 0.01 keeps the scale above zero until the object is destroyed.
				normFinished = Mathf.Max(0.01f, normFinished);
				Vector3 newScale = originalScale * normFinished;
				transform.localScale = newScale;
			}
		}
	}

	public virtual IEnumerator SelfDestruct() {
		yield return new WaitForSeconds(lifeSeconds);
		Destroy(gameObject);
	}

	public virtual void Main() {
	}
}

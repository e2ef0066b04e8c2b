using System;
using UnityEngine;

[Serializable]
public class PlayerTriggeredSpawner : MonoBehaviour {
	public float detectionRadius;

	public GameObject spawnEffects;

	public GameObject spawnedObject;

	public PlayerTriggeredSpawner() {
		detectionRadius = 30;
	}

	public virtual void FixedUpdate() {
		Collider[] objsInRadius = Physics.OverlapSphere(transform.position, detectionRadius);
		foreach (Collider c in objsInRadius) {
			PlayerGameLogic logic = (PlayerGameLogic) c.GetComponent(typeof(PlayerGameLogic));
			// The break matters only for this loop, since Spawn disables the spawner until it is
			// destroyed at the end of the frame.
			if (logic) {
				Spawn();
				break;
			}
		}
	}

	public virtual void Spawn() {
		Instantiate(spawnEffects, transform.position, Quaternion.identity);
		Instantiate(spawnedObject, transform.position, Quaternion.identity);
		Destroy(gameObject);
		enabled = false;
	}

	public virtual void Main() {
	}
}

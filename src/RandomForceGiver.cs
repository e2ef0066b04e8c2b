/*
 * On start, pushes each listed rigidbody with a random force and spin.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomForceGiver : MonoBehaviour {
	public Rigidbody[] rigidbodies;

	public float force;

	public RandomForceGiver() {
		force = 50;
	}

	public virtual void Start() {
		foreach (Rigidbody r in rigidbodies) {
			r.AddForce(UnityEngine.Random.insideUnitSphere * force);
			// Sets a random axis with an angular speed of 1 rad/s.
			r.angularVelocity = UnityEngine.Random.onUnitSphere;
		}
	}

	public virtual void Main() {
	}
}

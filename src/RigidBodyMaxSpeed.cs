/*
 * Clamps the attached rigidbody's speed to maxSpeed every physics step.
 */
using System;
using UnityEngine;

[Serializable]
public class RigidBodyMaxSpeed : MonoBehaviour {
	public int maxSpeed;

	public RigidBodyMaxSpeed() {
		maxSpeed = 50;
	}

	public virtual void FixedUpdate() {
		Vector3 velocity = rigidbody.velocity;
		if (velocity.magnitude > maxSpeed) {
			// This keeps the direction: (60, 80, 0) with magnitude 100 and maxSpeed 50 becomes
			// (30, 40, 0).
			velocity = velocity.normalized * maxSpeed;
			rigidbody.velocity = velocity;
		}
	}

	public virtual void Main() {
	}
}

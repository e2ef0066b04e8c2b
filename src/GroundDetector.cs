/*
 * On each physics step, sets onGround if any collider within detectionRadius has a Ground
 * component. The flag is reset first, so it reflects only the current step.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GroundDetector : MonoBehaviour
{
	public float detectionRadius = 0.1f;
	public bool onGround = false;

	public virtual	void FixedUpdate ()
	{
	  Collider[] colliders = Physics.OverlapSphere(transform.position, detectionRadius);
	  onGround = false;

	  foreach (Collider hitCollider in colliders) {
		if (hitCollider.GetComponent(typeof(Ground)))
		  onGround = true;
	  }
	}

	public virtual void Main ()
	{
	}

}

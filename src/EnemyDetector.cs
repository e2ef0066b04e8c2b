/*
 * On each physics step, sends TouchedEnemyObject to the listener for every collider within
 * detectionRadius whose Damageable belongs to a different team. It does nothing without a
 * listener.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EnemyDetector : MonoBehaviour
{
	public float detectionRadius = 0.1f;
	public Team team;
	public GameObject listener;

	public virtual	void FixedUpdate ()
	{
	  if (!listener)
		return;

	  Collider[] colliders = Physics.OverlapSphere(transform.position, detectionRadius);
	  for (int i = 0; i < colliders.Length; i++)
	  {
		Damageable targetHealth = colliders[i].GetComponent(typeof(Damageable)) as Damageable;
		if (listener && targetHealth && targetHealth.team != team) {
		  listener.SendMessage("TouchedEnemyObject", colliders[i].gameObject);
		}
	  }
	}

	public virtual void Main ()
	{
	}

}

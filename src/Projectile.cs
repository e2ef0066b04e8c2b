/*
 * Handles a projectile's trigger contacts. It damages and may knock back a Damageable on another
 * team, and is destroyed on enemy or terrain hits depending on its flags.
 */
using System;
using UnityEngine;

[Serializable]
public class Projectile : MonoBehaviour {
	public Team team;

	public int damage;

	public GameObject groundHitEffect;

	public bool dieOnEnemyHit;

	public bool dieOnGroundHit;

	public float knockback;

	public float knockdownTime;

	private Vector3 startPos;

	public Projectile() {
		dieOnEnemyHit = true;
		dieOnGroundHit = true;
		knockback = 500;
		knockdownTime = 0.5f;
	}

	public virtual void Start() {
		startPos = transform.position;
	}

	public virtual void OnTriggerEnter(Collider aCollider) {
		Damageable dmg = (Damageable) aCollider.gameObject.GetComponent(typeof(Damageable));
		// Targets on the same team, including both eNone, are ignored.
		if (dmg && dmg.team != team) {
			dmg.TakeDamage(damage, aCollider.ClosestPointOnBounds(transform.position));
			if (dieOnEnemyHit) {
				// Unity defers Destroy to the end of the frame, so the knockback below still runs.
				Destroy(gameObject);
			}
			if (knockback > 0) {
				Knockable knockable = (Knockable) aCollider.gameObject.GetComponent(typeof(Knockable));
				if (knockable) {
					knockable.StartCoroutine(knockable.KnockbackFromPos(transform.position, knockback, knockdownTime));
				}
			}
		}
		// The terrain check is separate from the damage check and runs on every contact.
		if (dieOnGroundHit && aCollider.gameObject.GetComponent(typeof(IsTerrain))) {
			Destroy(gameObject);
		}
	}

	public virtual void Main() {
	}
}

/*
 * Fires projectiles toward a world point, limited to one shot per timeBetweenShots. Muzzle effects
 * are spawned and parented to the effects transform.
 */
using System;
using UnityEngine;

[Serializable]
public class ProjectileLauncher : MonoBehaviour {
	public Transform shootingTransform;

	public Transform effectsTransform;

	public GameObject shootingEffects;

	public Projectile projectilePrefab;

	public float projectileSpeed;

	public float timeBetweenShots;

	public bool autoFire;

	public AudioSource firingSound;

	private float lastShootTime;

	public ProjectileLauncher() {
		projectileSpeed = 5f;
		timeBetweenShots = 0.5f;
		// Starting far in the past lets the first shot fire at once.
		lastShootTime = -1000;
	}

	public virtual void Start() {
	}

	public virtual bool CanShoot() {
		// Strictly greater: after a shot at 2.0 s with a 0.5 s gap, the next one is allowed only
		// after 2.5 s.
		return Time.time - lastShootTime > timeBetweenShots;
	}

	public virtual void ShootAtPos(Vector3 aPos) {
		if (CanShoot()) {
			lastShootTime = Time.time;
			Projectile p = (Projectile) Instantiate(projectilePrefab, shootingTransform.position, shootingTransform.rotation);
			// The speed is constant whatever the target's distance; a target at the muzzle gives
			// zero velocity.
			p.rigidbody.velocity = (aPos - shootingTransform.position).normalized * projectileSpeed;
			if (shootingEffects) {
				GameObject fx = (GameObject) Instantiate(shootingEffects, effectsTransform.position, effectsTransform.rotation);
				// Parenting makes the effect follow the launcher as it moves.
				fx.transform.parent = effectsTransform;
			}
		}
	}

	public virtual void Main() {
	}
}

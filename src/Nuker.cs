/*
 * After nukeDelay seconds from Start, deals 5000 damage to every non-player Damageable found on
 * colliders within nukeRadius. Each hit lands at the point on that collider's bounds nearest the
 * center.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Nuker : MonoBehaviour
{
	public	float nukeRadius = 35;	
	public	float nukeDelay	= 0.5f;
	
	public virtual void Start()
	{
		StartCoroutine(Nuke());
	}
	
	public virtual IEnumerator Nuke()
	{
		yield return new WaitForSeconds(nukeDelay);
		
		Collider[] theColliders = Physics.OverlapSphere(transform.position, nukeRadius);
		
		foreach (Collider aCollider in theColliders)
		{
			Damageable theDamageable = (Damageable) aCollider.GetComponent(typeof(Damageable));
			
			if (theDamageable && theDamageable.team != Team.ePlayer)
				theDamageable.TakeDamage(5000, aCollider.ClosestPointOnBounds(transform.position));
		}
	}
}

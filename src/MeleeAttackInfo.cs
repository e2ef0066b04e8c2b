/*
 * Holds a melee hit object's damage, knockback force, knockdown seconds and style, and spawns its
 * hit effect at its own pose.
 */
using UnityEngine;

[System.Serializable]
public class MeleeAttackInfo : MonoBehaviour
{
	public	float	damage = 30;
	public	float	knockback = 400;
	public	float	knockdownTime = 1;	
	public	FightingStyle	style = FightingStyle.eNone;
	
	public	GameObject		hitPrefab;
	
	public virtual void SpawnHitPrefab()
	{
		if (hitPrefab)
			Instantiate(hitPrefab, transform.position, transform.rotation);
	}
}

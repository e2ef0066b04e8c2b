/*
 * Handles Damageable's messages for an enemy. A hit spawns hitEffects at the impact point. Death
 * broadcasts OnDeath, then spawns deathEffects oriented like the model. It tints those effects
 * with the enemy's style colour when both colour components exist, and finally destroys the enemy.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EnemyHealthHandler : MonoBehaviour
{
	public GameObject enemyModel;
	public GameObject deathEffects;
	public GameObject hitEffects;

	public virtual	void Die ()
	{
	  SendMessage("OnDeath");

	  GameObject myEffects = Instantiate(deathEffects, transform.position, enemyModel.transform.rotation) as GameObject;
	  StyleColorChanger colorChanger = GetComponent(typeof(StyleColorChanger)) as StyleColorChanger;
	  if (colorChanger)
	  {
		MaterialsColorChanger myColorChanger = myEffects.GetComponent(typeof(MaterialsColorChanger)) as MaterialsColorChanger;
		if (myColorChanger)
		  myColorChanger.ChangeColors(colorChanger.StyleColor());
	  }
	  Destroy(gameObject);
	}

	public virtual	void HitFromPos (Vector3 aPos)
	{
	  Instantiate(hitEffects, aPos, Quaternion.identity);

	}

	public virtual void Main ()
	{
	}
}

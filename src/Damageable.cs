/*
 * Keeps a team and a health pool for an object and reports to sibling components through messages.
 * A surviving hit sends HitFromPos and a lethal one sends Die. After invincibility is switched on,
 * or once health reaches zero, further damage calls do nothing.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Damageable : MonoBehaviour
{
	public Team team;
	public int maxHealth = 100;
	private float health;
	private bool invincible;

	public virtual void Start ()
	{
	  health = maxHealth;
	}

	public virtual void TakeNonLethalDamage (int aDamage, Vector3 aHitPosition)
	{
	  if (health <= 0 || invincible) return;
	  health -= aDamage;

	  // A non-lethal hit that would kill leaves the object at 1 health and sends no hit message.
	  // For example, 30 damage at 20 health leaves 1.
	  if (health > 0)
		SendMessage("HitFromPos", aHitPosition, SendMessageOptions.DontRequireReceiver);
	  else
		health = 1;
	}

	public virtual void TakeDamage (int aDamage, Vector3 aHitPosition)
	{
	  if (health <= 0 || invincible) return;
	  health -= aDamage;

	  if (health > 0)
		SendMessage("HitFromPos", aHitPosition, SendMessageOptions.DontRequireReceiver);
	  else {
		health = 0;
		SendMessage("Die");
	  }
	}

	public virtual int Health ()
	{
	  return (int)health;
	}

	public virtual int MaxHealth ()
	{
	  return maxHealth;
	}

	public virtual bool IsFullHealth ()
	{
	  return !(health < maxHealth);
	}

	public virtual void RestoreHealth ()
	{
	  health = maxHealth;
	}

	public virtual void MakeInvincible ()
	{
	  invincible = true;
	}

	public virtual void MakeVincible ()
	{
	  invincible = false;
	}

	public virtual void Main ()
	{
	}

}

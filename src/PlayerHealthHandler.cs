/*
 * Reacts to the player being hit or killed with effects and text. HitFromPos spawns hit effects,
 * lowers the combo by message and grants one second of invincibility. Die marks the player dead,
 * passes the delayed score report to PlayerGameLogic and hides the model.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerHealthHandler : MonoBehaviour
{
	public GameObject hitEffects;
	public GameObject deathEffects;
	private bool isDead;
	private Damageable damageable;
	private TextSpawner textSpawner;
	
	public virtual void Start ()
	{
		damageable = (Damageable) gameObject.GetComponent(typeof(Damageable));
		textSpawner = (TextSpawner) gameObject.GetComponent(typeof(TextSpawner));
	}
	
	public virtual void Die ()
	{
		isDead = true;
		textSpawner.DisplayText("GAME OVER");
		Vector3 thePos = transform.position;
		thePos.y = thePos.y + 1;
		Instantiate(deathEffects, thePos, Quaternion.identity);
		PlayerGameLogic theLogic = (PlayerGameLogic) gameObject.GetComponent(typeof(PlayerGameLogic));
		// The coroutine runs on the PlayerGameLogic component, not on this one.
		theLogic.StartCoroutine(theLogic.OnDeath());
		// Scaling to zero hides the player without destroying the object, so the OnDeath coroutine
		// keeps running.
		transform.localScale = Vector3.zero;
	}
	
	public virtual IEnumerator HitFromPos (Vector3 aPos)
	{
		Instantiate(hitEffects, aPos, Quaternion.identity);
		textSpawner.DisplayText("OW, combo - 1", Color.red);
		// SendMessage calls PlayerDamaged on the components of this object, which includes
		// PlayerGameLogic lowering the combo.
		SendMessage("PlayerDamaged");
		damageable.MakeInvincible();
		yield return new WaitForSeconds(1f);
		damageable.MakeVincible();
	}
	
	public virtual bool IsDead ()
	{
		return isDead;
	}
}

/*
 * Pushes a rigidbody away from a point with a random spin, waits the knockdown time, then eases it
 * upright for 0.2 seconds and restores it. A shared counter lets a newer knockback take over: an
 * older coroutine stops at its next wait and leaves getting up to the newest. While getting up,
 * Update slerps the rotation toward identity.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Knockable : MonoBehaviour
{
	bool isGettingUp;
	bool isKnocked;
	bool usedGravity;
	int knockNumber;
	
	public virtual IEnumerator KnockbackFromPos(Vector3 aPos, float aKnockback, float aKnockSecs)
	{
		if (rigidbody)
		{
			float theGetUpTime = 0.2f;
			
			// Only gravity is restored afterwards, as it was before the first of overlapping
			// knockbacks; only the latest one gets up. The body stays non-kinematic.
			if (!isKnocked)
				usedGravity = rigidbody.useGravity;
			isKnocked = true;
			isGettingUp = false;
			int theKnock = ++knockNumber;
			
			rigidbody.useGravity = true;
			rigidbody.isKinematic = false;
			rigidbody.freezeRotation = false;
			
			rigidbody.AddForce((transform.position - aPos).normalized * aKnockback);
			
			// The spin has a random axis and a magnitude of 10 radians per second.
			rigidbody.angularVelocity = Random.onUnitSphere * 10;
			
			SendMessage("KnockbackStarted");
			
			yield return new WaitForSeconds(aKnockSecs);
			if (theKnock != knockNumber)
				yield break;
			
			isGettingUp = true;
			
			yield return new WaitForSeconds(theGetUpTime);
			if (theKnock != knockNumber)
				yield break;
			
			isGettingUp = false;
			isKnocked = false;

			SendMessage("KnockbackDone");
			
			rigidbody.useGravity = usedGravity;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.freezeRotation = true;
			// The slerp only approaches upright, so the rotation is set exactly at the end.
			transform.rotation = Quaternion.identity;
		}
	}
	
	public virtual void Update()
	{
		if (isGettingUp)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.identity, Time.deltaTime * 10);
	}
}

using UnityEngine;
using System.Collections;

[System.Serializable]
public class Knockable : MonoBehaviour
{
	bool isGettingUp;
	
	/// <summary>
	/// Enables physics, pushes away from aPos and spins randomly, then restores upright after
	/// aKnockSecs plus 0.2 s get-up. Does nothing without a rigidbody.
	/// </summary>
	public virtual IEnumerator KnockbackFromPos(Vector3 aPos, float aKnockback, float aKnockSecs)
	{
		if (rigidbody)
		{
			float theGetUpTime = 0.2f;
			float theTotalKnockTime = aKnockSecs + theGetUpTime;
			
			// Only gravity is restored afterwards. The body stays non-kinematic.
			bool theUsedGravity = rigidbody.useGravity;
			
			rigidbody.useGravity = true;
			rigidbody.isKinematic = false;
			rigidbody.freezeRotation = false;
			
			rigidbody.AddForce((transform.position - aPos).normalized * aKnockback);
			
			rigidbody.angularVelocity = Random.onUnitSphere * 10;
			
			SendMessage("KnockbackStarted");
			
			yield return new WaitForSeconds(aKnockSecs);
			
			// During the get-up window Update slerps rotation toward identity before it is
			// snapped.
			isGettingUp = true;
			
			yield return new WaitForSeconds(theGetUpTime);
			
			isGettingUp = false;

			SendMessage("KnockbackDone");
			
			rigidbody.useGravity = theUsedGravity;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.freezeRotation = true;
			// Snap upright in case the slerp has not reached identity.
			transform.rotation = Quaternion.identity;
		}
	}
	
	public virtual void Update()
	{
		if (isGettingUp)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.identity, Time.deltaTime * 10);
	}
}

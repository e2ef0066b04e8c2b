/*
 * Flies an enemy with rigidbody forces. It pushes toward the player horizontally when more than
 * minXDist away and regulates its height above the player. z is pinned to 0 so it stays in the
 * play plane. Knockback messages pause the steering. The idle clip loops on layer 1, limited to
 * the propeller bone.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EnemyFloaterMovement : MonoBehaviour
{
	public GameObject enemyModel;

	public String idleAnimName = "move-idle";
	public String moveMixRoot = "Armature/root/spine/spine_001/";
	public String[] moveMixBones = new String[] {"heliprop_0"};

	public float minXDist = 20;
	public float minYDist = 20;
	public float goalHeightAboveTarget = 10;

	public float moveForce = 5;
	public float ySpeed = 10;

	private Animation enemyAnim;

	private bool moveEnabled = true;

	private EnemyAttackLogic attackLogic;

	public virtual	void Start ()
	{
	  enemyAnim = enemyModel.GetComponent(typeof(Animation)) as Animation;
	  attackLogic = GetComponent(typeof(EnemyAttackLogic)) as EnemyAttackLogic;


	  String[] allAnimNames = new String[] {idleAnimName};
	  UnityScript.Lang.Array mixableBones = new UnityScript.Lang.Array();
	  AnimUtils.GetMixingTransforms(enemyModel.transform, mixableBones, moveMixRoot, moveMixBones);
	  foreach (String animName in allAnimNames) {
		enemyAnim[animName].layer = 1;
		enemyAnim[animName].blendMode = AnimationBlendMode.Blend;
		enemyAnim[animName].wrapMode = WrapMode.Loop;

		foreach (Transform boneTransform in mixableBones) {
		  enemyAnim[animName].AddMixingTransform(boneTransform);
		}
	  }

	  enemyAnim.Play(idleAnimName);
	}

	public virtual	void FixedUpdate ()
	{
	  // reset z position
	  Vector3 pos = transform.position;
	  pos.z = 0;
	  transform.position = pos;

	  if (!moveEnabled)
		return;

	  Vector3 playerPos = GameManager.Singleton().PlayerPos();

	  Vector3 dist = playerPos - transform.position;
	  Vector3 distFlat = new Vector3(dist.x, 0, 0).normalized;

	  Vector3 goalSpeedVec = Vector3.zero;

	  // distFlat is a unit x vector, so the horizontal push is exactly moveForce toward the
	  // player.
	  if (Mathf.Abs(dist.x) > minXDist) {
		goalSpeedVec.x = distFlat.x * moveForce;
	  }

	  float yDist = Mathf.Abs(dist.y);
	  // dist is measured from the enemy to the player, so a non-negative dist.y means the enemy is
	  // at or below the player and is pushed up. With the defaults, an enemy 25 above sinks, one 5
	  // above rises, and one 15 above has its vertical velocity zeroed.
	  if (dist.y >= 0)
		rigidbody.AddForce(Vector3.up * moveForce);
	  else if (yDist > minYDist)
		rigidbody.AddForce(Vector3.up * -moveForce);
	  else if (yDist < goalHeightAboveTarget)
		rigidbody.AddForce(Vector3.up * moveForce);
	  else
	  {
		Vector3 velocity = rigidbody.velocity;
		velocity.y = 0;
		rigidbody.velocity = velocity;
	  }

	  rigidbody.AddForce(goalSpeedVec);
	}

	public virtual	void KnockbackStarted ()
	{
	  moveEnabled = false;
	}

	public virtual	void KnockbackDone ()
	{
	  moveEnabled = true;
	}

	public virtual void Main ()
	{
	}

}

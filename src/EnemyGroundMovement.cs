/*
 * Walks a ground enemy toward the player with a horizontal rigidbody force when it is more than
 * minXDist away, with z pinned to 0. It stops pushing during knockback or while EnemyAttackLogic
 * reports an attack. FixedUpdate records in isRunning whether it pushed on that step. Update turns
 * that flag into a cross-fade between the run and idle loops on layer 1, which are limited to the
 * shoulder and hip bones.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EnemyGroundMovement : MonoBehaviour
{
	public GameObject enemyModel;

	public String idleAnimName = "move-idle";
	public String runAnimName = "move-run";
	public String jumpAnimName = "move-jump";
	// move-* animations attach to only a limited set of bones
	public String moveMixRoot = "Armature/root/";
	public String[] moveMixBones = new String[] {"spine/spine_001/spine_003/shoulder-L",
			   "spine/spine_001/spine_003/shoulder-R",
			   "hip-L",
			   "hip-R"};

	public float minXDist = 10;

	public float moveForce = 50;

	private Animation enemyAnim;

	private bool moveEnabled = true;
	private bool isRunning = true;

	private EnemyAttackLogic attackLogic;

	public virtual	void Start ()
	{
	  enemyAnim = enemyModel.GetComponent(typeof(Animation)) as Animation;
	  attackLogic = GetComponent(typeof(EnemyAttackLogic)) as EnemyAttackLogic;


	  String[] allAnimNames = new String[] {idleAnimName,
					   runAnimName,
					   jumpAnimName};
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
	}

	public virtual	void Update ()
	{

	  // Fading only when the clip is not already playing avoids restarting the fade every frame.
	  // Run fades in over 0.2 seconds and idle over a full second.
	  if (isRunning) {
		if (!enemyAnim.IsPlaying(runAnimName))
		  enemyAnim.CrossFade(runAnimName, 0.2f);
	  } else {
		if (!enemyAnim.IsPlaying(idleAnimName))
		  enemyAnim.CrossFade(idleAnimName, 1f);
	  }
	}

	public virtual	void FixedUpdate ()
	{
	  // The flag is cleared every step and set again only when a force is applied. Any early
	  // return below therefore leaves the enemy idling.
	  isRunning = false;
	  // reset z position
	  Vector3 pos = transform.position;
	  pos.z = 0;
	  transform.position = pos;

	  if (!moveEnabled
		  || attackLogic.IsAttacking())
		return;

	  Vector3 player = GameManager.Singleton().PlayerPos();

	  Vector3 dist = player - transform.position;
	  Vector3 distFlat = new Vector3(dist.x, 0, 0).normalized;

	  if (Mathf.Abs(dist.x) > minXDist) {
		Vector3 goalspeedVec = distFlat * moveForce;
		rigidbody.AddForce(goalspeedVec);

		isRunning = true;
	  }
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

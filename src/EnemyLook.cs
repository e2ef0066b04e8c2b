/*
 * Turns the model to face the player left or right and aims the spine and head by blending three
 * clamped look poses on layer 2. Each frame, the angle to the player becomes weights for the up,
 * forward and down clips, and those weights sum to 1. Knockback freezes the look.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EnemyLook : MonoBehaviour
{
	public GameObject enemyModel;

	public String lookForwardAnimName = "look-forward";
	public String lookUpAnimName = "look-up";
	public String lookDownAnimName = "look-down";
	public String lookMixRoot = "Armature/root/";
	public String[] nonRecursiveLookMixBones = new String[] {"spine",
					"spine/spine_001",
					"spine/spine_001/spine_002",
					"spine/spine_001/spine_002/head"};

	private Animation enemyAnim;

	private bool lookEnabled = true;

	public virtual	void Start ()
	{
	  enemyAnim = enemyModel.GetComponent(typeof(Animation)) as Animation;


	  String[] allAnimNames = new String[] {lookUpAnimName,
					   lookForwardAnimName,
					   lookDownAnimName};

	  UnityScript.Lang.Array mixableBones = new UnityScript.Lang.Array();
	  AnimUtils.GetMixingTransforms(enemyModel.transform, mixableBones, lookMixRoot, nonRecursiveLookMixBones);
	  foreach (String animName in allAnimNames) {
		enemyAnim[animName].layer = 2;
		enemyAnim[animName].blendMode = AnimationBlendMode.Blend;
		enemyAnim[animName].wrapMode = WrapMode.ClampForever;

		foreach (Transform boneTransform in mixableBones) {
		  // Passing false adds each bone without its children, which is why every spine bone is
		  // listed separately.
		  enemyAnim[animName].AddMixingTransform(boneTransform, false);
		}
	  }
	}
	public virtual	void Update ()
	{
	  if (!lookEnabled)
		return;

	  Vector3 player = GameManager.Singleton().PlayerPos();

	  Vector3 dist = player - transform.position;
	  Vector3 distFlat = new Vector3(dist.x, 0, 0).normalized;

	  Vector3 lookVector;
	  // Either facing also turns slightly toward negative z.
	  if (distFlat.x > 0)
		lookVector = new Vector3(1, 0, -0.5f);
	  else
		lookVector = new Vector3(-1, 0, -0.5f);

	  float changeRotSpeed = 3;
	  enemyModel.transform.rotation = Quaternion.Slerp(enemyModel.transform.rotation,
					Quaternion.LookRotation(lookVector, Vector3.up),
					Time.deltaTime*changeRotSpeed);

	  // For example, a player straight above gives 90 degrees, and one straight below gives -90.
	  float lookAtRadians = Mathf.Atan2(dist.y, dist.x);
	  float lookAtAngle = lookAtRadians*Mathf.Rad2Deg;

	  SetLookDegreesAngle(lookAtAngle);
	}
	/// <summary>
	/// Wraps the angle into 0 to 360 and blends linearly. At 90 the pose is pure up, at 0 or 180
	/// pure forward, and at 270 pure down. For example, 225 gives forward 0.5 and down 0.5.
	/// </summary>
	private void SetLookDegreesAngle(float aAngle) {
	  while (aAngle > 360.0f)
		aAngle -= 360.0f;
	  while (aAngle < 0)
		aAngle += 360.0f;

	  float upVal = 0.0f;
	  float horzVal = 0.0f;
	  float downVal = 0.0f;
	  if (aAngle >= 180.0f)
	  {
		// only horz and down
		float closeDist = Mathf.Abs(aAngle-270);
		if (closeDist > 0)
		  horzVal = closeDist/90;
		downVal = 1-horzVal;
	  } else {
		// only up and horz
		float closeDistA = Mathf.Abs(aAngle-90);
		if (closeDistA > 0)
		  horzVal = closeDistA/90;
		upVal = 1-horzVal;
	  }

	  enemyAnim[lookForwardAnimName].weight = horzVal;
	  enemyAnim[lookUpAnimName].weight = upVal;
	  enemyAnim[lookDownAnimName].weight = downVal;

	  enemyAnim[lookForwardAnimName].enabled = true;
	  enemyAnim[lookUpAnimName].enabled = true;
	  enemyAnim[lookDownAnimName].enabled = true;
	}

	public virtual	void KnockbackStarted ()
	{
	  lookEnabled = false;
	}

	public virtual	void KnockbackDone ()
	{
	  lookEnabled = true;
	}

	public virtual void Main ()
	{
	}
}

/*
 * Runs an enemy's ranged attack. On each physics step, if the enemy is idle, not knocked back and
 * within maxXAttackDist of the player horizontally, it starts a charge coroutine. The coroutine
 * plays the charge loop and waits chargeSecs. It then fires the ProjectileLauncher two units above
 * the player's position, unless a knockback interrupted the charge. Attack clips run on layer 3
 * and are restricted to the head bones. Ground movement reads IsAttacking to hold still.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnemyAttackLogic : MonoBehaviour
{
	public float maxXAttackDist = 10;
	public float chargeSecs = 1f;
	public GameObject enemyModel;

	public String attackIdleAnimName = "attack-idle";
	public String attackChargeAnimName = "attack-charging";
	public String attackMixRoot = "Armature/root/spine/spine_001/spine_003/head/";
	public String[] attackMixBones = new String[] {"eye-L", "eye-R", "jaw-upper", "jaw-lower"};

	private bool isChargingAttack;
	private bool isChargeInterrupted;
	private bool isKnocked;
	private Vector3 attackedPos;

	private ProjectileLauncher launcher;
	private Animation enemyAnim;

	public virtual	void Start ()
	{
	  launcher = GetComponent(typeof(ProjectileLauncher)) as ProjectileLauncher;
	  enemyAnim = enemyModel.GetComponent(typeof(Animation)) as Animation;


	  String[] allAnimNames = new String[] {attackIdleAnimName,
					   attackChargeAnimName};

	  UnityScript.Lang.Array mixableBones = new UnityScript.Lang.Array();
	  AnimUtils.GetMixingTransforms(enemyModel.transform, mixableBones, attackMixRoot, attackMixBones);
	  foreach (String animName in allAnimNames) {
		// Layer 3 is above the layers 1 and 2 used by the movement and look components, so the
		// head poses override them.
		enemyAnim[animName].layer = 3;
		enemyAnim[animName].blendMode = AnimationBlendMode.Blend;
		enemyAnim[animName].wrapMode = WrapMode.Loop;

		foreach (Transform boneTransform in mixableBones) {
		  enemyAnim[animName].AddMixingTransform(boneTransform);
		}
	  }
	}

	public virtual void FixedUpdate ()
	{
	  // StartCoroutine runs Attack up to its first yield immediately. isChargingAttack is
	  // therefore already true on the next step, and no second charge begins.
	  if (!IsAttacking() && !isKnocked) {
		Vector3 playerPos = GameManager.Singleton().PlayerPos();

		Vector3 dist = playerPos - transform.position;

		if (Mathf.Abs(dist.x) <= maxXAttackDist)
		  StartCoroutine(Attack());
	  }
	}

	public virtual	IEnumerator Attack ()
	{
	  isChargingAttack = true;
	  isChargeInterrupted = false;
	  enemyAnim.CrossFade(attackChargeAnimName, 0.2f);

	  yield return new WaitForSeconds(chargeSecs);

	  enemyAnim.CrossFade(attackIdleAnimName, 0.1f);
	  // The flag is read only after the wait, so a knockback at any point during the charge
	  // cancels the shot. The idle cross-fade happens either way.
	  if (!isChargeInterrupted)
	  {
		Vector3 theShotAtPos = GameManager.Singleton().PlayerPos();
		theShotAtPos.y += 2;
		launcher.ShootAtPos(theShotAtPos);
	  }
	  isChargingAttack = false;
	}

	public virtual	bool IsAttacking ()
	{
	  // This also counts as attacking while the launcher reports that it cannot shoot.
	  return isChargingAttack || !launcher.CanShoot();
	}

	public virtual	void KnockbackStarted ()
	{
	  if (isChargingAttack) isChargeInterrupted = true;
	  isKnocked = true;
	}

	public virtual	void KnockbackDone ()
	{
	  isKnocked = false;
	}

	public virtual void Main ()
	{
	}
}

/*
 * Drives the legacy Animation component on the player model, layering leg, look and death clips so
 * that parts of the body animate on their own. Start must run first: it caches the component and
 * sets wrap modes, layers and bone masks, with GetMixingTransforms finding the bones by path. Each
 * frame, Update picks the falling, running or idle leg clips from the public isRunning and
 * isFalling flags, which other code sets. DidJump, DidLand and the override coroutine share the
 * private isJumping and isOverridden flags, and these keep Update out of the way while a jump or a
 * timed override clip plays.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerAnimation : MonoBehaviour
{
	public GameObject playerModel;
	public bool isRunning;
	public bool isFalling;
	public string lookUpAnimName;
	public string lookForwardAnimName;
	public string lookDownAnimName;
	public string mulletIdleName;
	public string runAnimName;
	public string legIdleAnimName;
	public string jumpAnimName;
	public string fallAnimName;
	public string deadAnimName;
	/// <summary>
	/// Each path here is relative to playerModel's transform and is joined to a bone name before
	/// lookup.
	/// </summary>
	private string legMixRoot = "Armature/root/";
	private string[] legMixBones = new [] {"hip-L","hip-R"};
	private string lookMixRoot = "Armature/root/";
	private string[] nonRecursiveLookMixBones = new [] {"spine","spine/spine_001","spine/spine_001/spine_002","spine/spine_001/spine_002/spine_003","spine/spine_001/spine_002/spine_003/head"};
	private string[] recursiveLookMixBones = new [] {"spine/spine_001/spine_002/spine_003/shoulder-L","spine/spine_001/spine_002/spine_003/shoulder-R"};
	private string mulletRoot = "Armature/root/spine/spine_001/spine_002/spine_003/head/head_001/mullet";
	private Animation playerAnim;
	private bool isJumping;
	private bool isOverridden;
	
	public virtual void Start ()
	{
		playerAnim = ((Animation)playerModel.GetComponent(typeof(Animation)));
		playerAnim.Stop();
		playerAnim[runAnimName].wrapMode = WrapMode.Loop;
		// Doubles the speed already set on the run clip, so a speed of 1 becomes 2.
		playerAnim[runAnimName].speed = playerAnim[runAnimName].speed * 2;
		playerAnim[legIdleAnimName].wrapMode = WrapMode.Loop;
		playerAnim[jumpAnimName].wrapMode = WrapMode.ClampForever;
		playerAnim[fallAnimName].wrapMode = WrapMode.Loop;

		UnityScript.Lang.Array legAnimNames = new UnityScript.Lang.Array();
		legAnimNames.Add(runAnimName);
		legAnimNames.Add(legIdleAnimName);
		legAnimNames.Add(jumpAnimName);
		legAnimNames.Add(fallAnimName);
		UnityScript.Lang.Array mixingTransforms = new UnityScript.Lang.Array();
		// Masking the leg clips to the two hip bones, children included, keeps them on the legs so
		// that look clips can move the upper body at the same time.
		GetMixingTransforms(mixingTransforms, legMixRoot, legMixBones);
		foreach (string legAnimName in legAnimNames)
		{
			playerAnim[legAnimName].blendMode = AnimationBlendMode.Blend;
			playerAnim[legAnimName].layer = 3;
			foreach (Transform mixingTransform in mixingTransforms)
			{
				playerAnim[legAnimName].AddMixingTransform(mixingTransform);
			}
		}

		UnityScript.Lang.Array lookAnimNames = new UnityScript.Lang.Array();
		lookAnimNames.Add(lookUpAnimName);
		lookAnimNames.Add(lookForwardAnimName);
		lookAnimNames.Add(lookDownAnimName);
		UnityScript.Lang.Array nonRecursiveTransforms = new UnityScript.Lang.Array();
		GetMixingTransforms(nonRecursiveTransforms, lookMixRoot, nonRecursiveLookMixBones);
		UnityScript.Lang.Array recursiveTransforms = new UnityScript.Lang.Array();
		GetMixingTransforms(recursiveTransforms, lookMixRoot, recursiveLookMixBones);
		foreach (string lookAnimName in lookAnimNames)
		{
			playerAnim[lookAnimName].layer = 2;
			playerAnim[lookAnimName].blendMode = AnimationBlendMode.Blend;
			playerAnim[lookAnimName].wrapMode = WrapMode.ClampForever;
			foreach (Transform nonRecursiveTransform in nonRecursiveTransforms)
			{
				// Passing false adds only each spine and head bone itself, not its children, so
				// the shoulder branches are added separately below with their children.
				playerAnim[lookAnimName].AddMixingTransform(nonRecursiveTransform, false);
			}
			foreach (Transform recursiveTransform in recursiveTransforms)
			{
				playerAnim[lookAnimName].AddMixingTransform(recursiveTransform);
			}
		}

		// Layer 6 is the highest layer set here, above legs on 3 and look clips on 2.
		playerAnim[deadAnimName].layer = 6;
		playerAnim[mulletIdleName].wrapMode = WrapMode.Loop;
		playerAnim.Play(mulletIdleName);
	}
	
	public virtual void Update ()
	{
		// While an override or a jump is running, the clips it started are left alone.
		if (isOverridden)
		{
			return ;
		}
		if (isJumping)
		{
			return ;
		}
		if (isFalling)
		{
			if (!playerAnim.IsPlaying(fallAnimName))
			{
				playerAnim.CrossFade(fallAnimName, 0.1f);
			}
		}
		else
		{
			if (isRunning)
			{
				// Leg idle is stopped outright rather than faded, so the run clip takes over at
				// once.
				if (playerAnim.IsPlaying(legIdleAnimName))
				{
					playerAnim.Stop(legIdleAnimName);
				}
				if (!playerAnim.IsPlaying(runAnimName))
				{
					playerAnim.Play(runAnimName);
				}
			}
			else
			{
				// The IsPlaying check stops these crossfades from restarting every frame, and the
				// mullet idle clip fades back in along with the legs.
				if (!playerAnim.IsPlaying(legIdleAnimName))
				{
					playerAnim.CrossFade(legIdleAnimName, 0.1f);
					playerAnim.CrossFade(mulletIdleName, 0.1f);
				}
			}
		}
	}
	
	public virtual void FadeInAnim (string aAnimName, float aFadeTime)
	{
		// Clearing isRunning makes the next Update fade to the idle legs rather than the run clip.
		isRunning = false;
		playerAnim.CrossFade(aAnimName, aFadeTime);
	}
	
	public virtual IEnumerator PlayOverrideAnimForSecs (string aAnimName, float aPlayTime, float aFadeTime)
	{
		// Cancels a pending jump, so DidJump does not fade into the fall clip once the override
		// starts.
		isJumping = false;
		playerAnim[aAnimName].wrapMode = WrapMode.ClampForever;
		playerAnim.Stop();
		playerAnim.CrossFade(aAnimName, aFadeTime);
		// This blocks Update and any new DidJump until EndOverrideAnim clears it after aPlayTime
		// seconds.
		isOverridden = true;
		yield return new WaitForSeconds(aPlayTime);
		EndOverrideAnim();
	}
	
	public virtual void EndOverrideAnim ()
	{
		playerAnim.Play(mulletIdleName);
		isOverridden = false;
	}
	
	public virtual void SetLookDegreesAngle (float aAngle)
	{
		// Wraps the angle into 0..360; 360 itself is kept and, like 0, weighted fully forward.
		while (aAngle > 360)
		{
			aAngle -= 360;
		}
		while (aAngle < 0)
		{
			aAngle += 360;
		}
		// The three weights always add up to 1. For example, 225 gives |225-270| = 45, so forward
		// is 0.5 and down is 0.5; 90 gives up 1; 0 gives forward 1.
		float forwardWeight = 0;
		float upWeight = 0;
		float downWeight = 0;
		float rangedAngle = 0;
		//look down
		if (aAngle >= 180)
		{
			rangedAngle = Mathf.Abs(aAngle - 270);
			if (rangedAngle > 0)
			{
				forwardWeight = rangedAngle / 90;
			}
			downWeight = 1 - forwardWeight;
		}
		else
		{
			//look up
			rangedAngle = Mathf.Abs(aAngle - 90);
			if (rangedAngle > 0)
			{
				forwardWeight = rangedAngle / 90;
			}
			upWeight = 1 - forwardWeight;
		}
		playerAnim[lookForwardAnimName].weight = forwardWeight;
		playerAnim[lookUpAnimName].weight = upWeight;
		playerAnim[lookDownAnimName].weight = downWeight;
		// Enabling all three clips lets the weights alone decide how they blend.
		playerAnim[lookForwardAnimName].enabled = true;
		playerAnim[lookUpAnimName].enabled = true;
		playerAnim[lookDownAnimName].enabled = true;
	}
	
	public virtual IEnumerator DidJump ()
	{
		if (isOverridden)
		{
			yield break;
		}
		isJumping = true;
		playerAnim.CrossFade(jumpAnimName, 0.3f);
		// Waits out the 0.3 second jump fade; if DidLand or an override clears isJumping during
		// the wait, the fade to the fall clip is skipped.
		yield return new WaitForSeconds(0.3f);
		if (isJumping)
		{
			playerAnim.CrossFade(fallAnimName, 0.3f);
		}
	}
	
	public virtual void DidLand ()
	{
		isJumping = false;
		isFalling = false;
	}
	
	public virtual void DidDie ()
	{
		playerAnim.Stop();
	}
	
	/// <summary>
	/// Appends each bone found under aMixRootBone to aMixingTransforms. A missing bone is logged
	/// and skipped, so clips end up masked to fewer bones rather than failing.
	/// </summary>
	private void GetMixingTransforms (UnityScript.Lang.Array aMixingTransforms, string aMixRootBone, string[] aMixBones)
	{
		foreach (string mixBone in aMixBones)
		{
			Transform bone = playerModel.transform.Find(aMixRootBone + mixBone);
			if (bone)
			{
				aMixingTransforms.Add(bone);
			}
			else
			{
				Debug.Log("WARNING: no transform found for " + aMixRootBone + mixBone);
			}
		}
	}
}

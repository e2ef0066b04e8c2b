/*
 * Looks up named bones under an animated model's hierarchy so that enemy animation layers can be
 * limited to those bones.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AnimUtils : MonoBehaviour
{
	public AnimUtils ()
	{
	}

	public static void GetMixingTransforms (Transform aRootTransform, UnityScript.Lang.Array aMixingTransforms, String aMixRootBone, String[] aMixBones)
	{
	  foreach (String boneName in aMixBones)
	  {
		// The prefix and bone name are joined with nothing between them. A bone that is not found
		// is logged and skipped.
		Transform bone = aRootTransform.Find(aMixRootBone + boneName);
		if (bone)
		  aMixingTransforms.Add(bone);
		else
		  Debug.Log("WARNING: no transform found for " + aMixRootBone + boneName);
	  }
	}

	public virtual void Main ()
	{
	}

}

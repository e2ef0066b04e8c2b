/*
 * Empty marker component. GroundFollowCam keeps the camera a set height above colliders that carry
 * it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CamGround : MonoBehaviour
{
	public CamGround ()
	{
	}

	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
	}

	public virtual void Main ()
	{
	}

}

/*
 * Moves its object at a constant drift, in units per second, independent of frame rate.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Drifter : MonoBehaviour
{
	public Vector3 drift = Vector3.up;

	public virtual void Update ()
	{
	  transform.position += drift*Time.deltaTime;
	}

	public virtual void Main ()
	{
	}

}

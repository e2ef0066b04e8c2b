/*
 * Marker component that GroundDetector counts as standable ground.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Ground : MonoBehaviour
{
	public bool isStatic = true;

	public virtual void Main ()
	{
	}
}

/*
 * Empty marker component with no behaviour of its own.
 */
using UnityEngine;
using System;

[System.Serializable]
public class IsTerrain : MonoBehaviour
{
	public IsTerrain ()
	{
	}
}

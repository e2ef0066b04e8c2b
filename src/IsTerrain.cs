using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class IsTerrain : MonoBehaviour
{
	public IsTerrain ()
	{
	}
}

using System;
using UnityEngine;

[Serializable]
public class TextSpawner : MonoBehaviour
{

	public GameObject textMeshObject;

	public float yOffset;

	public virtual void DisplayText(string aString)
	{
		// Falls back to white when no colour is given.
		DisplayText(aString, Color.white);
	}

	public virtual void DisplayText(string aString, Color aColor)
	{
		Vector3 position = transform.position;
		// Vector3 is a copy, so the spawner stays put: y 2 plus yOffset 1.5 spawns the text at
		// 3.5.
		position.y = position.y + yOffset;
		GameObject textObject = (GameObject)Instantiate(textMeshObject, position, Quaternion.identity);
		((TextMesh)textObject.GetComponent(typeof(TextMesh))).text = aString;
		textObject.renderer.material.color = aColor;
	}

	public virtual void Main()
	{
	}
}

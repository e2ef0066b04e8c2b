/*
 * On start, writes the stored high score into this object's TextMesh, if it has one.
 */
using UnityEngine;
using System;

[System.Serializable]
public class HighScoreDisplay : MonoBehaviour
{
	public HighScoreDisplay ()
	{
	}
	public virtual	void Start ()
	{
	  TextMesh myText = GetComponent(typeof(TextMesh)) as TextMesh;
	  if (myText) {
		myText.text = "High Score: " + GameManager.Singleton().HighScore();
	  }
	}

	public virtual	void Main ()
	{
	}
}

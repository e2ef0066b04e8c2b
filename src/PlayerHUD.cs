/*
 * Draws the immediate-mode GUI on each OnGUI pass. Once GameManager reports the game is over, it
 * shows a centred score screen with a retry button. Otherwise it shows score, health, combo and
 * both style charges. Every value is read fresh each pass from GameManager, its player logic and
 * the Damageable cached in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerHUD : MonoBehaviour
{
	public GUISkin hudSkin;
	public GUISkin blueSkin;
	public GUISkin orangeSkin;
	private Damageable damageable;
	
	public virtual void Start ()
	{
		damageable = (Damageable) gameObject.GetComponent(typeof(Damageable));
	}
	
	public virtual void OnGUI ()
	{
		// The skin is set again at the start of each pass because the labels below leave it on
		// blueSkin.
		GUI.skin = hudSkin;
		if (GameManager.Singleton().GameIsOver())
		{
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			if (GameManager.Singleton().GotHighScore())
			{
				GUILayout.Label("NEW HIGH SCORE!");
				GUILayout.Label(string.Empty + GameManager.Singleton().LastScore());
			}
			else
			{
				GUILayout.Label("YOUR SCORE: " + GameManager.Singleton().LastScore());
				GUILayout.Label("HIGH SCORE: " + GameManager.Singleton().HighScore());
			}
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Try Again"))
			{
				// Resets GameManager state before reloading the scene at build index 0.
				GameManager.Singleton().Reset();
				Application.LoadLevel(0);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		else
		{
			PlayerGameLogic theLogic = GameManager.Singleton().PlayerLogic();
			if (theLogic)
			{
				// Adds one O per health point and one underscore per missing point, so health 2 of
				// max 5 gives " health:OO___".
				string theHealthString = " health:";
				for (int i = 0; i < damageable.Health(); i++)
				{
					theHealthString = theHealthString + "O";
				}
				int theInvertHealth = damageable.MaxHealth() - damageable.Health();
				for (int i = 0; i < theInvertHealth; i++)
				{
					theHealthString = theHealthString + "_";
				}
				GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
				GUILayout.BeginVertical();
				GUILayout.Label(string.Empty);
				GUILayout.Label("SCORE:" + theLogic.Score());
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
				GUILayout.Label(theHealthString);
				GUILayout.FlexibleSpace();
				GUILayout.Label(theLogic.ComboString());
				GUILayout.FlexibleSpace();
				// The skins colour the two charge labels, orange for eShotty and blue for eLaser.
				GUI.skin = orangeSkin;
				GUILayout.Label(theLogic.PercentForStyle(FightingStyle.eShotty) + "%");
				GUI.skin = blueSkin;
				GUILayout.Label(" " + theLogic.PercentForStyle(FightingStyle.eLaser) + "% ");
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
		}
	}
}

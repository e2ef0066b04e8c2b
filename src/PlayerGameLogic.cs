/*
 * Keeps the player's score, the combo multiplier and a charge percentage for each fighting style,
 * and registers with GameManager in Start. StyleColorChangerDied runs as a coroutine for each
 * kill. It asks the action controller whether the combo broke, adds to the score, moves the combo
 * within 1..maxCombo and charges the current style, then shows delayed text. The HUD reads Score,
 * ComboString and PercentForStyle, and OnDeath reports the final score.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerGameLogic : MonoBehaviour
{
	public int maxCombo = 5;
	private int score;
	private int combo = 1;
	private int laserPercentage;
	private int shottyPercentage;
	private PlayerActionController actionController;
	private Damageable damageable;
	private TextSpawner textSpawner;
	
	public virtual void Start ()
	{
		actionController = (PlayerActionController) gameObject.GetComponent(typeof(PlayerActionController));
		damageable = (Damageable) gameObject.GetComponent(typeof(Damageable));
		textSpawner = (TextSpawner) gameObject.GetComponent(typeof(TextSpawner));
		GameManager.Singleton().SetPlayer(this);
	}
	
	public virtual IEnumerator StyleColorChangerDied (FightingStyle aStyle)
	{
		bool theComboBroken = actionController.StyleColorChangerDied(aStyle);
		// Uses the combo before it changes. At combo 3 this is 15, which adds 150 to the score and
		// 15 to the style's charge.
		int theAddedScore = 5 * combo;
		score += theAddedScore * 10;
		if (theComboBroken)
		{
			combo--;
			combo = Mathf.Max(combo, 1);
		}
		else
		{
			combo++;
			combo = Mathf.Min(combo, maxCombo);
		}
		// While a super is firing, no charge is added and no text is shown.
		if (!actionController.IsFiringSuper())
		{
			if (actionController.FightStyle() == FightingStyle.eLaser)
			{
				laserPercentage += theAddedScore;
			}
			else
			{
				shottyPercentage += theAddedScore;
			}
			// Percentages have no cap, so charge can pass 100 and the message repeats on later
			// kills until SpentSuperForStyle resets it.
			if (PercentForStyle(actionController.FightStyle()) >= 100)
			{
				Color theColor = default(Color);
				if (actionController.FightStyle() == FightingStyle.eLaser)
				{
					theColor = new Color(0.3372549f, 0.5529412f, 1, 1);
				}
				else
				{
					theColor = new Color(1, 0.77254903f, 0.14901961f, 1);
				}
				yield return new WaitForSeconds(0.5f);
				textSpawner.DisplayText("SUPER CHARGED! PRESS E!", theColor);
			}
			if (theComboBroken)
			{
				yield return new WaitForSeconds(0.3f);
				textSpawner.DisplayText("combo broken!", Color.red);
			}
			else
			{
				yield return new WaitForSeconds(0.3f);
				textSpawner.DisplayText("combo + 1!");
			}
		}
	}
	
	public virtual void PlayerDamaged ()
	{
		combo--;
		combo = Mathf.Max(combo, 1);
	}
	
	public virtual string ComboString ()
	{
		string theReturnString = "COMBO X" + combo;
		if (combo >= maxCombo)
		{
			theReturnString = theReturnString + " (MAX)";
		}
		return theReturnString;
	}
	
	public virtual int PercentForStyle (FightingStyle aStyle)
	{
		switch (aStyle)
		{
			case FightingStyle.eShotty:
				return shottyPercentage;
			case FightingStyle.eLaser:
				return laserPercentage;
			default:
				break;
		}
		return 0;
	}
	
	public virtual void SpentSuperForStyle (FightingStyle aStyle)
	{
		if (aStyle == FightingStyle.eShotty)
		{
			shottyPercentage = 0;
		}
		else
		{
			if (aStyle == FightingStyle.eLaser)
			{
				laserPercentage = 0;
			}
		}
	}
	
	public virtual int Score ()
	{
		return score;
	}
	
	public virtual IEnumerator OnDeath ()
	{
		yield return new WaitForSeconds(2f);
		GameManager.Singleton().DiedWithScore(score);
	}
}

/*
 * Checks game rules by calling player and enemy components directly inside a started level. It
 * covers how a foe's style switches the player's fighting style, how kills build score, combo and
 * super meters, how hits recolour an enemy, and how damage, invincibility and death behave.
 * Play.Kill credits kills without fighting.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void StyleChangerDiedFollowsTheFoesStyle ()
	{
		Play.Lines("1");
		PlayerActionController theActions = Play.Find<PlayerActionController>();
		(FightingStyle, FightingStyle, bool, FightingStyle)[] theCases = {
			(FightingStyle.eNone, FightingStyle.eNone, false, FightingStyle.eNone),
			(FightingStyle.eNone, FightingStyle.eShotty, false, FightingStyle.eShotty),
			(FightingStyle.eShotty, FightingStyle.eShotty, false, FightingStyle.eShotty),
			(FightingStyle.eShotty, FightingStyle.eNone, true, FightingStyle.eLaser),
			(FightingStyle.eLaser, FightingStyle.eNone, true, FightingStyle.eShotty),
			(FightingStyle.eNone, FightingStyle.eLaser, true, FightingStyle.eLaser),
			(FightingStyle.eLaser, FightingStyle.eShotty, true, FightingStyle.eShotty)};
		foreach ((FightingStyle aBefore, FightingStyle aFoe, bool aChanged, FightingStyle aAfter) in theCases)
		{
			theActions.SetFightingStyle(aBefore);
			Assert.Equal(aChanged, theActions.StyleColorChangerDied(aFoe));
			Assert.Equal(aAfter, theActions.FightStyle());
		}

		// Six shotty kills charge the super. While the super is firing, a laser kill neither
		// changes the style nor reports a change.
		for (int i = 0; i < 6; i++)
			Play.Kill(FightingStyle.eShotty);
		Play.More("1 super");
		Assert.True(theActions.IsFiringSuper());
		Assert.False(theActions.StyleColorChangerDied(FightingStyle.eLaser));
		Assert.Equal(FightingStyle.eShotty, theActions.FightStyle());
	}

	[Fact]
	public void ScoringCombosAndMeters ()
	{
		Play.Lines("1");
		PlayerGameLogic theLogic = Play.Find<PlayerGameLogic>();
		// Cumulative scores grow by 50, 100, 150, 200 and 250, then 250 each time, because the
		// combo rises to X5 and stops there.
		int[] theScores = {50, 150, 300, 500, 750, 1000, 1250};
		foreach (int aScore in theScores)
		{
			Play.Kill(FightingStyle.eShotty);
			Assert.Equal(aScore, theLogic.Score());
		}
		Assert.Equal("COMBO X5 (MAX)", theLogic.ComboString());
		Assert.Equal(125, theLogic.PercentForStyle(FightingStyle.eShotty));
		Assert.Contains("text: SUPER CHARGED! PRESS E!", Play.More("40"));

		// A kill in the other style lowers the combo by one step instead of resetting it.
		Play.Kill(FightingStyle.eLaser);
		Assert.Equal("COMBO X4", theLogic.ComboString());
		Assert.Equal(25, theLogic.PercentForStyle(FightingStyle.eLaser));
		for (int i = 0; i < 5; i++)
			theLogic.PlayerDamaged();
		Assert.Equal("COMBO X1", theLogic.ComboString());
		Play.Kill(FightingStyle.eShotty);
		Assert.Equal("COMBO X1", theLogic.ComboString());
		// The laser and shotty kills together add 300 to the earlier 1250.
		Assert.Equal(1550, theLogic.Score());

		// Spending the laser super zeroes only the laser meter, while the shotty meter reads 130.
		theLogic.SpentSuperForStyle(FightingStyle.eLaser);
		Assert.Equal(0, theLogic.PercentForStyle(FightingStyle.eLaser));
		Assert.Equal(130, theLogic.PercentForStyle(FightingStyle.eShotty));
	}

	[Fact]
	public void HitByStyleTakesTheStyleThenToggles ()
	{
		Play.Lines("1");
		// Spawns an extra plain enemy, then waits one line so the copy exists under Unity's
		// "(Clone)" name.
		System.Array.Find(Play.All<PlayerTriggeredSpawner>(), aSpawner => aSpawner.spawnedObject.name == "plain-enemy").Spawn();
		Play.More("1");
		StyleColorChanger theChanger = System.Array.Find(Play.All<StyleColorChanger>(), aChanger => aChanger.gameObject.name == "plain-enemy(Clone)");
		// A first laser hit makes it blue, and a second laser hit toggles it to orange. A hit with
		// no style toggles it back to blue, and a shotty hit makes it orange.
		FightingStyle[] theHits = {FightingStyle.eLaser, FightingStyle.eLaser, FightingStyle.eNone, FightingStyle.eShotty};
		Color[] theColors = {Play.blue, Play.orange, Play.blue, Play.orange};
		for (int i = 0; i < theHits.Length; i++)
		{
			theChanger.HitByStyle(theHits[i]);
			Assert.Equal(theColors[i], theChanger.StyleColor());
		}
	}

	[Fact]
	public void DamageStopsAtOneUnlessLethalAndDiesOnce ()
	{
		Play.Lines("1");
		Damageable theEnemy = Play.Find<EnemyHealthHandler>().GetComponent<Damageable>();
		theEnemy.MakeInvincible();
		// While invincible, neither lethal nor non-lethal damage lowers the 100 health.
		theEnemy.TakeDamage(500, Vector3.zero);
		theEnemy.TakeNonLethalDamage(500, Vector3.zero);
		Assert.Equal(100, theEnemy.Health());
		theEnemy.MakeVincible();
		// Non-lethal damage stops at 1 however large it is.
		theEnemy.TakeNonLethalDamage(500, Vector3.zero);
		Assert.Equal(1, theEnemy.Health());
		theEnemy.TakeDamage(1, Vector3.zero);
		// A second lethal hit on a dead enemy must not credit another kill: the score after
		// removal is a single 50.
		theEnemy.TakeDamage(1, Vector3.zero);
		Assert.Equal(0, theEnemy.Health());
		Play.More("1");
		// A destroyed Unity object compares as false, so this checks that the enemy was removed
		// after one frame.
		Assert.False(theEnemy);
		Assert.Equal(50, Play.Find<PlayerGameLogic>().Score());
	}
}

/*
 * Tests the player's ranged and melee combat, kills, super and short-lived effects by driving a
 * headless run through the Play helper. Each test starts with Play.Lines, adds input with
 * Play.More, and reads components through Play.Find and Play.All or counts live clones by name
 * with Play.Count. Each input string holds a step count, optionally followed by an action such as
 * aim, fire or melee, and each call continues from the state the previous ones left. Assertions
 * given a third number compare both values rounded to that many decimals, so 3 allows about 0.0005
 * of error.
 */
using UnityEngine;
using Xunit;

public class CombatTests
{
	[Fact]
	public void FireShootsTowardTheAimWithACooldown ()
	{
		// The aim is set and 20 steps pass before firing, so the shot must start at the shotgun's
		// muzzle and fly along the line from the muzzle to LookPos.
		Play.Lines("1 aim 600 215", "20", "1 fire");
		Projectile theShot = Play.Find<Projectile>();
		Transform theMuzzle = Play.Find<PlayerActionController>().weaponHandTransform.Find("shotgun(Clone)/muzzle");
		Assert.Equal(0, (theShot.transform.position - theMuzzle.position).magnitude, 3);
		Vector3 theAimDirection = (Play.Find<PlayerMovementController>().LookPos() - theMuzzle.position).normalized;
		Assert.Equal(0, (theShot.rigidbody.velocity.normalized - theAimDirection).magnitude, 3);
		// A second fire one step later must be held back by the cooldown, leaving one projectile.
		Play.More("1 fire");
		Assert.Single(Play.All<Projectile>());

		Play.Find<PlayerActionController>().SetFightingStyle(FightingStyle.eLaser);
		// A 25-step fire input in laser style must leave five laser-shot clones, not one.
		Play.More("1 aim 400 600", "1", "25 fire");
		Assert.Equal(5, Play.Count("laser-shot(Clone)"));
	}

	[Fact]
	public void ProjectilesHurtFoesKnockThemBackAndVanish ()
	{
		Play.Lines("1 aim 600 215", "20");
		Damageable theEnemy = Play.Find<EnemyHealthHandler>().GetComponent<Damageable>();
		// 26 steps after firing, the foe must be at health 50, moving toward +x and spun, with one
		// hit effect shown and the projectile gone.
		string theOutput = Play.More("1 fire", "26");
		Assert.Equal(50, theEnemy.Health());
		Assert.DoesNotContain("log:", theOutput);
		Assert.True(theEnemy.rigidbody.velocity.x > 0);
		Assert.NotEqual(Quaternion.identity, theEnemy.transform.rotation);
		Assert.Equal(1, Play.Count("hit-effect(Clone)"));
		Assert.Empty(Play.All<Projectile>());
		Assert.Equal(5, Play.Find<PlayerGameLogic>().GetComponent<Damageable>().Health());

		// A shot aimed elsewhere must also be gone within 10 steps.
		Play.More("1 aim 400 0", "1 fire", "10");
		Assert.Empty(Play.All<Projectile>());
	}
}

public class MeleeAndKillTests
{
	static PlayerActionController Actions ()
	{
		return Play.Find<PlayerActionController>();
	}

	[Fact]
	public void MeleeDashesAndHitsTheFirstFoeOnce ()
	{
		Play.Lines("1 aim 600 215", "20");
		Damageable theEnemy = Play.Find<EnemyHealthHandler>().GetComponent<Damageable>();
		Animation theAnimation = Play.Find<PlayerAnimation>().playerModel.GetComponent<Animation>();
		Play.More("1 melee");
		Assert.True(theAnimation.IsPlaying("punchdash"));
		// A second melee press during the dash must not hit again: health stays at 70 through the
		// next 30 steps.
		Play.More("10", "1 melee", "12");
		Assert.Equal(1, theEnemy.transform.position.x - Play.Player().position.x, 1);
		Assert.Equal(2, Play.Count("hit-effect(Clone)"));
		Assert.Equal(70, theEnemy.Health());
		Assert.Equal(Play.blue, theEnemy.GetComponent<StyleColorChanger>().StyleColor());
		Assert.NotEqual(Quaternion.identity, theEnemy.transform.rotation);
		// After the dash the player drifts at most 0.2 in x, while the knocked-back foe ends more
		// than 1.5 ahead.
		float thePlayerX = Play.Player().position.x;
		Play.More("30");
		Assert.InRange(Play.Player().position.x, thePlayerX, thePlayerX + 0.2f);
		Assert.True(theEnemy.transform.position.x > Play.Player().position.x + 1.5f);
		Assert.Equal(70, theEnemy.Health());

		// The laser style swaps the melee animation from punchdash to kickflying.
		Actions().SetFightingStyle(FightingStyle.eLaser);
		Play.More("1 melee");
		Assert.True(theAnimation.IsPlaying("kickflying"));
	}

	[Fact]
	public void KillsScoreAndSwitchTheStyle ()
	{
		Play.Lines("1");
		string theOutput = Play.ShootTheFirstEnemyDead();
		Assert.Empty(Play.All<EnemyHealthHandler>());
		Assert.Equal(Play.orange, Play.Find<MaterialsColorChanger>().changedRenderers[0].material.color);
		theOutput += Play.More("30");
		Assert.Contains("text: SHOT GUN DO", theOutput);
		Assert.Contains("text: combo + 1!", theOutput);
		// After one shotgun kill the HUD must read score 50, combo x2 and 5 percent.
		Assert.Contains("hud:  | SCORE:50 |  health:OOOOO | COMBO X2 | 5% |  0% ", theOutput);
		// Only the status line after the last "player (" is searched, so earlier lines that still
		// listed the foe do not count.
		Assert.DoesNotContain("enemy", theOutput.Substring(theOutput.LastIndexOf("player (")));
		Assert.NotNull(Actions().weaponHandTransform.Find("shotgun(Clone)"));
		Assert.Equal(Actions().shirtMaterials[1].color, Actions().shirtObject.renderer.material.color);
		Assert.Equal(Actions().mulletMaterials[1].color, Actions().mulletObject.renderer.material.color);

		// A laser kill right after breaks the shotgun combo and swaps the weapon.
		Play.Kill(FightingStyle.eLaser);
		theOutput = Play.More("20");
		Assert.Contains("text: LASER FU", theOutput);
		Assert.Contains("text: combo broken!", theOutput);
		Assert.NotNull(Actions().weaponHandTransform.Find("laser(Clone)"));
	}

	[Fact]
	public void SuperRestoresHealthAndBlastsFoes ()
	{
		Play.Lines("1");
		Damageable theHealth = Play.Find<PlayerGameLogic>().GetComponent<Damageable>();
		// A super with no kills behind it must not restore health.
		Assert.DoesNotContain("health restored!", Play.More("1 super", "1"));
		// Six shotgun kills, then 2 damage take health from 5 to 3. The super 60 steps later
		// restores it to 5, and a hit of 1 right after is ignored.
		for (int i = 0; i < 6; i++)
			Play.Kill(FightingStyle.eShotty);
		theHealth.TakeDamage(2, Vector3.zero);
		Play.More("60");
		string theOutput = Play.More("1 super", "10");
		Assert.Contains("text: health restored!", theOutput);
		Assert.Equal(5, theHealth.Health());
		theHealth.TakeDamage(1, Vector3.zero);
		Assert.Equal(5, theHealth.Health());
		// Within 20 more steps every foe is gone, the score reaches 1200, the style turns to laser
		// and the shotgun share resets to 0.
		theOutput += Play.More("20");
		Assert.Empty(Play.All<EnemyHealthHandler>());
		Assert.Equal(1200, Play.Find<PlayerGameLogic>().Score());
		Assert.Contains("text: LASER FU", theOutput);
		Assert.Equal(0, Play.Find<PlayerGameLogic>().PercentForStyle(FightingStyle.eShotty));
		// After 80 more steps the protection has ended, so 1 damage takes health from 5 to 4.
		Play.More("80");
		theHealth.TakeDamage(1, Vector3.zero);
		Assert.Equal(4, theHealth.Health());
	}

	[Fact]
	public void EffectsDriftShrinkAndDestroyThemselves ()
	{
		Play.Lines("1");
		Play.Find<PlayerGameLogic>().GetComponent<TextSpawner>().DisplayText("hello");
		Play.More("1");
		Transform theText = System.Array.Find(Play.All<TextMesh>(), aText => aText.text == "hello").transform;
		float theStartY = theText.position.y;
		Play.More("80");
		Assert.True(theText.position.y > theStartY + 1);
		Assert.True(theText.localScale.x < 1);
		// By 105 steps the text has destroyed itself, so its Transform converts to false.
		Play.More("25");
		Assert.False(theText);

		// The muzzle flash is gone within 10 steps, while the shotgun-shot clone outlasts 10 steps
		// but not 160.
		Play.More("1 aim 400 600", "1 fire");
		Assert.Equal(1, Play.Count("muzzle-flash(Clone)"));
		Play.More("10");
		Assert.Equal(0, Play.Count("muzzle-flash(Clone)"));
		Assert.Equal(1, Play.Count("shotgun-shot(Clone)"));
		Play.More("150");
		Assert.Equal(0, Play.Count("shotgun-shot(Clone)"));
	}
}

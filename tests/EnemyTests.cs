/*
 * Tests enemy behaviour in a headless run driven by Play: spawning near the player, walking and
 * hovering, facing the player, charging and firing, and knockback. Each test starts a run with
 * Play.Lines and steps it with Play.More. Some tests force a case directly by calling Spawn,
 * FixedUpdate or KnockbackFromPos, or by setting a position or velocity between steps. Model
 * returns the Animation on an enemy's model, whose states are checked by name.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static Animation Model (Component aEnemy)
	{
		return aEnemy.GetComponent<EnemyLook>().enemyModel.GetComponent<Animation>();
	}

	[Fact]
	public void SpawnerSpawnsOnceWhenThePlayerComesNear ()
	{
		Play.Lines("1");
		// The first foe is killed so that any enemy found afterward has come from a spawner.
		Play.ShootTheFirstEnemyDead();
		int theSpawners = Play.All<PlayerTriggeredSpawner>().Length;
		string theOutput = Play.More("240 right");
		Assert.Empty(Play.All<EnemyHealthHandler>());
		PlayerTriggeredSpawner theSpawner = Play.All<PlayerTriggeredSpawner>()[0];
		// FixedUpdate is called by hand each step until the spawner destroys itself and converts
		// to false. Splitting the last status line on the enemy's label then gives 2 parts, so
		// exactly one such enemy is listed.
		while (theSpawner)
		{
			theSpawner.FixedUpdate();
			theOutput = Play.More("1 right");
		}
		Assert.Equal(theSpawners - 1, Play.All<PlayerTriggeredSpawner>().Length);
		Assert.Equal(1, Play.Count("spawn-effect(Clone)"));
		Assert.Single(Play.All<EnemyHealthHandler>());
		Assert.Equal(2, theOutput.Substring(theOutput.LastIndexOf("player (")).Split("| shotgun-enemy(Clone) (").Length);
		// 40 more steps must neither spawn a second enemy nor remove another spawner.
		Play.More("40 right");
		Assert.Equal(theSpawners - 1, Play.All<PlayerTriggeredSpawner>().Length);
		Assert.Single(Play.All<EnemyHealthHandler>());
	}

	[Fact]
	public void GroundEnemyWalksToThePlayerAndHoldsWhileAttacking ()
	{
		Play.Lines("10");
		EnemyAttackLogic theEnemy = Play.Find<EnemyAttackLogic>();
		Assert.True(theEnemy.transform.position.x < 15);
		Assert.Equal(0, theEnemy.transform.position.y, 2);
		Assert.Equal(0, theEnemy.transform.position.z);
		Assert.True(Model(theEnemy).IsPlaying("move-run"));
		// Over 100 single steps the enemy's speed stays below 4 while it closes to between 8 and
		// 10 in x, then idles and attacks.
		for (int i = 0; i < 100; i++)
		{
			Play.More("1");
			Assert.True(theEnemy.rigidbody.velocity.magnitude < 4);
		}
		Assert.InRange(theEnemy.transform.position.x, 8, 10);
		Assert.True(Model(theEnemy).IsPlaying("move-idle"));
		Assert.True(theEnemy.IsAttacking());
		float theX = theEnemy.transform.position.x;
		// While attacking it holds its ground: 40 steps of the player moving left let it move left
		// by at most 0.5.
		Play.More("40 left");
		Assert.True(theEnemy.IsAttacking());
		Assert.InRange(theEnemy.transform.position.x, theX - 0.5f, theX);
	}

	[Fact]
	public void FloaterDriftsTowardThePlayerAndHoversAbove ()
	{
		Play.Lines("1");
		System.Array.Find(Play.All<PlayerTriggeredSpawner>(), aSpawner => aSpawner.spawnedObject.name == "floater").Spawn();
		Play.More("1");
		Transform theFloater = Play.Find<EnemyFloaterMovement>().transform;
		float theX = theFloater.position.x;
		Play.More("300");
		Assert.True(theFloater.position.x < theX - 10);
		Assert.InRange(theFloater.position.y, 10, 20);
		Play.More("100");
		Assert.InRange(theFloater.position.y, 10, 20);
	}

	[Fact]
	public void FloaterVerticalRule ()
	{
		Play.Lines("1");
		System.Array.Find(Play.All<PlayerTriggeredSpawner>(), aSpawner => aSpawner.spawnedObject.name == "floater").Spawn();
		Play.More("1");
		EnemyFloaterMovement theFloater = Play.Find<EnemyFloaterMovement>();
		// Each case places the floater and checks the sign of its vertical velocity one step
		// later: at -5 and 5 it rises and at 25 it sinks. At 15, a starting upward speed of 1 must
		// drop to 0, so the zero cannot come from the starting value.
		float[] theHeights = {-5, 25, 5, 15};
		int[] theSigns = {1, -1, 1, 0};
		for (int i = 0; i < theHeights.Length; i++)
		{
			theFloater.transform.position = new Vector3(10, theHeights[i], 0);
			theFloater.rigidbody.velocity = new Vector3(0, theSigns[i] == 0 ? 1 : 0, 0);
			Play.More("1");
			Assert.Equal(theSigns[i], System.Math.Sign(theFloater.rigidbody.velocity.y));
		}
	}

	[Fact]
	public void EnemyLooksAtThePlayersSide ()
	{
		Play.Lines("60");
		EnemyLook theEnemy = Play.Find<EnemyLook>();
		// The model's forward axis below -0.5 in x means it faces the player on its left. After
		// the player is moved to x 25, the axis must point toward +x.
		Assert.True(theEnemy.enemyModel.transform.TransformDirection(new Vector3(0, 0, 1)).x < -0.5f);
		Assert.Equal(1, Model(theEnemy)["look-forward"].weight, 1);
		Play.More("1 jump", "12");
		Assert.True(Model(theEnemy)["look-up"].weight > 0.1f);
		Play.Player().position = new Vector3(25, 0, 0);
		Play.More("60");
		Assert.True(theEnemy.enemyModel.transform.TransformDirection(new Vector3(0, 0, 1)).x > 0.5f);
	}

	[Fact]
	public void EnemyChargesThenShootsAboveThePlayerAndReloads ()
	{
		Play.Lines("1");
		EnemyAttackLogic theEnemy = Play.Find<EnemyAttackLogic>();
		// Steps one at a time until the charge starts. The shot then comes on the 50th step, not
		// the 49th, aimed 2 units above the player's position.
		while (!theEnemy.IsAttacking())
			Play.More("1");
		Assert.True(Model(theEnemy)["attack-charging"].enabled);
		Play.More("49");
		Assert.Equal(0, Play.Count("enemy-shot(Clone)"));
		Play.More("1");
		Projectile theShot = Play.Find<Projectile>();
		Vector3 theAim = Play.Player().position + new Vector3(0, 2, 0) - theShot.transform.position;
		Assert.Equal(0, (theShot.rigidbody.velocity.normalized - theAim.normalized).magnitude, 3);
		Assert.True(Model(theEnemy)["attack-idle"].enabled);
		Play.More("99");
		Assert.True(theEnemy.IsAttacking());
		Assert.False(Model(theEnemy)["attack-charging"].enabled);

		// In a fresh run, a knockback started mid-charge must cancel that charge, so no shot
		// appears in the next 60 steps.
		Play.Lines("1");
		theEnemy = Play.Find<EnemyAttackLogic>();
		while (!theEnemy.IsAttacking())
			Play.More("1");
		Knockable theKnockable = theEnemy.GetComponent<Knockable>();
		theKnockable.StartCoroutine(theKnockable.KnockbackFromPos(Vector3.zero, 100, 0.5f));
		Play.More("60");
		Assert.Equal(0, Play.Count("enemy-shot(Clone)"));
	}

	[Fact]
	public void KnockbackPushesSpinsAndHoldsTheEnemyUntilUpright ()
	{
		Play.Lines("1");
		EnemyAttackLogic theEnemy = Play.Find<EnemyAttackLogic>();
		Knockable theKnockable = theEnemy.GetComponent<Knockable>();
		// A knockback from x 14 pushes the enemy toward +x and tilts it. For 5+45=50 steps it does
		// not attack and its model keeps its look; by step 62 it is upright, and then it walks
		// back toward the player.
		theKnockable.StartCoroutine(theKnockable.KnockbackFromPos(new Vector3(14, 1, 0), 500, 1));
		Play.More("5");
		Assert.True(theEnemy.rigidbody.velocity.x > 0);
		Assert.NotEqual(Quaternion.identity, theEnemy.transform.rotation);
		Quaternion theLook = theEnemy.GetComponent<EnemyLook>().enemyModel.transform.localRotation;
		Play.More("45");
		Assert.False(theEnemy.IsAttacking());
		Assert.Equal(theLook, theEnemy.GetComponent<EnemyLook>().enemyModel.transform.localRotation);
		Play.More("12");
		Assert.Equal(Quaternion.identity, theEnemy.transform.rotation);
		float theX = theEnemy.transform.position.x;
		Play.More("20");
		Assert.True(theEnemy.transform.position.x < theX);
	}
}

/*
 * Checks the player's behaviour by driving the level through Play and reading the scene: run speed
 * and animation clips, jumping, aiming and look weights, camera follow, and quitting. Model gives
 * the animated player model that most checks read clips and facing from. Peak samples the player's
 * height frame by frame so jump heights can be compared.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	static GameObject Model ()
	{
		return Play.Find<PlayerAnimation>().playerModel;
	}

	[Fact]
	public void LevelStartShowsHighScoreAndHud ()
	{
		// A bare "1" starts the level without a command, so only the startup text and the initial
		// HUD line are checked.
		string theOutput = Play.Lines("1");
		Assert.Contains("text: High Score: " + GameManager.Singleton().HighScore(), theOutput);
		Assert.Contains("hud:  | SCORE:0 |  health:OOOOO | COMBO X1 | 0% |  0% ", theOutput);
	}

	[Fact]
	public void RunMovesAtMovementSpeedWithRunAndIdleClips ()
	{
		// Fifty lines of running right are expected to carry the player about 5 units along x,
		// with y and z unchanged.
		Play.Lines("50 right");
		Assert.Equal(5, Play.Player().position.x, 1);
		Assert.Equal(0, Play.Player().position.y, 1);
		Assert.Equal(0, Play.Player().position.z);
		Assert.True(Model().GetComponent<Animation>().IsPlaying("run"));
		Play.More("50 left", "1");
		Assert.Equal(0, Play.Player().position.x, 1);
		Assert.True(Model().GetComponent<Animation>().IsPlaying("idle"));
		Assert.False(Model().GetComponent<Animation>().IsPlaying("run"));
	}

	/// <summary>
	/// Tracks the highest y seen over the jump line and the 60 single lines after it, long enough
	/// for the player to land again.
	/// </summary>
	static float Peak (string aJump)
	{
		Play.More(aJump);
		float thePeak = Play.Player().position.y;
		for (int i = 0; i < 60; i++)
		{
			Play.More("1");
			thePeak = Math.Max(thePeak, Play.Player().position.y);
		}
		return thePeak;
	}

	[Fact]
	public void JumpOnlyFromTheGround ()
	{
		Play.Lines("1", "1 jump");
		Animation theAnimation = Model().GetComponent<Animation>();
		Assert.True(theAnimation.IsPlaying("jump"));
		// After 16 more frames the jump clip has given way to fall, and 60 later the player has
		// landed and idles.
		Play.More("16");
		Assert.True(theAnimation.IsPlaying("fall"));
		Play.More("60");
		Assert.True(theAnimation.IsPlaying("idle"));
		float thePeak = Peak("1 jump");
		Assert.True(thePeak > 2);
		Assert.Equal(0, Play.Player().position.y, 2);
		// "up" is expected to jump exactly as high as "jump".
		Assert.Equal(thePeak, Peak("1 up"), 2);
		// Jumping again 8 frames into a jump must not add height: the next peak still equals a
		// single jump's peak.
		Play.More("1 jump", "8");
		Assert.Equal(thePeak, Peak("1 jump"), 2);
	}

	[Fact]
	public void AimTurnsTheModelAndSetsLookWeights ()
	{
		Play.Lines("1 aim 700 300", "10");
		// The model's forward axis tips to +x when aiming to the right of the player at 700 and to
		// −x when aiming left at 100.
		Assert.True(Model().transform.TransformDirection(new Vector3(0, 0, 1)).x > 0.5f);
		Play.More("1 aim 100 300", "10");
		Assert.True(Model().transform.TransformDirection(new Vector3(0, 0, 1)).x < -0.5f);
		Animation theAnimation = Model().GetComponent<Animation>();
		Play.More("1 aim 400 600");
		Assert.Equal(1, theAnimation["look-up"].weight, 2);
		Play.More("1 aim 700 213.4");
		Assert.Equal(1, theAnimation["look-forward"].weight, 2);
		Play.More("1 aim 400 0");
		Assert.Equal(1, theAnimation["look-down"].weight, 2);
	}

	[Fact]
	public void LookWeightsFollowTheAngleForPlayerAndEnemy ()
	{
		Play.Lines("1");
		Animation thePlayerAnimation = Model().GetComponent<Animation>();
		EnemyLook theEnemyLook = Play.Find<EnemyLook>();
		Animation theEnemyAnimation = theEnemyLook.enemyModel.GetComponent<Animation>();
		// The enemy's angle rule is non-public, so it is called through reflection with the same
		// angles as the player's.
		MethodInfo theEnemyRule = typeof(EnemyLook).GetMethod("SetLookDegreesAngle", BindingFlags.Instance | BindingFlags.NonPublic);
		// Each row holds an angle, then the expected look-forward, look-up and look-down weights.
		// For example, 45 splits forward and up at 0.5 each, 90 is fully up, 180 and 360 fully
		// forward, and 270 and −90 fully down.
		float[][] theCases = {
			new float[] {45, 0.5f, 0.5f, 0}, new float[] {90, 0, 1, 0}, new float[] {180, 1, 0, 0},
			new float[] {270, 0, 0, 1}, new float[] {-90, 0, 0, 1}, new float[] {360, 1, 0, 0}};
		foreach (float[] aCase in theCases)
		{
			Play.Find<PlayerAnimation>().SetLookDegreesAngle(aCase[0]);
			theEnemyRule.Invoke(theEnemyLook, new object[] {aCase[0]});
			foreach (Animation aAnimation in new[] {thePlayerAnimation, theEnemyAnimation})
			{
				Assert.Equal(aCase[1], aAnimation["look-forward"].weight, 3);
				Assert.Equal(aCase[2], aAnimation["look-up"].weight, 3);
				Assert.Equal(aCase[3], aAnimation["look-down"].weight, 3);
			}
		}
	}

	[Fact]
	public void CameraFollowsThePlayerAboveTheGround ()
	{
		Play.Lines("1");
		Play.ShootTheFirstEnemyDead();
		Transform theCamera = Camera.main.transform;
		// Moving the camera away first checks that it catches up. After 20 frames it is still
		// below its resting height, and after 180 more it trails just behind the player at y 6.
		theCamera.position = new Vector3(0, 0, -30);
		Play.More("20 right");
		Assert.InRange(theCamera.position.y, 3, 5.9f);
		Play.More("180 right");
		Assert.InRange(theCamera.position.x, Play.Player().position.x - 2, Play.Player().position.x - 0.1f);
		Assert.Equal(6, theCamera.position.y, 2);
	}

	[Fact]
	public void EscapeQuitsEvenWhenDead ()
	{
		Assert.Contains(" quit", Play.Lines("1", "1 esc"));
		Play.Lines("1");
		// Five damage is expected to kill the player, so escape is checked in both the living and
		// the dead state.
		Play.Player().GetComponent<Damageable>().TakeDamage(5, Vector3.zero);
		Assert.True(Play.Find<PlayerHealthHandler>().IsDead());
		Assert.Contains(" quit", Play.More("1 esc"));
	}
}

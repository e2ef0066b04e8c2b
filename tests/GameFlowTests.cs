/*
 * Tests the game flow from taking damage and dying to the high score, the reload and victory,
 * through Play and the GameManager singleton. KillsScoringAbove repeats shotgun kills until the
 * score exceeds the bound. The high score is read before a death because it carries over into the
 * next run.
 */
using UnityEngine;
using Xunit;

public class GameFlowTests
{
	static void KillsScoringAbove (int aScore)
	{
		while (Play.Find<PlayerGameLogic>().Score() <= aScore)
			Play.Kill(FightingStyle.eShotty);
	}

	[Fact]
	public void EnemyShotHurtsThePlayerOnceASecond ()
	{
		Play.Lines("1");
		KillsScoringAbove(100);
		Damageable theHealth = Play.Player().GetComponent<Damageable>();
		string theOutput = "";
		// Steps until the first enemy shot lands, leaving health 4. A direct hit of 1 right after
		// leaves it at 4, since a hit is ignored so soon after the last one.
		while (theHealth.Health() == 5)
			theOutput += Play.More("1");
		Assert.Contains("text: OW, combo - 1", theOutput);
		Assert.Contains("health:OOOO_ | COMBO X2", theOutput);
		Assert.Equal(1, Play.Count("hit-effect(Clone)"));
		theHealth.TakeDamage(1, Vector3.zero);
		Assert.Equal(4, theHealth.Health());
	}

	[Fact]
	public void DeathShowsGameOverThenTheScore ()
	{
		Play.Lines("1");
		int theHigh = GameManager.Singleton().HighScore();
		Play.Player().GetComponent<Damageable>().TakeDamage(5, Vector3.zero);
		string theOutput = Play.More("1");
		Assert.Contains("text: GAME OVER", theOutput);
		Assert.Equal(1, Play.Count("player-death(Clone)"));
		Assert.Equal(Vector3.zero, Play.Player().localScale);
		// After death, right input leaves the player at x 0, and the score screen appears only in
		// the 50 steps after that.
		Play.More("50 right");
		Assert.Equal(0, Play.Player().position.x);
		Assert.DoesNotContain("YOUR SCORE", theOutput);
		theOutput = Play.More("50");
		Assert.Contains("hud: YOUR SCORE: 0 | HIGH SCORE: " + theHigh + " | [Try Again]", theOutput);

		Play.Lines("1");
		KillsScoringAbove(theHigh);
		int theScore = Play.Find<PlayerGameLogic>().Score();
		Play.Player().GetComponent<Damageable>().TakeDamage(5, Vector3.zero);
		// Beating the old high score shows the new-high screen, and the next run's opening text
		// reports that score.
		Assert.Contains("hud: NEW HIGH SCORE! | " + theScore + " | [Try Again]", Play.More("101"));
		Assert.Contains("text: High Score: " + theScore, Play.Lines("1"));
	}

	[Fact]
	public void TryAgainReloadsTheLevel ()
	{
		Play.Lines("50 right");
		Play.Player().GetComponent<Damageable>().TakeDamage(5, Vector3.zero);
		Play.More("101");
		string theOutput = Play.More("1 click Try Again", "1");
		Assert.Contains("hud:  | SCORE:0 |  health:OOOOO | COMBO X1 | 0% |  0% ", theOutput);
		Assert.Contains("player (0.00, 0.00) hp 5/5 style eNone | camera (0.00, 6.00) | shotgun-enemy(Clone) (14.9", theOutput);
		Assert.Equal(9, Play.All<PlayerTriggeredSpawner>().Length);
	}

	[Fact]
	public void GoalWinsTheGame ()
	{
		Play.Lines("1");
		Play.Player().position = new Vector3(295, 0, 0);
		string theOutput = Play.More("40 right");
		Assert.Contains("text: victory!", theOutput);
		Assert.DoesNotContain("SCORE: 0", theOutput);
		Assert.Contains("hud: YOUR SCORE: 0 | HIGH SCORE: ", Play.More("100"));
	}

	[Fact]
	public void DiedWithScoreKeepsTheHighScore ()
	{
		GameManager theManager = GameManager.Singleton();
		theManager.Reset();
		int theHigh = theManager.HighScore();
		// A score equal to the high score is not a new high. After a higher score, a later 0 keeps
		// both the high score and the flag, and only Reset clears the flag.
		theManager.DiedWithScore(theHigh);
		Assert.False(theManager.GotHighScore());
		Assert.True(theManager.GameIsOver());
		theManager.DiedWithScore(theHigh + 1);
		Assert.True(theManager.GotHighScore());
		Assert.Equal(theHigh + 1, theManager.HighScore());
		theManager.DiedWithScore(0);
		Assert.True(theManager.GotHighScore());
		Assert.Equal(theHigh + 1, theManager.HighScore());
		Assert.Equal(0, theManager.LastScore());
		theManager.Reset();
		Assert.False(theManager.GotHighScore());
		Assert.False(theManager.GameIsOver());
	}
}

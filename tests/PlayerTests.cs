using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void LevelStartShowsHighScoreAndHud ()
	{
		string theOutput = Play.Lines("1");
		Assert.Contains("text: High Score: " + GameManager.Singleton().HighScore(), theOutput);
		Assert.Contains("hud:  | SCORE:0 |  health:OOOOO | COMBO X1 | 0% |  0% ", theOutput);
	}
}

/*
 * Holds game-wide state in one static instance reached through Singleton(). This includes the
 * registered player, whose position enemies and cameras read, and the last run's score.
 * DiedWithScore stores the result and persists a higher score in PlayerPrefs. Reset clears the run
 * flags but keeps the player.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameManager
{
	[System.NonSerialized]
	private static GameManager instance = new GameManager();
	public static GameManager Singleton() { return instance; }

	private bool gameIsOver = false;
	private int lastScore = 0;
	private bool gotHighScore = false;

	private PlayerGameLogic playerLogic;
	private Transform playerTransform;

	public virtual	void Reset () {
	  gameIsOver = false;
	  lastScore = 0;
	  gotHighScore = false;
	}

	public virtual	void SetPlayer(PlayerGameLogic aPlayer) {
	  playerLogic = aPlayer;
	  playerTransform = aPlayer.transform;
	}
	public virtual	Vector3 PlayerPos () {
	  // Without a registered player, or once its object is destroyed, callers get the origin.
	  if (!playerTransform)
		return Vector3.zero;
	  return playerTransform.position;
	}
	public virtual Vector3 PlayerChestPos () {
	  if (!playerLogic)
		return Vector3.zero;

	  PlayerMovementController playerMovement = playerLogic.GetComponent(typeof(PlayerMovementController)) as PlayerMovementController;
	  if (!playerMovement)
		return Vector3.zero;

	  return playerMovement.ChestPos();
	}

	public virtual	PlayerGameLogic PlayerLogic() {
	  return playerLogic;
	}

	public virtual	void DiedWithScore(int aScore) {
	  lastScore = aScore;
	  gameIsOver = true;

	  // With nothing stored, GetInt yields 0, so any positive score becomes the first high score.
	  // An equal score does not count as a new one.
	  int high = PlayerPrefs.GetInt("HighScore");
	  if (high < aScore) {
	    PlayerPrefs.SetInt("HighScore", aScore);
	    gotHighScore = true;
	  }
	}

	public virtual	bool GotHighScore() {
	  return gotHighScore;
	}

	public virtual	int HighScore() {
	  return PlayerPrefs.GetInt("HighScore");
	}

	public virtual	int LastScore() {
	  return lastScore;
	}

	public virtual	bool GameIsOver() {
	  return gameIsOver;
	}

}

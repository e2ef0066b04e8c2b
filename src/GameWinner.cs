/*
 * A trigger that ends the game in victory. When the player's collider enters, it shows "victory!"
 * through the player's TextSpawner and runs the player's OnDeath coroutine.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameWinner : MonoBehaviour
{
	public GameWinner ()
	{
	}
	public virtual	void OnTriggerEnter (Collider aCollider)
	{
	  PlayerGameLogic player = aCollider.GetComponent(typeof(PlayerGameLogic)) as PlayerGameLogic;
	  if (player) {
		// player wins!
		TextSpawner textSpawner = aCollider.GetComponent(typeof(TextSpawner)) as TextSpawner;
		textSpawner.DisplayText("victory!");

		player.StartCoroutine(player.OnDeath());
	  }
	}

	public virtual void Main ()
	{
	}
}

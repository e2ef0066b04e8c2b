/*
 * Runs the game's level through Program from xUnit tests by feeding it typed command lines and
 * capturing what it prints to the console. Lines resets the GameManager singleton and starts the
 * level before playing. More plays further lines into the running level. The other helpers look up
 * scene components, name colours the tests compare against, and credit kills. Parallel runs are
 * turned off because every test shares the singleton, the scene and the redirected console writer.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the level through the start and plays typed commands, returning what it printed.
/// </summary>
public static class Play
{
	/// <summary>
	/// Colour channels are given as 0–255 values and divided by 255 into the 0–1 range that Color
	/// takes.
	/// </summary>
	public static readonly Color orange = new Color(255f / 255, 197f / 255, 38f / 255, 1);
	public static readonly Color blue = new Color(86f / 255, 141f / 255, 255f / 255, 1);

	/// <summary>
	/// Reset has to come before Program.Start so a test never inherits score or state left by an
	/// earlier test.
	/// </summary>
	public static string Lines (params string[] aLines)
	{
		GameManager.Singleton().Reset();
		Program.Start();
		return More(aLines);
	}

	public static string More (params string[] aLines)
	{
		// Each call gets a fresh writer, so the returned text holds only what these lines printed.
		// The console stays redirected to it afterwards.
		StringWriter theOutput = new StringWriter();
		Console.SetOut(theOutput);
		foreach (string aLine in aLines)
			Program.Play(aLine);
		return theOutput.ToString();
	}

	/// <summary>
	/// Throws when no object of type T is in the scene, since the array from All is then empty.
	/// </summary>
	public static T Find<T> () where T : Component
	{
		return All<T>()[0];
	}

	public static T[] All<T> () where T : Component
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(T)), aFound => (T)aFound);
	}

	public static Transform Player ()
	{
		return Find<PlayerGameLogic>().transform;
	}

	public static string ShootTheFirstEnemyDead ()
	{
		return More("1 aim 600 215", "20", "1 fire", "30", "1 fire", "25");
	}

	/// <summary>
	/// Runs the player's kill-credit coroutine for a foe of the given style without any enemy
	/// actually dying.
	/// </summary>
	public static void Kill (FightingStyle aStyle)
	{
		PlayerGameLogic theLogic = Find<PlayerGameLogic>();
		theLogic.StartCoroutine(theLogic.StyleColorChangerDied(aStyle));
	}

	public static int Count (string aName)
	{
		return Array.FindAll(All<Transform>(), aFound => aFound.gameObject.name == aName).Length;
	}
}

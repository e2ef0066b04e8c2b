/*
 * Console front end that acts as the host. Main runs Start once and then passes each stdin line to
 * Play until input ends or Host.quit is set. Play turns a command into Host's axes, buttons, mouse
 * position and click, then runs that many frames. After every frame it prints texts that are new
 * or changed and any change in the HUD labels, and at the end it prints one status line. Every
 * output line is prefixed with Time.time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. It loads level 0, then reads one command a line,
/// `frames [left|right|up|jump|fire|melee|super|esc]... [aim x y] [click label]`, holds those inputs
/// for that many frames and prints what the screen shows.
/// </summary>
public static class Program
{
	/// <summary>
	/// This maps command words to the button names that the stubbed Input looks up.
	/// </summary>
	static readonly Dictionary<string, string> buttons = new Dictionary<string, string> {
		{"jump", "Space"}, {"esc", "Escape"}, {"fire", "Fire Gun"}, {"melee", "Melee"}, {"super", "Super"}};
	/// <summary>
	/// This holds the last text printed for each TextMesh, so an unchanged text is not printed
	/// again.
	/// </summary>
	static Dictionary<TextMesh, string> shownTexts = new Dictionary<TextMesh, string>();
	static string shownHud;

	public static void Main ()
	{
		Start();
		string theLine;
		while (!Host.quit && (theLine = Console.ReadLine()) != null)
			Play(theLine);
	}

	public static void Start ()
	{
		// The invariant culture makes float parsing and "F2" formatting always use a dot.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Clearing first keeps Build as the only level, at index 0, even when Start is called more
		// than once.
		Host.levels.Clear();
		Host.levels.Add(Level.Build);
		Host.quit = false;
		shownHud = null;
		// LoadLevel only records the index. Host.Load then clears the world and runs Build.
		Application.LoadLevel(0);
		Host.Load();
	}

	public static void Play (string aLine)
	{
		string[] theWords = aLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (theWords.Length == 0)
			return;
		List<string> theHeld = new List<string>();
		float theHorizontal = 0, theVertical = 0;
		Vector3? theAim = null;
		string theClick = null;
		// The first word must be a frame count of 0 or more. A count of 0 runs no frames and just
		// prints the status.
		bool theIsBad = !int.TryParse(theWords[0], out int theFrames) || theFrames < 0;
		for (int i = 1; i < theWords.Length && !theIsBad; i++)
		{
			if (theWords[i] == "left" || theWords[i] == "right")
				theHorizontal = theWords[i] == "left" ? -1 : 1;
			else if (theWords[i] == "up")
				theVertical = 1;
			else if (buttons.TryGetValue(theWords[i], out string theButton))
				theHeld.Add(theButton);
			else if (theWords[i] == "aim" && i + 2 < theWords.Length && float.TryParse(theWords[i + 1], out float theX) && float.TryParse(theWords[i + 2], out float theY))
			{
				theAim = new Vector3(theX, theY, 0);
				i += 2;
			}
			else if (theWords[i] == "click" && i + 1 < theWords.Length)
			{
				// Everything after "click" is the label. For example, "1 click Play Again" gives
				// "Play Again".
				theClick = string.Join(" ", theWords, i + 1, theWords.Length - i - 1);
				break;
			}
			else
				theIsBad = true;
		}
		if (theIsBad)
		{
			Console.WriteLine("bad command: " + aLine);
			return;
		}

		// The axes are reset on every command, so a direction not named is 0. The mouse position
		// keeps its last value unless aim is given.
		Host.axes["Horizontal"] = theHorizontal;
		Host.axes["Vertical"] = theVertical;
		if (theAim.HasValue)
			Host.mousePosition = theAim.Value;
		Host.held.Clear();
		Host.held.UnionWith(theHeld);
		// Held buttons last for the whole command. Host clears the down set and the click after
		// the first frame, so a press and a click count only once.
		Host.down.UnionWith(theHeld);
		Host.click = theClick;
		for (int i = 0; i < theFrames; i++)
		{
			Host.RunFrame();
			ShowScreen();
			// A quit ends the command at once, without the status line.
			if (Host.quit)
			{
				Print("quit");
				return;
			}
		}
		ShowStatus();
	}

	static void ShowScreen ()
	{
		Dictionary<TextMesh, string> theTexts = new Dictionary<TextMesh, string>();
		foreach (TextMesh aText in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			// Empty texts are never printed. A text is printed when its mesh is new or its text
			// differs from last frame.
			if (aText.text != "" && (!shownTexts.TryGetValue(aText, out string theShown) || theShown != aText.text))
				Print("text: " + aText.text);
			theTexts[aText] = aText.text;
		}
		shownTexts = theTexts;
		string theHud = string.Join(" | ", Host.labels);
		if (theHud != shownHud)
			Print("hud: " + theHud);
		shownHud = theHud;
	}

	static void ShowStatus ()
	{
		string theStatus = "";
		foreach (PlayerGameLogic aPlayer in UnityEngine.Object.FindObjectsOfType(typeof(PlayerGameLogic)))
		{
			Damageable theHealth = aPlayer.GetComponent<Damageable>();
			theStatus += "player " + Point(aPlayer.transform.position) + " hp " + theHealth.Health() + "/" + theHealth.MaxHealth() + " style " + aPlayer.GetComponent<PlayerActionController>().FightStyle();
		}
		if (Camera.main)
			theStatus += " | camera " + Point(Camera.main.transform.position);
		foreach (Damageable aFoe in UnityEngine.Object.FindObjectsOfType(typeof(Damageable)))
			if (aFoe.team == Team.eMonster)
			{
				Color theColor = aFoe.GetComponent<StyleColorChanger>().StyleColor();
				// Colour channels are shown on a 0–255 scale, rounded.
				theStatus += " | " + aFoe.gameObject.name + " " + Point(aFoe.transform.position) + " hp " + aFoe.Health() + " color (" + Math.Round(theColor.r * 255) + ", " + Math.Round(theColor.g * 255) + ", " + Math.Round(theColor.b * 255) + ")";
			}
		Print(theStatus);
	}

	static string Point (Vector3 aPoint)
	{
		return "(" + Coordinate(aPoint.x) + ", " + Coordinate(aPoint.y) + ")";
	}

	static string Coordinate (float aValue)
	{
		string theText = aValue.ToString("F2");
		// Small negative values would otherwise print as "-0.00".
		return theText == "-0.00" ? "0.00" : theText;
	}

	static void Print (string aLine)
	{
		Console.WriteLine(Time.time.ToString("F2") + " " + aLine);
	}
}

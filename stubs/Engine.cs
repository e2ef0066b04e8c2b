// Stands in for the Unity engine's services: Time, Input, Application, Debug, PlayerPrefs, Screen
// and Camera, fed by Host. Leaves out real devices, variable frame times, scene files, the
// registry or plist behind PlayerPrefs, and every camera but a perspective one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		Space,
		Escape
	}

	public static class Time
	{
		public static float deltaTime
		{
			// This is fixed at 0.02 s. In Unity it is the measured length of each frame.
			get { return 0.02f; }
		}

		public static float time
		{
			get { return Host.frame * deltaTime; }
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return Host.mousePosition; }
		}

		public static bool GetButton (string aName)
		{
			return Host.held.Contains(aName);
		}

		public static bool GetButtonDown (string aName)
		{
			return Host.down.Contains(aName);
		}

		public static bool GetKey (KeyCode aKey)
		{
			return GetButton(aKey.ToString());
		}

		public static bool GetKeyDown (KeyCode aKey)
		{
			return GetButtonDown(aKey.ToString());
		}

		public static float GetAxisRaw (string aName)
		{
			return Host.axes.TryGetValue(aName, out float theValue) ? theValue : 0;
		}
	}

	public static class Application
	{
		public static void Quit ()
		{
			Host.quit = true;
		}

		public static void LoadLevel (int aIndex)
		{
			Host.level = aIndex;
		}
	}

	public static class Debug
	{
		public static void Log (object aMessage)
		{
			Console.WriteLine(Time.time.ToString("F2") + " log: " + aMessage);
		}
	}

	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values ()
		{
			if (values == null)
				values = File.Exists(path) ? File.ReadAllLines(path).Select(aLine => aLine.Split('=')).ToDictionary(aPair => aPair[0], aPair => int.Parse(aPair[1])) : new Dictionary<string, int>();
			return values;
		}

		public static int GetInt (string aKey)
		{
			return Values().TryGetValue(aKey, out int theValue) ? theValue : 0;
		}

		public static void SetInt (string aKey, int aValue)
		{
			Values()[aKey] = aValue;
			// This stub rewrites the whole file on every SetInt. Unity saves PlayerPrefs to disk
			// only on quit or PlayerPrefs.Save.
			File.WriteAllLines(path, values.Select(aPair => aPair.Key + "=" + aPair.Value));
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 800; }
		}

		public static int height
		{
			get { return 600; }
		}
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			// This returns the first Camera found, with no tag or enabled check. Unity's
			// Camera.main returns the first enabled camera tagged MainCamera.
			get { return Host.All<Camera>().FirstOrDefault(); }
		}

		public Vector3 ScreenToWorldPoint (Vector3 aPosition)
		{
			float theHalfHeight = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * aPosition.z;
			float theHalfWidth = theHalfHeight * Screen.width / Screen.height;
			Vector3 theOffset = new Vector3((aPosition.x / Screen.width * 2 - 1) * theHalfWidth, (aPosition.y / Screen.height * 2 - 1) * theHalfHeight, aPosition.z);
			return transform.position + transform.rotation * theOffset;
		}
	}
}

// Stands in for the Unity player that hosts the scripts: the one world of live objects, the frame
// loop with its phases, the input that the start sets, the registered levels and what OnGUI drew.
// Leaves out rendering, audio, scene files and every frame time but a fixed 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<Action> levels = new List<Action>();
		public static readonly HashSet<string> held = new HashSet<string>();
		public static readonly HashSet<string> down = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static string click;
		public static List<string> labels = new List<string>();
		public static bool quit;
		internal static int frame;
		internal static int level = -1;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static void Prefab (GameObject aPrefab)
		{
			aPrefab.Enter(false);
		}

		public static void RunFrame ()
		{
			frame++;
			StartNew();
			// Exactly one FixedUpdate and one physics step run per frame. Unity runs as many fixed
			// steps as elapsed time needs, from none to several.
			SendAll("FixedUpdate");
			Physics.Step();
			SendAll("Update");
			foreach (Coroutine aCoroutine in coroutines.ToArray())
				aCoroutine.Resume();
			coroutines.RemoveAll(aCoroutine => aCoroutine.done);
			labels = new List<string>();
			SendAll("OnGUI");
			foreach (GameObject aObject in doomed)
			{
				aObject.transform.parentTransform?.children.Remove(aObject.transform);
				Remove(aObject);
			}
			doomed.Clear();
			down.Clear();
			click = null;
			Load();
		}

		public static void Load ()
		{
			if (level < 0)
				return;
			foreach (GameObject aObject in objects.ToArray())
				Remove(aObject);
			int theLevel = level;
			level = -1;
			levels[theLevel]();
			StartNew();
		}

		static void StartNew ()
		{
			List<MonoBehaviour> theNew;
			// Start is sent to every new behaviour even if it is disabled. Unity delays Start
			// until the behaviour is first enabled.
			while ((theNew = All<MonoBehaviour>().FindAll(aBehaviour => !aBehaviour.started)).Count > 0)
				foreach (MonoBehaviour aBehaviour in theNew)
				{
					aBehaviour.started = true;
					Send(aBehaviour, "Start", null);
				}
		}

		internal static List<T> All<T> () where T : Component
		{
			List<T> theFound = new List<T>();
			foreach (GameObject aObject in objects)
				foreach (Component aComponent in aObject.components)
					if (aComponent is T theMatch)
						theFound.Add(theMatch);
			return theFound;
		}

		static void SendAll (string aName)
		{
			foreach (MonoBehaviour aBehaviour in All<MonoBehaviour>())
				if (aBehaviour.started && aBehaviour.enabled)
					Send(aBehaviour, aName, null);
		}

		internal static bool Send (MonoBehaviour aBehaviour, string aName, object aValue)
		{
			Type theType = aBehaviour.GetType();
			if (!messages.TryGetValue((theType, aName), out MethodInfo theMethod))
				messages[(theType, aName)] = theMethod = Array.Find(theType.GetMethods(BindingFlags.Public | BindingFlags.Instance), aMethod => aMethod.Name == aName && aMethod.GetParameters().Length <= 1);
			if (theMethod == null)
				return false;
			object[] theArguments = theMethod.GetParameters().Length == 0 ? null : new object[] { aValue };
			if (theMethod.Invoke(aBehaviour, BindingFlags.DoNotWrapExceptions, null, theArguments, null) is IEnumerator theRoutine)
				aBehaviour.StartCoroutine(theRoutine);
			return true;
		}

		static void Remove (GameObject aObject)
		{
			aObject.destroyed = true;
			objects.Remove(aObject);
			foreach (Transform aChild in aObject.transform.children)
				Remove(aChild.gameObject);
		}
	}
}

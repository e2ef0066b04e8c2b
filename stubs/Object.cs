// Stands in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour,
// Transform and coroutines, run headless by Host. Leaves out scenes on disk, serialization, tags,
// layers, activation and local scale kept across a change of parent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object aObject)
		{
			return aObject != null && !aObject.IsDestroyed();
		}

		internal virtual bool IsDestroyed ()
		{
			return destroyed;
		}

		internal Object Copy ()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate (Object aOriginal, Vector3 aPosition, Quaternion aRotation)
		{
			GameObject theOriginal = aOriginal as GameObject ?? ((Component)aOriginal).gameObject;
			Dictionary<Object, Object> theClones = new Dictionary<Object, Object>();
			GameObject theClone = theOriginal.Clone(theClones);
			foreach (Object aClone in theClones.Values)
				if (aClone is Component)
					Remap(aClone, theClones);
			theClone.name = theOriginal.name + "(Clone)";
			theClone.transform.parentTransform = null;
			theClone.transform.localPosition = aPosition;
			theClone.transform.localRotation = aRotation;
			theClone.Enter(true);
			return theClones[aOriginal];
		}

		static void Remap (Object aClone, Dictionary<Object, Object> aClones)
		{
			for (Type theType = aClone.GetType(); theType != typeof(Object); theType = theType.BaseType)
				foreach (FieldInfo aField in theType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object theValue = aField.GetValue(aClone);
					if (theValue is Object theObject && aClones.TryGetValue(theObject, out Object theMatch))
						aField.SetValue(aClone, theMatch);
					else if (theValue is Object[] theArray)
					{
						System.Array theCopy = (System.Array)theArray.Clone();
						for (int i = 0; i < theArray.Length; i++)
							if (theArray[i] != null && aClones.TryGetValue(theArray[i], out theMatch))
								theCopy.SetValue(theMatch, i);
						aField.SetValue(aClone, theCopy);
					}
				}
		}

		/// <summary>
		/// Only a GameObject is queued for removal here, and any other object is ignored. Unity,
		/// given a component, removes just that component.
		/// </summary>
		public static void Destroy (Object aObject)
		{
			if (aObject is GameObject theObject)
				Host.doomed.Add(theObject);
		}

		/// <summary>
		/// Only components are searched, so asking for GameObject returns an empty array, unlike
		/// Unity, which returns the game objects.
		/// </summary>
		public static Object[] FindObjectsOfType (Type aType)
		{
			return Host.All<Component>().FindAll(aType.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject (string aName)
		{
			name = aName;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T theComponent = new T();
			theComponent.gameObject = this;
			components.Add(theComponent);
			return theComponent;
		}

		public Component GetComponent (Type aType)
		{
			return components.Find(aType.IsInstanceOfType);
		}

		public T GetComponent<T> () where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public void SendMessage (string aName, object aValue)
		{
			SendMessage(aName, aValue, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage (string aName, object aValue, SendMessageOptions aOptions)
		{
			bool theReceived = false;
			foreach (Component aComponent in components.ToArray())
				if (aComponent is MonoBehaviour theBehaviour && Host.Send(theBehaviour, aName, aValue))
					theReceived = true;
			if (!theReceived && aOptions == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + aName + " has no receiver!");
		}

		internal GameObject Clone (Dictionary<Object, Object> aClones)
		{
			GameObject theClone = (GameObject)Copy();
			aClones[this] = theClone;
			theClone.components = new List<Component>();
			foreach (Component aComponent in components)
			{
				Component theCopy = (Component)aComponent.Copy();
				theCopy.Cloned();
				theClone.components.Add(theCopy);
				aClones[aComponent] = theCopy;
			}
			theClone.transform = (Transform)aClones[transform];
			theClone.transform.children = new List<Transform>();
			foreach (Transform aChild in transform.children)
				theClone.transform.children.Add(aChild.gameObject.Clone(aClones).transform);
			return theClone;
		}

		internal void Enter (bool aIntoWorld)
		{
			Host.objects.Remove(this);
			if (aIntoWorld)
				Host.objects.Add(this);
			foreach (Transform aChild in transform.children)
				aChild.gameObject.Enter(aIntoWorld);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		internal override bool IsDestroyed ()
		{
			return gameObject.destroyed;
		}

		internal virtual void Cloned ()
		{
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Component GetComponent (Type aType)
		{
			return gameObject.GetComponent(aType);
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage (string aName)
		{
			gameObject.SendMessage(aName, null);
		}

		public void SendMessage (string aName, object aValue, SendMessageOptions aOptions)
		{
			gameObject.SendMessage(aName, aValue, aOptions);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public bool enabled = true;

		internal override void Cloned ()
		{
			started = false;
		}

		public Coroutine StartCoroutine (IEnumerator aRoutine)
		{
			Coroutine theCoroutine = new Coroutine(this, aRoutine);
			theCoroutine.Step();
			Host.coroutines.Add(theCoroutine);
			return theCoroutine;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float aSeconds)
		{
			seconds = aSeconds;
		}
	}

	public class Coroutine
	{
		MonoBehaviour owner;
		IEnumerator routine;
		float resumeTime;
		int resumeFrame;
		internal bool done;

		internal Coroutine (MonoBehaviour aOwner, IEnumerator aRoutine)
		{
			owner = aOwner;
			routine = aRoutine;
		}

		internal void Step ()
		{
			done = !owner || !routine.MoveNext();
			if (done)
				return;
			// Only WaitForSeconds delays by time: any other yielded value, a Coroutine included,
			// resumes on the next frame. Unity waits for a yielded coroutine to finish.
			WaitForSeconds theWait = routine.Current as WaitForSeconds;
			resumeTime = Time.time + (theWait == null ? 0 : theWait.seconds);
			resumeFrame = Host.frame + 1;
		}

		internal void Resume ()
		{
			if (!done && Host.frame >= resumeFrame && Time.time >= resumeTime - 0.001f)
				Step();
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 thePosition = position;
				Quaternion theRotation = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = thePosition;
				rotation = theRotation;
			}
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return localPosition;
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 theLocal = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 theScale = parentTransform.lossyScale;
				localPosition = new Vector3(Divide(theLocal.x, theScale.x), Divide(theLocal.y, theScale.y), Divide(theLocal.z, theScale.z));
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		static float Divide (float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public Transform Find (string aPath)
		{
			Transform theFound = this;
			foreach (string aName in aPath.Split('/'))
			{
				theFound = theFound.children.Find(aChild => aChild.gameObject.name == aName);
				if (theFound == null)
					return null;
			}
			return theFound;
		}

		public Vector3 TransformDirection (Vector3 aDirection)
		{
			return rotation * aDirection;
		}
	}
}

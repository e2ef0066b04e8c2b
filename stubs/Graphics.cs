// Stands in for the Unity engine's drawing side: materials, renderers, text meshes, skins, the
// immediate-mode GUI layout and animation states. Nothing is drawn and no bones are moved: GUILayout
// keeps each frame's labels and buttons for Host, layout groups only open and close, and an
// Animation only keeps which of its states play, with what layer and weight.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;

		public Material ()
		{
		}

		public Material (Material aSource)
		{
			name = aSource.name;
			color = aSource.color;
		}
	}

	public class Renderer : Component
	{
		Material shared;
		bool owned;

		public Material material
		{
			get
			{
				if (!owned && shared != null)
					shared = new Material(shared);
				owned = true;
				return shared;
			}
			set
			{
				shared = value;
				owned = false;
			}
		}

		internal override void Cloned ()
		{
			owned = false;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Component
	{
	}

	public class GUISkin : Object
	{
	}

	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static GUISkin skin;
	}

	public static class GUILayout
	{
		public static void BeginArea (Rect aScreenRect)
		{
		}

		public static void EndArea ()
		{
		}

		public static void BeginVertical (params GUILayoutOption[] aOptions)
		{
		}

		public static void EndVertical ()
		{
		}

		public static void BeginHorizontal (params GUILayoutOption[] aOptions)
		{
		}

		public static void EndHorizontal ()
		{
		}

		public static void FlexibleSpace ()
		{
		}

		public static void Label (string aText, params GUILayoutOption[] aOptions)
		{
			Host.labels.Add(aText);
		}

		public static bool Button (string aText, params GUILayoutOption[] aOptions)
		{
			// The stub only records the label and returns true when its text equals the command's
			// click label. Unity draws the button and returns true on a real click.
			Host.labels.Add("[" + aText + "]");
			return aText == Host.click;
		}
	}

	public enum WrapMode
	{
		Loop,
		ClampForever
	}

	public enum AnimationBlendMode
	{
		Blend
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public int layer;
		public AnimationBlendMode blendMode;
		public WrapMode wrapMode;
		public float weight;
		public float speed = 1;
		public bool enabled;

		public void AddMixingTransform (Transform aMix)
		{
		}

		public void AddMixingTransform (Transform aMix, bool aRecursive)
		{
		}

		internal AnimationState Copy ()
		{
			return (AnimationState)MemberwiseClone();
		}
	}

	public class Animation : Component
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string aName]
		{
			get { return states.TryGetValue(aName, out AnimationState theState) ? theState : null; }
		}

		internal override void Cloned ()
		{
			states = states.ToDictionary(aPair => aPair.Key, aPair => aPair.Value.Copy());
		}

		public void AddClip (AnimationClip aClip, string aName)
		{
			// The clip is ignored and only an empty state is stored under the name.
			states[aName] = new AnimationState();
		}

		public void Play (string aName)
		{
			CrossFade(aName, 0);
		}

		public void CrossFade (string aName, float aFadeLength)
		{
			// The switch is instant with weight 1, and aFadeLength is ignored. Unity fades over
			// that many seconds.
			AnimationState thePlayed = states[aName];
			foreach (AnimationState aState in states.Values)
				if (aState.layer == thePlayed.layer)
					aState.enabled = false;
			thePlayed.enabled = true;
			thePlayed.weight = 1;
		}

		public void Stop ()
		{
			foreach (AnimationState aState in states.Values)
				aState.enabled = false;
		}

		public void Stop (string aName)
		{
			states[aName].enabled = false;
		}

		public bool IsPlaying (string aName)
		{
			return states[aName].enabled;
		}
	}
}

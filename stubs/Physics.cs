// Stands in for the Unity engine's physics: axis-aligned box, sphere and character colliders,
// rigidbodies stepped once a frame, pushing out of static colliders, a character controller pushed
// out of every solid collider, sphere overlaps, raycasts and trigger enter messages. Leaves out
// rotation in bounds, collisions between rigidbodies, friction, joints and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;

		internal virtual Vector3 HalfSize ()
		{
			return Vector3.zero;
		}

		internal Vector3 Min ()
		{
			return transform.position + Vector3.Scale(transform.lossyScale, center) - Extents();
		}

		internal Vector3 Max ()
		{
			return transform.position + Vector3.Scale(transform.lossyScale, center) + Extents();
		}

		Vector3 Extents ()
		{
			Vector3 theScale = transform.lossyScale;
			return Vector3.Scale(new Vector3(Math.Abs(theScale.x), Math.Abs(theScale.y), Math.Abs(theScale.z)), HalfSize());
		}

		public Vector3 ClosestPointOnBounds (Vector3 aPosition)
		{
			Vector3 theMin = Min();
			Vector3 theMax = Max();
			return new Vector3(Math.Clamp(aPosition.x, theMin.x, theMax.x), Math.Clamp(aPosition.y, theMin.y, theMax.y), Math.Clamp(aPosition.z, theMin.z, theMax.z));
		}

		internal Vector3 PushOut (bool aFromBodies)
		{
			Vector3 thePush = Vector3.zero;
			foreach (Collider aOther in Host.All<Collider>())
			{
				if (aOther.gameObject == gameObject || aOther.isTrigger || (!aFromBodies && aOther.rigidbody))
					continue;
				Vector3 theMin = Min(), theMax = Max(), theOtherMin = aOther.Min(), theOtherMax = aOther.Max();
				float[] theDepths = {
					Math.Min(theMax.x, theOtherMax.x) - Math.Max(theMin.x, theOtherMin.x),
					Math.Min(theMax.y, theOtherMax.y) - Math.Max(theMin.y, theOtherMin.y),
					Math.Min(theMax.z, theOtherMax.z) - Math.Max(theMin.z, theOtherMin.z) };
				if (theDepths[0] <= 0 || theDepths[1] <= 0 || theDepths[2] <= 0)
					continue;
				int theAxis = theDepths[0] < theDepths[1] ? (theDepths[0] < theDepths[2] ? 0 : 2) : (theDepths[1] < theDepths[2] ? 1 : 2);
				float[] theSides = { theMin.x + theMax.x - theOtherMin.x - theOtherMax.x, theMin.y + theMax.y - theOtherMin.y - theOtherMax.y, theMin.z + theMax.z - theOtherMin.z - theOtherMax.z };
				float[] theMove = new float[3];
				theMove[theAxis] = theSides[theAxis] < 0 ? -theDepths[theAxis] : theDepths[theAxis];
				Vector3 theStep = new Vector3(theMove[0], theMove[1], theMove[2]);
				transform.position += theStep;
				thePush += theStep;
			}
			return thePush;
		}

		internal bool Overlaps (Collider aOther)
		{
			Vector3 theMin = Min(), theMax = Max(), theOtherMin = aOther.Min(), theOtherMax = aOther.Max();
			return theMin.x <= theOtherMax.x && theOtherMin.x <= theMax.x && theMin.y <= theOtherMax.y && theOtherMin.y <= theMax.y && theMin.z <= theOtherMax.z && theOtherMin.z <= theMax.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 HalfSize ()
		{
			return size / 2;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		/// <summary>
		/// A sphere's bounds are a cube with sides twice the radius, so overlaps, push-out and
		/// raycasts treat it as a box, unlike Unity's round sphere.
		/// </summary>
		internal override Vector3 HalfSize ()
		{
			return new Vector3(radius, radius, radius);
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		bool grounded;

		internal override Vector3 HalfSize ()
		{
			return new Vector3(radius, height / 2, radius);
		}

		public bool isGrounded
		{
			get { return grounded; }
		}

		/// <summary>
		/// The whole motion is applied at once and only then pushed out of overlaps, so a long move
		/// can pass through a thin collider. Unity sweeps the capsule along the path and returns
		/// collision flags, where this returns nothing.
		/// </summary>
		public void Move (Vector3 aMotion)
		{
			transform.position += aMotion;
			grounded = PushOut(true).y > 0;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		Vector3 force;

		public void AddForce (Vector3 aForce)
		{
			force += aForce;
		}

		internal void Step ()
		{
			Vector3 theForce = force;
			force = Vector3.zero;
			if (isKinematic)
				return;
			velocity += theForce / mass * Time.deltaTime;
			if (useGravity)
				velocity.y -= 9.81f * Time.deltaTime;
			velocity /= 1 + drag * Time.deltaTime;
			transform.position += velocity * Time.deltaTime;
			if (!freezeRotation && angularVelocity.magnitude > 0)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			Collider theCollider = GetComponent<Collider>();
			if (!theCollider || theCollider.isTrigger)
				return;
			Vector3 thePush = theCollider.PushOut(false);
			if (thePush.x * velocity.x < 0)
				velocity.x = 0;
			if (thePush.y * velocity.y < 0)
				velocity.y = 0;
			if (thePush.z * velocity.z < 0)
				velocity.z = 0;
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static Collider[] OverlapSphere (Vector3 aPosition, float aRadius)
		{
			return Host.All<Collider>().FindAll(aCollider => (aCollider.ClosestPointOnBounds(aPosition) - aPosition).magnitude <= aRadius).ToArray();
		}

		public static bool Raycast (Ray aRay, out RaycastHit aHit, float aDistance)
		{
			aHit = new RaycastHit();
			float theNearest = aDistance;
			foreach (Collider aCollider in Host.All<Collider>())
			{
				if (aCollider.isTrigger)
					continue;
				Vector3 theMin = aCollider.Min(), theMax = aCollider.Max();
				float[] theOrigin = { aRay.origin.x, aRay.origin.y, aRay.origin.z }, theDirection = { aRay.direction.x, aRay.direction.y, aRay.direction.z };
				float[] theLow = { theMin.x, theMin.y, theMin.z }, theHigh = { theMax.x, theMax.y, theMax.z };
				// Entry starts at zero, so a ray that starts inside a collider hits it at the
				// ray's origin. Unity skips colliders that contain the origin.
				float theEnter = 0, theExit = theNearest;
				for (int i = 0; i < 3; i++)
				{
					if (theDirection[i] == 0)
					{
						if (theOrigin[i] < theLow[i] || theOrigin[i] > theHigh[i])
							theExit = -1;
						continue;
					}
					float a = (theLow[i] - theOrigin[i]) / theDirection[i], b = (theHigh[i] - theOrigin[i]) / theDirection[i];
					theEnter = Math.Max(theEnter, Math.Min(a, b));
					theExit = Math.Min(theExit, Math.Max(a, b));
				}
				if (theEnter <= theExit)
				{
					theNearest = theEnter;
					aHit.point = aRay.origin + aRay.direction * theEnter;
					aHit.collider = aCollider;
				}
			}
			return aHit.collider != null;
		}

		internal static void Step ()
		{
			foreach (Rigidbody aBody in Host.All<Rigidbody>())
				aBody.Step();
			List<Collider> theColliders = Host.All<Collider>();
			HashSet<(Collider, Collider)> theTouching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < theColliders.Count; i++)
				for (int j = i + 1; j < theColliders.Count; j++)
				{
					Collider a = theColliders[i], b = theColliders[j];
					// Trigger pairs report whether or not either side has a rigidbody, unlike
					// Unity, which needs a rigidbody or character controller on one of them.
					if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b))
						continue;
					theTouching.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			touching = theTouching;
		}
	}
}

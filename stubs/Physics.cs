// Stand-in for the Unity engine's physics: bodies that move by their velocity (no gravity, no
// collision response), colliders as axis-aligned boxes round their transforms, joints, queries,
// and the contact messages sent when two colliders begin to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum RigidbodyConstraints { None }
	public enum CollisionDetectionMode { Discrete, ContinuousDynamic }
	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void AddForceAtPosition (Vector3 force, Vector3 position, ForceMode mode) => velocity += force / mass;
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Vector3 center, size = Vector3.one;
		internal Vector3 min => transform.position + center - size / 2;
		internal Vector3 max => transform.position + center + size / 2;

		internal bool Overlaps (Collider o) {
			for (int i = 0; i < 3; i++)
				if (!(min[i] < o.max[i] && o.min[i] < max[i])) return false;
			return true;
		}

		// Where a ray enters the box; one that starts inside does not hit it.
		internal bool Cast (Vector3 origin, Vector3 dir, out float enter) {
			enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (dir[i] == 0) {
					if (origin[i] < min[i] || origin[i] > max[i]) return false;
					continue;
				}
				float a = (min[i] - origin[i]) / dir[i], b = (max[i] - origin[i]) / dir[i];
				enter = MathF.Max (enter, MathF.Min (a, b));
				exit = MathF.Min (exit, MathF.Max (a, b));
			}
			return enter >= 0 && enter <= exit;
		}
	}

	public class Joint : Component {
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;
	}
	public class CharacterJoint : Joint { }
	public class FixedJoint : Joint { }

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public struct ContactPoint {
		public Collider otherCollider;
		public Vector3 point;
	}

	public class Collision {
		public ContactPoint[] contacts;
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static List<Collider> Colliders () => Object.FindObjectsOfType<Collider> ().Where (c => c.enabled).ToList ();
		static Rigidbody Body (Collider c) => c.transform.root.GetComponent<Rigidbody> ();

		public static Collider[] OverlapSphere (Vector3 position, float radius) =>
			Colliders ().Where (c => Vector3.Distance (position, Vector3.Max (c.min, Vector3.Min (position, c.max))) <= radius).ToArray ();

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) => Raycast (origin, direction, out _, maxDistance);

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default;
			direction = direction.normalized;
			foreach (Collider c in Colliders ())
				if (c.Cast (origin, direction, out float d) && d <= maxDistance) {
					maxDistance = d;
					hitInfo = new RaycastHit { collider = c, point = origin + direction * d };
				}
			return hitInfo.collider != null;
		}

		// Moves the bodies, then sends the messages for each pair of colliders of different roots, one
		// of them with a body, that has begun to overlap.
		internal static void Step () {
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody> ())
				if (!rb.isKinematic) rb.position += rb.velocity * Time.fixedDeltaTime;
			List<Collider> cols = Colliders ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if (a.transform.root == b.transform.root || !Body (a) && !Body (b) || !a.Overlaps (b)) continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) Contact (a, b);
				}
			touching = now;
		}

		static void Contact (Collider a, Collider b) {
			Vector3 point = (Vector3.Max (a.min, b.min) + Vector3.Min (a.max, b.max)) / 2;
			foreach (var (self, other) in new[] { (a, b), (b, a) }) {
				if (a.isTrigger || b.isTrigger) {
					self.gameObject.Send ("OnTriggerEnter", other);
					continue;
				}
				// A fixed joint breaks when the other body hits it with more force than breakForce.
				FixedJoint joint = self.transform.root.GetComponent<FixedJoint> ();
				Rigidbody mine = Body (self), his = Body (other);
				if (joint && his && (his.velocity - (mine ? mine.velocity : Vector3.zero)).magnitude * his.mass / Time.fixedDeltaTime > joint.breakForce) Object.Destroy (joint);
				self.gameObject.Send ("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = other, point = point } } });
			}
		}
	}
}

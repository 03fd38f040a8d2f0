// Stand-in for the Unity engine: plain box physics. A collider is an axis-aligned box centred on its
// object; rays and overlaps leave out triggers (the project's "queries hit triggers" is off).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		public Bounds bounds { get { return new Bounds (transform.position, size); } }

		internal override bool live { get { return enabled && base.live; } }

		internal override void CopyTo (Component copy, Func<object, object> remap)
		{
			Collider c = (Collider)copy;
			c.enabled = enabled;
			c.isTrigger = isTrigger;
			c.size = size;
		}

		internal bool Overlaps (Collider other)
		{
			return Overlap (bounds, other.bounds);
		}

		internal static bool Overlap (Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y
				&& a.min.z < b.max.z && b.min.z < a.max.z;
		}

		internal bool Contains (Vector3 p)
		{
			Bounds b = bounds;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y && p.z >= b.min.z && p.z <= b.max.z;
		}
	}

	// Moves its object and stops it on top of a solid collider below it.
	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }

		public void Move (Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			float half = size.y / 2, oldBottom = from.y - half, newBottom = to.y - half;
			float top = float.NegativeInfinity;
			if (motion.y <= 0) {
				foreach (Collider c in Engine.Colliders ()) {
					Bounds b = c.bounds;
					// The footprint at the new place, taken at the other box's height.
					Bounds feet = new Bounds (new Vector3 (to.x, b.center.y, to.z), new Vector3 (size.x, b.size.y, size.z));
					if (c != this && !c.isTrigger && b.max.y <= oldBottom + 1e-3f && b.max.y >= newBottom && Overlap (feet, b)) {
						top = Mathf.Max (top, b.max.y);
					}
				}
			}
			isGrounded = top > float.NegativeInfinity;
			if (isGrounded) {
				to.y = top + half;
			}
			transform.position = to;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		public bool freezeRotation;

		public Vector3 position { get { return transform.position; } }

		internal override void CopyTo (Component copy, Func<object, object> remap)
		{
			Rigidbody r = (Rigidbody)copy;
			r.velocity = velocity;
			r.mass = mass;
			r.isKinematic = isKinematic;
			r.freezeRotation = freezeRotation;
		}

		public void MovePosition (Vector3 position)
		{
			transform.position = position;
		}

		// Each force changes the velocity by force / mass over one step.
		public void AddForce (Vector3 force)
		{
			velocity += force / mass * Engine.step;
		}

		public void AddForceAtPosition (Vector3 force, Vector3 position)
		{
			AddForce (force);
		}

		// Pushes away from the explosion, lifted by upwardsModifier, falling off to nothing at the
		// radius.
		public void AddExplosionForce (float force, Vector3 explosionPosition, float radius, float upwardsModifier)
		{
			Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
			float distance = Vector3.Distance (transform.position, explosionPosition);
			if (distance < radius) {
				AddForce (Vector3.Normalize (away) * force * (1 - distance / radius));
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		// The collider's own rigidbody or its nearest parent's.
		public Rigidbody rigidbody {
			get {
				for (Transform t = collider.transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody> ();
					if (r) {
						return r;
					}
				}
				return null;
			}
		}
	}

	public class Collision
	{
		public readonly Collider collider;

		public Collision (Collider other)
		{
			collider = other;
		}

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		static List<Collider> Solid (int layerMask)
		{
			return Engine.Colliders ().FindAll (c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast (origin, direction, out hitInfo, maxDistance, ~0);
		}

		// The nearest box along the ray, skipping any box that holds the origin.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit ();
			direction = Vector3.Normalize (direction);
			float best = maxDistance;
			bool hit = false;
			foreach (Collider c in Solid (layerMask)) {
				float distance;
				Vector3 normal;
				if (!c.Contains (origin) && Enter (c.bounds, origin, direction, out distance, out normal) && distance <= best) {
					best = distance;
					hit = true;
					hitInfo = new RaycastHit { point = origin + direction * distance, normal = normal, distance = distance, collider = c };
				}
			}
			return hit;
		}

		// Where a ray enters a box, by the slab test, and the face it enters through.
		static bool Enter (Bounds b, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			float near = 0, far = float.PositiveInfinity;
			normal = Vector3.zero;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-8f) {
					if (o [i] < lo [i] || o [i] > hi [i]) {
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (lo [i] - o [i]) / d [i], t2 = (hi [i] - o [i]) / d [i];
				float sign = -1;
				if (t1 > t2) {
					float swap = t1;
					t1 = t2;
					t2 = swap;
					sign = 1;
				}
				if (t1 > near) {
					near = t1;
					float[] n = { 0, 0, 0 };
					n [i] = sign;
					normal = new Vector3 (n [0], n [1], n [2]);
				}
				far = Math.Min (far, t2);
			}
			distance = near;
			return near <= far;
		}

		// Colliders whose box meets the sphere.
		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask = ~0)
		{
			return Solid (layerMask).FindAll (c => {
				Bounds b = c.bounds;
				Vector3 nearest = new Vector3 (Mathf.Clamp (position.x, b.min.x, b.max.x), Mathf.Clamp (position.y, b.min.y, b.max.y),
					Mathf.Clamp (position.z, b.min.z, b.max.z));
				return Vector3.Distance (nearest, position) <= radius;
			}).ToArray ();
		}
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "Player", "PlayerBullet", "PlayerKO", "Enemy", "EnemyBullet", "Bullet" };

		// Default is layer 0 and the game's own layers start at 8, as in Unity.
		public static int NameToLayer (string name)
		{
			int i = Array.IndexOf (names, name);
			return i <= 0 ? i : i + 7;
		}
	}

	// Walks its object straight toward the destination at speed, facing the way it goes.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		bool hasPath;
		Vector3 destination;

		internal override void CopyTo (Component copy, Func<object, object> remap)
		{
			base.CopyTo (copy, remap);
			((NavMeshAgent)copy).speed = speed;
		}

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public void ResetPath ()
		{
			hasPath = false;
		}

		public void Move (Vector3 offset)
		{
			transform.position += offset;
		}

		internal void Step ()
		{
			if (!hasPath) {
				return;
			}
			Vector3 way = destination - transform.position;
			float stepLength = speed * Engine.step;
			if (way.magnitude <= stepLength) {
				transform.position = destination;
				hasPath = false;
			} else {
				transform.position += Vector3.Normalize (way) * stepLength;
			}
			Vector3 flat = new Vector3 (way.x, 0, way.z);
			if (flat.magnitude > 1e-4f) {
				transform.rotation = Quaternion.LookRotation (flat);
			}
		}
	}
}

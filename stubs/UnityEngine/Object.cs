// Stand-in for the Unity engine: objects, game objects, components and transforms. A destroyed
// object counts as null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull (Object o)
		{
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b)
		{
			return IsNull (a) || IsNull (b) ? IsNull (a) && IsNull (b) : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object && this == (Object)other; }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }

		// Copies the whole hierarchy of a game object or component; the copy is a new root at the
		// given pose and the same kind of thing as the original is returned.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Copy (original, position, rotation);
		}

		public static void Destroy (Object obj)
		{
			Engine.doomed.Add (obj);
		}

		public static void DestroyObject (Object obj)
		{
			Destroy (obj);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf_ = true;
		internal bool isPrefab;
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool inScene { get { return !destroyed && !transform.root.gameObject.isPrefab; } }

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (!was && activeInHierarchy) {
				Engine.Wake (this);
			}
		}

		internal void Attach (Component c)
		{
			c.gameObject_ = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			Attach (c);
			return c;
		}

		public T GetComponent<T> () where T : class
		{
			T[] all = GetComponents<T> ();
			return all.Length > 0 ? all [0] : null;
		}

		public T[] GetComponents<T> () where T : class
		{
			List<T> found = new List<T> ();
			foreach (Component c in components) {
				if (c is T t) {
					found.Add (t);
				}
			}
			return found.ToArray ();
		}

		public T GetComponentInChildren<T> () where T : class
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all [0] : null;
		}

		// Self first, then the children depth first; inactive objects are left out, as Unity does.
		public T[] GetComponentsInChildren<T> () where T : class
		{
			List<T> found = new List<T> ();
			Collect (found);
			return found.ToArray ();
		}

		void Collect<T> (List<T> found) where T : class
		{
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components) {
				if (c is T t) {
					found.Add (t);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Collect (found);
			}
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject g in Engine.Live ()) {
				if (g.name == name) {
					return g;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.Live ().FindAll (g => g.tag == tag).ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject gameObject_;
		internal bool awoken, started;

		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_.transform; } }
		public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public T GetComponent<T> () where T : class { return gameObject_.GetComponent<T> (); }
		public T GetComponentInChildren<T> () where T : class { return gameObject_.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : class { return gameObject_.GetComponentsInChildren<T> (); }

		// Whether the frame loop counts it: enabled, on an active object of the scene.
		internal virtual bool live { get { return !destroyed && gameObject_.inScene && gameObject_.activeInHierarchy; } }

		// Engine components copy their own state into a copy made by Instantiate.
		internal virtual void CopyTo (Component copy, Func<object, object> remap) { }

		internal virtual void OnWake () { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;

		internal override bool live { get { return enabled && base.live; } }

		internal override void CopyTo (Component copy, Func<object, object> remap)
		{
			((Behaviour)copy).enabled = enabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message)
		{
			// Writes straight to standard output, unlike Unity, where print goes through Debug.Log
			// to the console and the log file.
			Console.WriteLine (message);
		}
	}

	public sealed class Transform : Component
	{
		Transform parent_;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform root { get { return parent_ == null ? this : parent_.root; } }

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parent_; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parent_ != null) {
					parent_.children.Remove (this);
				}
				parent_ = value;
				if (value != null) {
					value.children.Add (this);
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			// A parent's localScale plays no part here or in the setter, unlike Unity, where a
			// scaled parent also scales the child's offset. With an unrotated parent at scale (2,
			// 2, 2) and a child at localPosition (1, 0, 0), the child's position is
			// parent.position + (1, 0, 0) here but parent.position + (2, 0, 0) in Unity.
			get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * localPosition; }
			set { localPosition = parent_ == null ? value : Quaternion.Inverse (parent_.rotation) * (value - parent_.position); }
		}

		public Quaternion rotation {
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse (parent_.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		// Follows a path of child names such as "a/b/c"; inactive children count.
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.Find (c => c.name == part);
				if (t == null) {
					return null;
				}
			}
			return t;
		}

		public Transform FindChild (string path)
		{
			return Find (path);
		}

		public void Translate (Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Rotate (float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler (x, y, z);
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Vector3 point)
		{
			forward = point - position;
		}
	}
}

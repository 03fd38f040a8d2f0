// Stand-in for the Unity engine: the frame loop, scene loading, Instantiate's copy and the
// messages sent to scripts by name. Engine is this stand-in's own class, driven by the host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> doomed = new List<Object> ();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		internal static readonly Dictionary<string, float> input = new Dictionary<string, float> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		internal static string pendingLevel;
		static GameObject hovered;

		// What OnGUI drew in the last frame, in order.
		public static readonly List<(string kind, Rect rect)> drawn = new List<(string kind, Rect rect)> ();
		public static bool quitRequested;

		// A fresh start: no objects, time at zero, no input, the random numbers seeded.
		public static void Reset (int seed)
		{
			ClearScene ();
			doomed.Clear ();
			levels.Clear ();
			input.Clear ();
			drawn.Clear ();
			pendingLevel = null;
			quitRequested = false;
			Application.loadedLevelName = null;
			Time.time = 0;
			Random.generator = new System.Random (seed);
		}

		static void ClearScene ()
		{
			foreach (GameObject g in objects.ToArray ()) {
				Kill (g);
			}
			objects.Clear ();
			touching.Clear ();
			hovered = null;
		}

		public static void RegisterLevel (string name, Action build)
		{
			levels [name] = build;
		}

		// The host's way to build an object that is only copied: outside the scene, it gets no
		// messages and neither Find nor Physics sees it.
		public static GameObject Prefab (GameObject g)
		{
			g.isPrefab = true;
			return g;
		}

		public static void SetInput (string name, float value)
		{
			input [name] = value;
		}

		// The objects of the scene that are active, in the order they were made.
		public static List<GameObject> Live ()
		{
			return objects.FindAll (g => g.inScene && g.activeInHierarchy);
		}

		internal static void Load (string name)
		{
			ClearScene ();
			levels [name] ();
			Application.loadedLevelName = name;
			foreach (GameObject g in objects.ToArray ()) {
				if (g.transform.parent == null) {
					Wake (g);
				}
			}
		}

		// Awake for each component of the active part of a hierarchy that has not had it yet.
		internal static void Wake (GameObject g)
		{
			if (!g.inScene || !g.activeInHierarchy) {
				return;
			}
			foreach (Component c in g.components.ToArray ()) {
				if (!c.awoken) {
					c.awoken = true;
					c.OnWake ();
					Send (c, "Awake");
				}
			}
			foreach (Transform child in g.transform.children.ToArray ()) {
				Wake (child.gameObject);
			}
		}

		public static void Frame ()
		{
			Time.time += step;
			RunStarts ();
			foreach (Component c in Scripts ()) {
				Send (c, "Update");
			}
			Move ();
			Contacts ();
			foreach (Component c in Scripts ()) {
				Send (c, "LateUpdate");
			}
			drawn.Clear ();
			foreach (Component c in Scripts ()) {
				Send (c, "OnGUI");
			}
			foreach (Object o in doomed.ToArray ()) {
				Kill (o);
			}
			doomed.Clear ();
			if (pendingLevel != null) {
				string name = pendingLevel;
				pendingLevel = null;
				Load (name);
			}
		}

		// Start, once, for each live component that has been awoken and has not started.
		static void RunStarts ()
		{
			foreach (Component c in LiveComponents<Component> ().FindAll (c => c.awoken && !c.started)) {
				c.started = true;
				Send (c, "Start");
			}
		}

		static List<MonoBehaviour> Scripts ()
		{
			return LiveComponents<MonoBehaviour> ().FindAll (c => c.started);
		}

		static List<T> LiveComponents<T> () where T : Component
		{
			List<T> list = new List<T> ();
			foreach (GameObject g in Live ()) {
				foreach (Component c in g.components) {
					if (c is T t && t.live) {
						list.Add (t);
					}
				}
			}
			return list;
		}

		internal static List<Collider> Colliders ()
		{
			return LiveComponents<Collider> ();
		}

		static void Move ()
		{
			foreach (NavMeshAgent agent in LiveComponents<NavMeshAgent> ()) {
				agent.Step ();
			}
			foreach (Rigidbody body in LiveComponents<Rigidbody> ()) {
				if (!body.isKinematic) {
					body.transform.position += body.velocity * step;
				}
			}
			foreach (Animation animation in LiveComponents<Animation> ()) {
				animation.Step ();
			}
		}

		// Pairs of colliders that begin to overlap get OnTriggerEnter when either is a trigger,
		// else OnCollisionEnter, on both objects.
		static void Contacts ()
		{
			List<Collider> all = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					if (!a.Overlaps (b)) {
						continue;
					}
					now.Add ((a, b));
					if (touching.Contains ((a, b))) {
						continue;
					}
					if (a.isTrigger || b.isTrigger) {
						SendAll (a.gameObject, "OnTriggerEnter", b);
						SendAll (b.gameObject, "OnTriggerEnter", a);
					} else {
						SendAll (a.gameObject, "OnCollisionEnter", new Collision (b));
						SendAll (b.gameObject, "OnCollisionEnter", new Collision (a));
					}
				}
			}
			touching = now;
		}

		// The mouse moves onto an object (or off all of them, with null).
		public static void Hover (GameObject g)
		{
			RunStarts ();
			if (hovered) {
				SendAll (hovered, "OnMouseExit");
			}
			hovered = g;
			if (hovered) {
				SendAll (hovered, "OnMouseEnter");
			}
		}

		public static void Click ()
		{
			RunStarts ();
			if (hovered) {
				SendAll (hovered, "OnMouseDown");
			}
		}

		static void SendAll (GameObject g, string message, object arg = null)
		{
			foreach (Component c in g.components.ToArray ()) {
				if (c.awoken && !c.destroyed) {
					Send (c, message, arg);
				}
			}
		}

		// Calls the script's method of that name, private ones included; an exception is reported
		// and the frame goes on, as in Unity.
		static void Send (Component c, string message, object arg = null)
		{
			if (!(c is MonoBehaviour)) {
				return;
			}
			MethodInfo m = Method (c.GetType (), message);
			if (m == null) {
				return;
			}
			try {
				m.Invoke (c, m.GetParameters ().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException.GetType ().Name + " in " + c.GetType ().Name + "." + message + ": " + e.InnerException.Message);
			}
		}

		static MethodInfo Method (Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue ((type, name), out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters ().Length <= 1) {
						found = m;
					}
				}
			}
			methods [(type, name)] = found;
			return found;
		}

		static void Kill (Object o)
		{
			if (o is GameObject g) {
				if (g.transform.parent != null) {
					g.transform.parent.children.Remove (g.transform);
				}
				Bury (g);
			} else if (o is Component c && !(c is Transform)) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			}
		}

		static void Bury (GameObject g)
		{
			g.destroyed = true;
			objects.Remove (g);
			foreach (Component c in g.components) {
				c.destroyed = true;
			}
			foreach (Transform child in g.transform.children) {
				Bury (child.gameObject);
			}
		}

		// Instantiate: each object and component of the hierarchy gets a fresh copy; a script's
		// public fields are copied (not [NonSerialized] ones), references into the hierarchy point
		// to the copies, arrays and [Serializable] classes are copied, and the copy is woken.
		internal static Object Copy (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			GameObject root = Clone (source, null, map);
			Func<object, object> remap = null;
			remap = v => Remap (v, map, remap);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component c) {
					c.CopyTo ((Component)pair.Value, remap);
				}
				if (pair.Key is MonoBehaviour) {
					CopyFields (pair.Key, pair.Value, remap);
				}
			}
			root.name = source.name + "(Clone)";
			root.activeSelf_ = true;
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			Wake (root);
			return map [original];
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf_ = source.activeSelf_;
			map [source] = copy;
			map [source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component made = (Component)Activator.CreateInstance (c.GetType ());
					copy.Attach (made);
					map [c] = made;
				}
			}
			foreach (Transform child in source.transform.children) {
				Clone (child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void CopyFields (object from, object to, Func<object, object> remap)
		{
			for (Type t = from.GetType (); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (!f.IsInitOnly && !f.IsDefined (typeof(NonSerializedAttribute)) && Copyable (f.FieldType)) {
						f.SetValue (to, remap (f.GetValue (from)));
					}
				}
			}
		}

		static bool Copyable (Type t)
		{
			if (t.IsArray) {
				return Copyable (t.GetElementType ());
			}
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom (t) || t.IsDefined (typeof(SerializableAttribute));
		}

		static object Remap (object v, Dictionary<Object, Object> map, Func<object, object> remap)
		{
			if (v is Object o) {
				return map.TryGetValue (o, out Object mapped) ? mapped : o;
			}
			if (v is Array a) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < a.Length; i++) {
					copy.SetValue (remap (a.GetValue (i)), i);
				}
				return copy;
			}
			if (v == null || v is string || v.GetType ().IsValueType) {
				return v;
			}
			object made = Activator.CreateInstance (v.GetType ());
			CopyFields (v, made, remap);
			return made;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.step; } }
		public static float smoothDeltaTime { get { return Engine.step; } }
		public static float timeScale = 1;
	}

	public static class Input
	{
		public static float GetAxis (string name)
		{
			float value;
			return Engine.input.TryGetValue (name, out value) ? value : 0;
		}

		public static bool GetButton (string name)
		{
			return GetAxis (name) != 0;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// The level is replaced at the end of the frame; a host without frames yet loads it now.
		public static void LoadLevel (string name)
		{
			if (loadedLevelName == null) {
				Engine.Load (name);
			} else {
				Engine.pendingLevel = name;
			}
		}

		public static void Quit ()
		{
			Engine.quitRequested = true;
		}
	}
}

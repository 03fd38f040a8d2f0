// Stand-in for the Unity engine: what would be drawn, kept as state that the host can print.
// Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material ();

		internal override void CopyTo (Component copy, Func<object, object> remap)
		{
			Renderer r = (Renderer)copy;
			r.enabled = enabled;
			r.material.color = material.color;
		}
	}

	public class LineRenderer : Renderer
	{
		public readonly Vector3[] points = new Vector3[2];

		public void SetPosition (int index, Vector3 position)
		{
			points [index] = position;
		}
	}

	public class TrailRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect (0, 0, 1, 1);

		internal override void CopyTo (Component copy, Func<object, object> remap)
		{
			base.CopyTo (copy, remap);
			((Camera)copy).rect = rect;
		}
	}

	[Serializable]
	public class GUIStyle
	{
	}

	public class Texture2D : Object
	{
	}

	public static class GUI
	{
		/// <summary>
		/// Only the kind and rect are recorded and the text and style are ignored, where Unity
		/// draws both.
		/// </summary>
		public static void Box (Rect position, string text, GUIStyle style)
		{
			Engine.drawn.Add (("Box", position));
		}

		public static void DrawTexture (Rect position, Texture2D image)
		{
			Engine.drawn.Add (("DrawTexture", position));
		}
	}

	public enum WrapMode
	{
		Once,
		Loop
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode = WrapMode.Once;

		public AnimationClip (string name)
		{
			this.name = name;
		}
	}

	public class AnimationState
	{
		public readonly AnimationClip clip;
		public float speed = 1;
		public float time;
		internal bool playing;

		internal AnimationState (AnimationClip clip)
		{
			this.clip = clip;
		}

		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
	}

	// A state per clip; the first clip plays when the object wakes, as Unity's
	// playAutomatically does. Time runs at the state's speed and a clip that does not loop stops
	// past its end, or before 0 when it runs backward.
	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState> ();

		public void AddClip (AnimationClip clip)
		{
			states.Add (new AnimationState (clip));
		}

		internal override void CopyTo (Component copy, Func<object, object> remap)
		{
			base.CopyTo (copy, remap);
			foreach (AnimationState s in states) {
				((Animation)copy).AddClip (s.clip);
			}
		}

		internal override void OnWake ()
		{
			Play ();
		}

		public AnimationState this [string name] {
			get { return states.Find (s => s.name == name); }
		}

		public bool isPlaying { get { return Playing () != null; } }

		public AnimationState Playing ()
		{
			return states.Find (s => s.playing);
		}

		public bool IsPlaying (string name)
		{
			AnimationState s = this [name];
			return s != null && s.playing;
		}

		public void Play ()
		{
			if (states.Count > 0) {
				CrossFade (states [0].name);
			}
		}

		/// <summary>
		/// Switches at once with no blend, unlike Unity, which fades the new clip in over a time.
		/// </summary>
		public void CrossFade (string name)
		{
			foreach (AnimationState s in states) {
				s.playing = s.name == name;
			}
		}

		internal void Step ()
		{
			foreach (AnimationState s in states) {
				if (!s.playing) {
					continue;
				}
				s.time += s.speed * Engine.step;
				if (s.clip.wrapMode == WrapMode.Loop) {
					s.time = (s.time % s.length + s.length) % s.length;
				} else if (s.time > s.length || s.time < 0) {
					s.playing = false;
				}
			}
		}
	}
}

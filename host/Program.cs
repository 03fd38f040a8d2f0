/*
 * Drives the engine from text. Run resets it with seed 1, sets a 1024 by 768 screen, registers the
 * levels and loads "MainMenu" at once. It then reads one command per line until input ends, "quit"
 * is read or a script requests quit. The report closure runs before each line and each frame,
 * printing the level name whenever it changes and "quit" once quit is requested. Show and Describe
 * turn live objects and their scripts' public state into text, with Value formatting each value.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

// The start: does the engine's part for the game's scripts. It registers the two levels, loads
// "MainMenu", reads commands one a line, runs frames and prints what a player would see.
public static class Program
{
	public static void Main ()
	{
		Run (Console.In);
	}

	public static void Run (TextReader input)
	{
		Engine.Reset (1);
		Screen.width = 1024;
		Screen.height = 768;
		Levels.Register ();
		// Right after Reset, loadedLevelName is null, so this loads immediately instead of waiting
		// for the end of a frame.
		Application.LoadLevel ("MainMenu");
		string reported = null;
		Func<bool> report = () => {
			if (Application.loadedLevelName != reported) {
				reported = Application.loadedLevelName;
				Console.WriteLine ("loaded " + reported);
			}
			if (Engine.quitRequested) {
				Console.WriteLine ("quit");
			}
			return Engine.quitRequested;
		};
		string line;
		while (!report () && (line = input.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#")) {
				continue;
			}
			int space = line.IndexOf (' ');
			string command = space < 0 ? line : line.Substring (0, space);
			string rest = space < 0 ? "" : line.Substring (space + 1).Trim ();
			switch (command) {
			case "frames":
				// The count is read with int.Parse, and the loop stops early once a script
				// requests quit.
				for (int i = int.Parse (rest); i > 0 && !report (); i--) {
					Engine.Frame ();
				}
				break;
			case "set":
				// The value follows the last space, so the name itself may contain spaces: "set
				// Fire 1" sets "Fire" to 1. With no space, cut is -1, the name is empty and all of
				// rest is parsed as the value.
				int cut = rest.LastIndexOf (' ');
				Engine.SetInput (rest.Substring (0, Math.Max (cut, 0)).Trim (), float.Parse (rest.Substring (cut + 1), CultureInfo.InvariantCulture));
				break;
			case "hover":
				// An empty name hovers nothing, which sends OnMouseExit to the previously hovered
				// object. An unknown name prints a message and leaves the hover as it was.
				GameObject target = rest.Length == 0 ? null : GameObject.Find (rest);
				if (rest.Length > 0 && target == null) {
					Console.WriteLine ("no active object named " + rest);
				} else {
					Engine.Hover (target);
				}
				break;
			case "click":
				Engine.Click ();
				break;
			case "show":
				Show (rest);
				break;
			case "quit":
				return;
			default:
				Console.WriteLine ("unknown command: " + command);
				break;
			}
		}
	}

	// A line per active object whose name holds the text, then what OnGUI drew in the last frame.
	static void Show (string text)
	{
		foreach (GameObject g in Engine.Live ()) {
			if (g.name.Contains (text)) {
				Console.WriteLine (Describe (g));
			}
		}
		// Engine.Frame clears this list before the OnGUI pass, so it holds only the last frame's
		// drawing.
		foreach ((string kind, Rect rect) in Engine.drawn) {
			Console.WriteLine ("gui " + kind + " " + rect);
		}
	}

	public static string Describe (GameObject g)
	{
		StringBuilder s = new StringBuilder (g.name);
		for (Transform t = g.transform.parent; t != null; t = t.parent) {
			s.Insert (0, t.name + "/");
		}
		s.Append (" pos " + g.transform.position + " rot " + g.transform.eulerAngles);
		Renderer renderer = g.GetComponent<Renderer> ();
		if (renderer) {
			s.Append (" renderer " + (renderer.enabled ? "on " : "off ") + renderer.material.color);
		}
		Animation animation = g.GetComponent<Animation> ();
		if (animation && animation.Playing () != null) {
			s.Append (" anim " + animation.Playing ().name + " " + Value (animation.Playing ().speed));
		}
		LineRenderer line = g.GetComponent<LineRenderer> ();
		if (line) {
			s.Append (" line " + line.points [0] + " " + line.points [1]);
		}
		Camera camera = g.GetComponent<Camera> ();
		if (camera) {
			s.Append (" camera " + camera.rect);
		}
		foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour> ()) {
			Type type = script.GetType ();
			s.Append (" | " + type.Name);
			foreach (FieldInfo f in type.GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				// Only public fields declared in the script's own assembly and of primitive, enum
				// or string type are listed; vectors, arrays and references are skipped.
				if (f.DeclaringType.Assembly == type.Assembly && (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string))) {
					s.Append (" " + f.Name + "=" + Value (f.GetValue (script)));
				}
			}
			foreach (MethodInfo m in type.GetMethods (BindingFlags.Instance | BindingFlags.Public)) {
				// Parameterless, non-generic, non-void methods whose names start with Get, Is, Has
				// or Can are called, and one that throws prints "?".
				if (m.DeclaringType.Assembly == type.Assembly && m.GetParameters ().Length == 0 && !m.IsGenericMethod && m.ReturnType != typeof(void)
					&& (m.Name.StartsWith ("Get") || m.Name.StartsWith ("Is") || m.Name.StartsWith ("Has") || m.Name.StartsWith ("Can"))) {
					string value;
					try {
						value = Value (m.Invoke (script, null));
					} catch (TargetInvocationException) {
						value = "?";
					}
					s.Append (" " + m.Name + "()=" + value);
				}
			}
		}
		return s.ToString ();
	}

	static string Value (object v)
	{
		if (v is float f) {
			return f.ToString ("F2", CultureInfo.InvariantCulture);
		}
		// An engine object that tests false, such as a destroyed one, prints "null". Floats print
		// with two decimals in invariant culture.
		if (v is UnityEngine.Object o) {
			return o ? o.name : "null";
		}
		return v == null ? "null" : Convert.ToString (v, CultureInfo.InvariantCulture);
	}
}

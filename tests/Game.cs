using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the game as a fresh process would, on the host's levels, and runs its frames.
static class Game
{
	public static void Load (string level, int players = 1)
	{
		Engine.Reset (1);
		// The game's static state starts anew, as it does in a new process.
		typeof(NPCEnemyAI).GetField ("lastGetAlarmTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, 0f);
		GlobalVariables.playerNum = players;
		Levels.Register ();
		Application.LoadLevel (level);
		Frames (2);
	}

	public static void Frames (int count)
	{
		for (int i = 0; i < count; i++) {
			Engine.Frame ();
		}
	}

	public static void Set (string input, float value)
	{
		Engine.SetInput (input, value);
	}

	// Holds a button down for one frame.
	public static void Press (string button)
	{
		Set (button, 1);
		Frames (1);
		Set (button, 0);
	}

	public static GameObject Find (string name)
	{
		return GameObject.Find (name);
	}

	public static T Get<T> (string name) where T : class
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	// The players in the order of their ids.
	public static GameObject[] Players ()
	{
		return GameObject.FindGameObjectsWithTag ("Player").OrderBy (p => p.GetComponent<PlayerId> ().playerId).ToArray ();
	}

	// Runs frames until the condition holds, at most the given count; says whether it held.
	public static bool Until (Func<bool> condition, int most)
	{
		for (int i = 0; i < most; i++) {
			if (condition ()) {
				return true;
			}
			Engine.Frame ();
		}
		return condition ();
	}
}

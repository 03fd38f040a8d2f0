using UnityEngine;

/*
 * This is an interface to be used to interact with key based switches and door interactions
 * Tasks:
 * 		Gets the interact time for a particular object: this is how long it takes for a 
 * 		key (or to only interact without the key too)
 * 		Signals that an action has begun or completed
 */
public abstract class Interactable:MonoBehaviour
{
		public abstract void startInteracting ();
		/// <summary>
		/// Gets the time passed this frame while an interaction continues.
		/// </summary>
		public abstract void whileInteracting (float deltaTime);
		public abstract void stopInteracting ();
		public abstract void completeInteracting ();
		/// <summary>
		/// How long an interaction must be held before completeInteracting runs.
		/// </summary>
		public abstract float GetInteractTime ();
}

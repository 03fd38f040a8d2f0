using UnityEngine;

/* MainMen Activator is the class that selects the various buttons in the main menu
 * Tasks:
 * 		Determines which button was pressed and tells the MainMenuController what to do by writing boolean values
 * 		Has more boolean values to determine if a few other items are booleans that need to be set properly
 */
public class MainMenuActivator : MonoBehaviour
{
		public bool isExit;
		public bool isStart;
		public bool isCredits;
		public bool isPlayerNum;
		public int playerNum;

		MainMenuController controller;

		void OnMouseEnter ()
		{
				renderer.material.color = Color.grey;
		}

		// Tasks: Changes the color of the button
		void OnMouseExit ()
		{
				renderer.material.color = Color.white;
		}

		// Tasks: Gets the GameObject controlling this GameObject
		void Start ()
		{
				controller = GameObject.Find ("MainMenuController").GetComponent<MainMenuController> ();
		}

		/*
		 * Tasks: Signals with a boolean where the click should go
		 */
		void OnMouseDown ()
		{
				// Flags are checked separately, so a button with several flags does each action.
				if (isStart) {
						controller.advanceScene ();
				}
				if (isPlayerNum) {
						// Saved globally before loading the level, so GameSetup reads it in the
						// new scene.
						GlobalVariables.playerNum = playerNum;
						Application.LoadLevel ("gridWorldScene");
				}
				if (isExit) {
						Application.Quit ();
				}
		}
}

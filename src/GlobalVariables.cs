using UnityEngine;

/*
 * Globals is the class designed to pass information through the parts of the game
 * Tasks:
 * 		To hold the player number from the main menu
 */
public static class GlobalVariables
{
		/// <summary>
		/// Kept in a static field so the menu's choice survives the scene load into the game.
		/// </summary>
		public static int playerNum = 1;
}

using System.Linq;
using UnityEngine;

/* The Hud manager is a class that controls the draws of the cursors, and the fill of the HP, mana, and stamina of a player
 * Tasks:
 * 		Allows for creation of GUIs for the health, mana, stamina, and crosshair bars
 * 		Position of the cursor based on the camera position of the player here
 */
public class HudManager : MonoBehaviour
{
		public HudBar health = new HudBar ();
		public HudBar mana = new HudBar ();
		public HudBar stamina = new HudBar ();
		public HudAim crosshair = new HudAim ();

		public float hpBarTop = 1;
		public float manaBarTop = 2;
		public float staminaBarTop = 3;
		public float leftModifier = 0.015625f;
		public float topUnit = 32;
		public float widthModifier = 0.3125f;
		public float heightModifier = 0.020833334f;

		Transform player;
		PlayerHealth pHP;
		PlayerMana pMana;
		PlayerStamina pStam;
		PlayerAim pAim;


		/*
		 * Tasks:
		 * 		Makes the camera and sets all the sizes and locations of the aspects of their drawing region
		 * 		All bars are roughly calculated in terms of the total width of the screen and the height of the screen
		 * 		Cursor is around the center of that region
		 */
		void Start ()
		{
				Camera camera = GetComponentInChildren<Camera> ();

				float width = camera.rect.width * Screen.width;
				float height = camera.rect.height * Screen.height;

				float x = camera.rect.x * Screen.width;
				// GUI y runs down from the top while the viewport y runs up, so this flips it; for
				// example, the lower half (y 0, h 0.5) starts halfway down the screen.
				float y = (1f - camera.rect.height - camera.rect.y) * Screen.height;

				// Set health bar
				health.SetRect (x + leftModifier * width, y + hpBarTop * height / topUnit, widthModifier * width, height / topUnit);
				mana.SetRect (x + leftModifier * width, y + manaBarTop * height / topUnit, widthModifier * width, height / topUnit);
				stamina.SetRect (x + leftModifier * width, y + staminaBarTop * height / topUnit, widthModifier * width, height / topUnit);

				// The crosshair is a square 1/32 of the view height wide, centred in this player's
				// view.
				crosshair.SetRect (x + width / 2.0f - 0.015625f * height, y + height / 2.0f - 0.015625f * height, 0.03125f * height, 0.03125f * height);


		}

		/* Tasks: 
		 * 		Checks to make sure that every texture is in the same place they should be, updates where their borders should be.
		 * 		This includes at runtime where HP, stam, or mana may be in use
		 */
		void Update ()
		{
				if (pHP) {
						// The bars are skipped until SetPlayer has run.
						health.SetPercentFill (pHP.GetHp () / pHP.maxHp);
						mana.SetPercentFill ((float)pMana.GetMP () / pMana.maxMP);
						stamina.SetPercentFill (pStam.GetStamina () / pStam.maxStamina);
				}
		}

		/*
		 * Tasks:
		 * 		Draws all of the cursors and bars onto the screen in their currnet state
		 */
		void OnGUI ()
		{
				health.draw ();
				mana.draw ();
				stamina.draw ();
				crosshair.draw ();
		}

		/*
		 * Tasks:
		 * 		Sets the player for the hud so that it knows what values to compute from
		 */
		public void SetPlayer (Transform playerO)
		{
				player = playerO;
				pHP = player.GetComponent<PlayerHealth> ();
				pMana = player.GetComponent<PlayerMana> ();
				pStam = player.GetComponent<PlayerStamina> ();
				pAim = player.GetComponent<PlayerAim> ();
		}
}

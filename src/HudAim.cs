using System;
using UnityEngine;

/* HudAim is the class that draws the sights of the camera for a particular player
 * Tasks:
 * 		Keeps the texture in a Texture2D Class that can be put in a viewport class
 * 		Sets the size of the texture
 * 		Sets the the texture style and draws it
 */
[System.SerializableAttribute]
public class HudAim
{
		public Texture2D crosshairTexture = null;

		public float x;
		public float y;
		public float width;
		public float height;

		public GUIStyle cursorStyle = null;

		/* Tasks:
		 * 		Sets the placement on screen and area of the reticle
		 */
		public void SetRect (float nx, float ny, float nwidth, float nheight)
		{
				this.x = nx;
				this.y = ny;
				this.width = nwidth;
				this.height = nheight;
		}

		/*
		 * Tasks:
		 * 		Sets the autorendering of the texture
		 */
		public void draw ()
		{
				// The reticle is hidden while the game is paused.
				if (Time.timeScale != 0.0f) {
						GUI.DrawTexture (new Rect (x, y, width, height), crosshairTexture);
				}
		}
}

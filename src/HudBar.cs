using System;
using UnityEngine;

/* HudBar is the class that determines the size and rate of filling for various attributes that can be
 * drawn on the screen
 * Tasks:
 * 		Creates a GUI Style with the texture and area that it is placed at
 * 		Determines how that GUI Style is filled by setting a percentage value and what a container for that
 * 		style should look like for each bar
 */

[System.SerializableAttribute]
public class HudBar
{
		public GUIStyle barStyle = null;
		public GUIStyle fillStyle = null;

		public float x;
		public float y;
		public float width;
		public float height;

		private float percentFilled;

		public void SetPercentFill (float percent)
		{
				this.percentFilled = percent;
		}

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
				GUI.Box (new Rect (x, y, width, height), string.Empty, barStyle);
				// The fill width is a fraction of the full width; 0.5 fills half. Values outside
				// 0–1 are not clamped.
				GUI.Box (new Rect (x, y, width * percentFilled, height), string.Empty, fillStyle);
		}
}

/*
 * Sinks the object straight down by heightMultiplier units over duration seconds, measured from
 * its position on the first Update, then destroys it.
 */
using UnityEngine;

public class Decay : MonoBehaviour
{
		public float duration = 4f;
		public float heightMultiplier = 2f;
		
		private float distToMove;
		private float currTime;
		Vector3 original = new Vector3 (0, 0, 0);

		void Start ()
		{
				distToMove = heightMultiplier;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (original == new Vector3 (0, 0, 0)) {
						original = transform.position;
				}

				currTime += Time.deltaTime;
				// With the defaults, 2 seconds in gives 2 * (2 / 4) = 1 unit below the start.
				float movingDist = distToMove * (currTime / duration);
				transform.position = original + new Vector3 (0, -movingDist, 0);

				if (currTime >= duration) {
						Destroy (gameObject);
				}
		}
}

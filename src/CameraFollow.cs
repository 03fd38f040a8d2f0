using UnityEngine;

/*
 * CameraFollow keeps a player's camera behind that player
 * Tasks:
 * 		Every frame, after the player has moved, brings the camera to moveLocation and turns it to
 * 		look at lookAtLocation, which is the direction PlayerAim casts along
 */
public class CameraFollow : MonoBehaviour
{
		public Transform player;
		public Transform moveLocation;
		public Transform lookAtLocation;

		void LateUpdate ()
		{
				transform.position = moveLocation.position;
				transform.LookAt (lookAtLocation.position);
		}
}

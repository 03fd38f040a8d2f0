using UnityEngine;

/*
 * CameraSnap puts a player's camera in place when the game starts
 * Tasks:
 * 		Moves the camera to moveLocation and turns it to look at lookAtLocation, so it begins
 * 		behind its player
 */
public class CameraSnap : MonoBehaviour
{
		public Transform moveLocation;
		public Transform lookAtLocation;

		void Start ()
		{
				transform.position = moveLocation.position;
				transform.LookAt (lookAtLocation.position);
		}
}

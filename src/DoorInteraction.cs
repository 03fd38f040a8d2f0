using UnityEngine;

/*
 * The door interaction is a static door that when interacted with opens or 
 * closes upon the completion of interaction
 * Tasks:
 * 		Rotates the door open or closed either in a clockwise or counter clockwise direction
 * 		Sets the rotation point to the pivot point
 * 		No closer for specific times in regards to time interactions
 * 		In theory, a doorway orientation can also allow for opening or closing based on direction party must face the door
 */
public class DoorInteraction : Interactable
{

		public float interactTime;
		public bool open;
		public bool clockwise;
		public Transform pivotPoint;

		// Interaction checks are always 0 in this lock
		public override void startInteracting (){}
		public override void stopInteracting (){}
		public override void whileInteracting (float time){}

		// Upon completion of interaction, the door will open or close in a clockwise or counterclockwise direction
		public override void completeInteracting(){
				// Opening and closing turn opposite ways about the pivot, 90 degrees each, so two
				// interactions bring the door back where it started.
				int direction = (clockwise)? 1: -1;
				if(open) {
						transform.RotateAround (pivotPoint.position, Vector3.up, direction * 90);
						open = false;
				}
				else {
						transform.RotateAround (pivotPoint.position, Vector3.up, -direction * 90);
						open = true;
				}
		}
		public override float GetInteractTime (){
				return interactTime;
		}
}

using UnityEngine;

/*
 * MainMenuController is the class that controls the panning and visibility of the items in the Main Menu
 * Tasks:
 * 		Ensures that the animation for flashing lights does not occur at the beginning
 * 		Adjusts the UI in addition to the animations
 */
public class MainMenuController : MonoBehaviour
{
		public float timeToNextChange = 1f;
		public Transform[] cameraPositions;
		public GameObject[] textToHide;
		public GameObject[] textToShow;
		public Animation mainMenu;
		public Transform camera;

		float currTime = 0;
		int currentIndex = 0;
		bool cameraMoving = false;

		/* Tasks:
		 * 		Hides the items needed for the information portion
		 * 		Sets the time for the Main menu to rest based on lighting time on the menu
		 * 		Forces the menu to animate
		 */
		void Start ()
		{
				foreach (GameObject g in textToShow) {
						g.SetActive (false);
				}
				mainMenu ["Default Take"].time = 0;
				// The animation is parked at its first frame with speed zero until Start is
				// pressed.
				mainMenu ["Default Take"].speed = 0;
		}

		/*
		 * Tasks: 
		 * 		Moves the camera slowly towards its new destination
		 */
		void Update ()
		{
				currTime -= Time.smoothDeltaTime;

				// The second panel is shown once timeToNextChange has passed after the first
				// advance, and is shown again every frame after that.
				if (currTime < 0 && currentIndex >= 1) {
						advanceScene2 ();
				}

				if (cameraMoving) {
						// Lerp by the frame time each frame eases the camera in; it approaches
						// cameraPositions[0] but never quite lands on it.
						camera.position = Vector3.Lerp (camera.position, cameraPositions [0].position, Time.smoothDeltaTime);
						camera.rotation = Quaternion.Slerp (camera.rotation, cameraPositions [0].rotation, Time.smoothDeltaTime);
				}
		}

		/* Tasks: 
		 * 		Plays the lights if it is the first scene
		 * 		Removes the text that should be hidden
		 */
		public void advanceScene ()
		{
				foreach (GameObject g in textToHide) {
						g.SetActive (false);
				}

				if (currentIndex == 0) {
						mainMenu.Play ();
						mainMenu ["Default Take"].speed = 1;
				}

				currTime = timeToNextChange;
				currentIndex++;
		}

		/*
		 * Tasks: 
		 * 		Displays the next panel of information
		 * 		Pans the camera to its new location
		 */
		public void advanceScene2 ()
		{
				foreach (GameObject g in textToShow) {
						g.SetActive (true);
				}
				cameraMoving = true;
		}
}

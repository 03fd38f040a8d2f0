/*
 * Builds the level's players at start. It takes the player count from GlobalVariables unless
 * overridePlayerNum is set, and spawns one player and one camera rig at each matching start
 * position. It then links each camera's HUD, snap and follow components to its player and splits
 * the screen between the cameras by player count.
 */
using UnityEngine;

/*
 * GameSetup is the class that writes the location of the players if multiple have been selected in the main menu
 * Tasks:
 * 		Controls the amount of players
 * 		Keeps at attribute for whether to overrride the player number via the main menu upon game start
 * 		Controls the camera so that the camera viewport each player gets
 */
public class GameSetup : MonoBehaviour
{
		public Transform playerPrefab;
		public Transform mainCameraPrefab;
		public Transform secondaryCameraPrefab;
		public Transform[] playerStartPosition;
		public int numberOfPlayers = 1;
		public bool overridePlayerNum;

		void Start ()
		{
				// playerStartPosition needs at least numberOfPlayers entries, since the loop
				// indexes it for each player.
				if (!overridePlayerNum) {
						numberOfPlayers = GlobalVariables.playerNum;
				}

				Transform[] players = new Transform[numberOfPlayers];
				Transform[] cameras = new Transform[numberOfPlayers];
				for (int i = 0; i < numberOfPlayers; i++) {
						players [i] = (Transform)Instantiate (playerPrefab, playerStartPosition [i].position, playerStartPosition [i].rotation);
						// Player ids run from 1, so the first player gets id 1.
						players [i].GetComponent<PlayerId> ().playerId = i + 1;

						// Only the first player gets the main camera prefab; every other player
						// gets the secondary one.
						cameras [i] = (i == 0) ? (Transform)Instantiate (mainCameraPrefab, playerStartPosition [i].position, Quaternion.identity) : (Transform)Instantiate (secondaryCameraPrefab, playerStartPosition [i].position, Quaternion.identity);
						players [i].GetComponent<PlayerAim> ().camera = cameras [i];

						HudManager playerHud = cameras [i].GetComponent<HudManager> ();
						playerHud.SetPlayer (players [i]);

						CameraSnap playerCamSnap = cameras [i].GetComponent<CameraSnap> ();
						// The player prefab needs children named CameraPosition and CameraTarget;
						// CameraSnap and CameraFollow both take the same pair.
						playerCamSnap.moveLocation = players [i].FindChild ("CameraPosition");
						playerCamSnap.lookAtLocation = players [i].FindChild ("CameraTarget");

						CameraFollow playerCamFollow = cameras [i].GetComponent<CameraFollow> ();
						playerCamFollow.player = players [i];
						playerCamFollow.moveLocation = players [i].FindChild ("CameraPosition");
						playerCamFollow.lookAtLocation = players [i].FindChild ("CameraTarget");
				}

				// Camera rects are in viewport space with y measured up from the bottom, so y 0.5
				// is the top half; counts outside 1 to 4 leave each rect as the prefab set it.
				switch (numberOfPlayers) {
				case 1:
						cameras [0].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0, 0, 1f, 1f);
						break;
				case 2:
						cameras [0].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0, 0.5f, 1f, 0.5f); 
						cameras [1].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0, 0, 1f, 0.5f); 
						break;
				case 3:
						cameras [0].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0, 0.5f, 0.5f, 0.5f);
						cameras [1].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0.5f, 0.5f, 0.5f, 0.5f);
						// With three players the third camera takes the full-width bottom half,
						// under two quarter views.
						cameras [2].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0, 0, 1f, 0.5f);
						break;
				case 4:
						cameras [0].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0, 0.5f, 0.5f, 0.5f); 
						cameras [1].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0.5f, 0.5f, 0.5f, 0.5f); 
						cameras [2].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0, 0, 0.5f, 0.5f); 
						cameras [3].FindChild ("Main Camera").GetComponent<Camera> ().rect = new Rect (0.5f, 0, 0.5f, 0.5f); 
						break;
				}

		}
}

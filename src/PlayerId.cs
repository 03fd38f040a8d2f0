/*
 * Holds a player's number and the object other scripts read its Animation from.
 */
using UnityEngine;

public class PlayerId : MonoBehaviour {
	
	public int playerId = 1;
	public Transform playerObject;
}

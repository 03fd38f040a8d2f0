/*
 * Handles being revived through interaction callbacks: starting calls setReviveAnimation, and
 * completing moves the object onto the revivedLayerName layer, turns movement control back on and
 * adds HP. The sibling components are looked up in Start, so the callbacks rely on Start having
 * run.
 */
using UnityEngine;

public class Revivable : Interactable {
		
	private CharacterMovement movement;
	private PlayerHealth playerHealth;
	
	private PlayerAnimation animationController;

	public string playerModelName = "PlayerCharacter2";
	public string ragdollName = "PlayerRagdoll";
	public string revivedLayerName = "Player";

	public float interactTime = 5;
	public float hpPercent = .32f;

	// Use this for initialization
	void Start () {
		movement = GetComponent<CharacterMovement>();
		playerHealth = GetComponent<PlayerHealth>();
		animationController = GetComponent<PlayerAnimation>();

	}

	public override void startInteracting () {
		animationController.setReviveAnimation();
	}

	public override void whileInteracting (float deltaTime) {
	}

	public override void stopInteracting () {
	}

	public override void completeInteracting () {
		gameObject.layer = LayerMask.NameToLayer(revivedLayerName);
		movement.canControl = true;
		// Heals by a truncated fraction of max HP: with maxHp 100 and the default 0.32, ChangeHP
		// gets 32.
		playerHealth.ChangeHP( (int)(playerHealth.maxHp*hpPercent) );
	}

	public override float GetInteractTime () {
		return interactTime;
	}
}

using UnityEngine;

public class PlayerStamina : MonoBehaviour {

	public int maxStamina = 100;
	public float regenRate = 15.5f;
	public float staminaDepleteDelay = .75f;
	public int minSprintLevel;

	private float currentStamina;
	private float currentDelay;

	// Use this for initialization
	void Start () {
		currentStamina=maxStamina;
	}

	public float GetStamina() {
		return currentStamina;
	}

	//change the stamina by the given amount, clamped to the valid range
	public void ChangeStamina(float deltaStamina) {
		
		currentStamina+=deltaStamina;
		if(currentStamina>maxStamina) {
			currentStamina = maxStamina;
		}
		if(currentStamina<=0) {
			currentStamina=0;
			// Hitting zero starts the lockout, so sprinting stays off for staminaDepleteDelay
			// seconds even while stamina refills.
			currentDelay=staminaDepleteDelay;
		}
	}

	//when local time changes (positive) regenerate stamina
	void Update() {
		// The delay keeps counting down below zero; CanSprint only needs it negative.
		currentDelay-=Time.smoothDeltaTime;
		ChangeStamina(Time.smoothDeltaTime*regenRate);
	}

	public bool CanSprint() {
		// Both the lockout must have passed and stamina must exceed minSprintLevel, e.g. 100 max
		// with minSprintLevel 20 needs more than 20.
		return currentDelay < 0 && currentStamina > minSprintLevel;
	}

}

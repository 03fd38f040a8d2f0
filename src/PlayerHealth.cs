/*
 * Tracks the player's hit points, with regeneration, brief invincibility after damage and
 * incapacitation at zero. ChangeHP is the single entry for healing and damage. Reaching zero
 * disables control, enables Revivable and moves the object to the incap layer. Knockback reaches
 * Knockbackable only outside the invincibility window.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	public int maxHp;
	float currentHp;
	public float invincibilityTime = 0.2f;
	float currentInvincibilityTime;
	
	public Transform ragdollPrefab;
	public string playerModelName = "PlayerCharacter2";
	
	//if the layer is set to this, the player cannot collide with the enemies
	public string incapLayerName = "PlayerKO";
	
	public float regenRate = 1;

    // Use this for initialization
	void Start () {
		currentHp = maxHp;
		knockback = GetComponent<Knockbackable>();
	}
	
	
	Knockbackable knockback;
	// Update is called once per frame
	void Update () {
		// The timer keeps falling below zero between hits; any negative value means the player can
		// be hurt.
		currentInvincibilityTime -= Time.smoothDeltaTime;
		if(IsAlive())
		{
			// Regeneration runs only while alive, so a downed player stays at zero until something
			// else raises HP.
			ChangeHP(Time.smoothDeltaTime * regenRate);
		}
	}
	
	public bool IsAlive()
	{
		return currentHp > 0 ? true : false;
	}
	
	public float GetHp()
	{
		return currentHp;
	}
	
	public void ChangeHP(float deltaHp)
	{
		// Healing always applies; damage applies only once invincibility has run out, and each
		// accepted hit restarts the window, so with 0.2 s a second hit 0.1 s later is ignored.
		if(deltaHp > 0 || currentInvincibilityTime < 0)
		{
			currentHp += deltaHp;
		
			if(currentHp > maxHp)
			{
				currentHp = maxHp;
			}
			if(currentHp <= 0)
			{
				currentHp = 0;
				GetComponent<CharacterMovement>().canControl = false;
				GetComponent<Revivable>().enabled = true;
				gameObject.layer = LayerMask.NameToLayer(incapLayerName);
			}
			
			if(deltaHp < 0)
			{
				currentInvincibilityTime = invincibilityTime;
			}
		}
	}
	
	public void AddKnockBack(Vector3 force)
	{
		if(currentInvincibilityTime < 0)
		{
			knockback.AddKnockBack(force);
		}
	}
}

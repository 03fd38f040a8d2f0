/*
 * A player melee weapon whose swing is a timed window. Fire opens a window of attackTime seconds,
 * and once it closes a further attackDelay must count down before the next swing. While the window
 * is open, trigger or collision contact with a Destructable deals damage scaled by frame time, and
 * the trail renderer shows the swing.
 */
using UnityEngine;

public class MeleeWeapon : PlayerWeapon {
	
	public float damagePerSecond = 100000;
	
	public float attackTime = 1;
	float currAttackTime;
	public float attackDelay = 0.1f;
	float currentAttackDelay;
	
	public TrailRenderer trail;
	public GameObject graphic;
	
	public override bool IsRanged () {
		return false;
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The delay only counts down once the swing timer is below zero, so with attackTime 1 and
		// attackDelay 0.1, swings are just over 1.1 s apart.
		if(currAttackTime >= 0)
		{
			currAttackTime -= Time.smoothDeltaTime;
		}
		else
		{
			if(trail.enabled)
			{
				trail.enabled = false;
			}
			currentAttackDelay -= Time.smoothDeltaTime;
		}
	}
	
	override public void Fire(Quaternion ignored)
	{
		if(currentAttackDelay < 0)
		{
			currAttackTime = attackTime;
			currentAttackDelay = attackDelay;
			
			trail.enabled = true;
		}
	}
	
	override public bool CanFire()
	{
		return currentAttackDelay < 0;
	}
	
	override public void show()
	{
		if(graphic)
		{
			graphic.SetActive(true);
		}
	}
	
	override public void hide()
	{
		if(graphic)
		{
			graphic.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Contacts outside the swing window do nothing.
		if(currAttackTime < 0)
		{
			return;
		}
		Destructable dest = other.gameObject.GetComponent<Destructable>();
		if(dest)
		{
			dest.ChangeHP (-9999 * damagePerSecond * Time.smoothDeltaTime);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(currAttackTime < 0)
		{
			return;
		}
		Destructable dest = other.gameObject.GetComponent<Destructable>();
		if(dest)
		{
			dest.ChangeHP (-9999 * damagePerSecond * Time.smoothDeltaTime);
		}
	}
}

using UnityEngine;

//Parent class to RangedWeapon and MeleeWeapon
public abstract class PlayerWeapon : MonoBehaviour {
	
	/// <summary>
	/// Ranged weapons ignore the given angle at spawn time and re-aim through FireProjectile.
	/// </summary>
	public abstract void Fire (Quaternion maybeUsed);
	public abstract void show ();
	public abstract void hide ();

	public abstract bool CanFire();

	public abstract bool IsRanged();
}

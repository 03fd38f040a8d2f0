/*
 * Integer mana pool that starts full; ChangeMP adds or removes mana and clamps the total to
 * 0..maxMP.
 */
using UnityEngine;

public class PlayerMana : MonoBehaviour {
	
	public int maxMP;
	int currentMP;
	
    // Use this for initialization
	void Start () {
		currentMP = maxMP;
	}
	
	public int GetMP()
	{
		return currentMP;
	}
	
	public void ChangeMP(int deltaMP)
	{
		currentMP += deltaMP;
		
		if(currentMP > maxMP)
		{
			currentMP = maxMP;
		}
		if(currentMP <= 0)
		{
			currentMP = 0;
		}
	}
}

/*
 * Builds up interaction time while the interact input is held and PlayerAim reports an
 * Interactable within interactDist. Once the time reaches the object's interact time,
 * completeInteracting fires and the count restarts. Releasing the input or looking away sends
 * stopInteracting, but only after some time has built up.
 */
using UnityEngine;

public class PlayerInteract : MonoBehaviour {
	
	PlayerAim aim;
	
	[System.NonSerialized]
	public bool inputInteract;
	
	public float interactDist;
	
	GameObject interactObject;
	Interactable interactable;
	float timeInteracted;

	// Use this for initialization
	void Start () {
		aim = GetComponent<PlayerAim>();
	}
	
	// Update is called once per frame
	void Update () {
		if(inputInteract)
		{
			if(aim.HasTarget() && aim.GetDistance() < interactDist)
			{
				// Aiming at a different object stops the interaction with the old one and
				// starts it anew.
				if(interactable && interactObject == aim.GetTargetObject())
				{
					// Time accrues only while the same object stays targeted frame after frame.
					timeInteracted += Time.smoothDeltaTime;
					interactable.whileInteracting(Time.smoothDeltaTime);
					if(timeInteracted >= interactable.GetInteractTime())
					{
						interactable.completeInteracting();
						// The reset lets a held button complete again after another full interact
						// time.
						timeInteracted = 0;

					}
				}
				else
				{
					// stopInteracting is sent only if time has built up since the last start or
					// completion.
					if(interactable && timeInteracted > 0)
					{
						interactable.stopInteracting();
					}
					interactObject = aim.GetTargetObject();
					if(interactObject)
					{
						interactable = interactObject.GetComponent<Interactable>();
						if(interactable)
						{
							interactable.startInteracting();
							timeInteracted = 0;
							// An interact time of zero or less completes on the very first frame.
							if(timeInteracted >= interactable.GetInteractTime())
							{
								interactable.completeInteracting();
								timeInteracted = 0;
							}
						}
					}
				}
			}
			else if(interactable && timeInteracted > 0)
			{
				timeInteracted = 0;
				interactable.stopInteracting();
				interactable = null;
			}
		}
		else if(interactable && timeInteracted > 0)
		{
			timeInteracted = 0;
			interactable.stopInteracting();
			interactable = null;
		}
	}
}

/*
 * Casts a ray from the assigned camera each frame, ignoring the PlayerBullet and Player layers,
 * and exposes the hit as the aim target. When nothing is hit, or the hit is nearer than
 * minAimDistance, GetTargetPoint falls back to a point getTarMissDist ahead of this object.
 */
using UnityEngine;

public class PlayerAim : MonoBehaviour {
	
	public Transform camera;
	
	RaycastHit hitInfo;
	bool haveTarget;
	int layerMask;
	
	public float minAimDistance = 1.5f;
	public float getTarMissDist = 15;
	
	void Start()
	{
		// Inverting the two layer bits gives a mask of every other layer.
		layerMask = ~((1 << LayerMask.NameToLayer("PlayerBullet")) | (1 << LayerMask.NameToLayer("Player")));
	}
	void Update()
	{
		if(Physics.Raycast(camera.position, camera.forward, out hitInfo, float.PositiveInfinity, layerMask))
		{
			haveTarget = true;
		}
		else
		{
			haveTarget = false;
		}
	}
	
	public bool HasTarget()
	{
		return haveTarget;
	}
	
	public Vector3 GetForward()
	{
		return camera.forward;
	}
	
	public GameObject GetTargetObject()
	{
		if(haveTarget)
		{
			return hitInfo.collider.gameObject;
		}
		return null;
	}
	
	public Vector3 GetTargetPoint()
	{
		if(haveTarget && hitInfo.distance > minAimDistance)
		{
			return hitInfo.point;
		}
		return transform.position + (transform.forward * getTarMissDist);
	}
	
	public float GetDistance()
	{
		if(haveTarget)
		{
			return hitInfo.distance;
		}
		return float.PositiveInfinity;
	}
}

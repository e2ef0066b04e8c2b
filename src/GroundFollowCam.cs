/*
 * Eases the camera along x toward the followed transform. Along y, it eases toward groundDist
 * above the surface directly below when a downward ray within 100 units hits a CamGround collider.
 * Otherwise it eases toward the target's own height.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GroundFollowCam : MonoBehaviour
{
	public Transform followedTransform;
	public float groundDist = 6;

	public virtual	void Start ()
	{
	}

	public virtual	void Update ()
	{
	  if (!followedTransform) {
		return;
	  }

	  Vector3 pos = transform.position;
	  pos.x = Mathf.Lerp(transform.position.x, followedTransform.position.x, Time.deltaTime*3);
	  transform.position = pos;

	  Ray ray = new Ray(transform.position, new Vector3(0, -1, 0));
	  RaycastHit hitInfo;

	  float groundY;
	  if (Physics.Raycast(ray, out hitInfo, 100)
		  && hitInfo.collider.GetComponent(typeof(CamGround))) {
	    groundY = hitInfo.point.y + groundDist;
	  } else {
	    groundY = followedTransform.position.y;
	  }

	  pos = transform.position;
	  pos.y = Mathf.Lerp(transform.position.y, groundY, Time.deltaTime*3);
	  transform.position = pos;
	}

	public virtual void Main ()
	{
	}

}

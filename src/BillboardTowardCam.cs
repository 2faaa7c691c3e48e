/*
 * Each frame, turns this object to face along the line from Camera.main to itself.
 */
using UnityEngine;

public class BillboardTowardCam : MonoBehaviour 
{
	private void Update() 
	{
		Vector3 dir = transform.position - Camera.main.transform.position;
		dir.Normalize();
		transform.localRotation = Quaternion.LookRotation(dir);
	}
}

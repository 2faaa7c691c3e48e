/*
 * Each frame, sets this object's local rotation to the camera controller's rotation.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	private void Update() 
	{
		transform.localRotation = CameraController.Instance.transform.rotation;
	}
}

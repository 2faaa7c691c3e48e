using UnityEngine;

public class UI_Wait_Bar : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		float	deltaTime = Time.deltaTime;

		// Spins the indicator clockwise at 270 degrees per second, independent of frame rate.
		float	angle = deltaTime * (-270.0f);

		transform.Rotate(Vector3.forward, angle);

	}
}

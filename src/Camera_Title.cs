/*
 * Orbits the title camera around the point (0, 1, 0) at 20 degrees per second. As the sine of the
 * angle swings, the radius moves between 6 and 12 and the height between 0 and 5 above that point,
 * and each frame the camera turns to look at it.
 */
using UnityEngine;

public class Camera_Title : MonoBehaviour
{
	private float m_angle;

	private void Update() 
	{
		Vector3 origin = new Vector3(0, 1, 0);
		float delta = Time.deltaTime * 20;

		m_angle += delta;
		float rotate_angle = m_angle * Mathf.Deg2Rad;
		float height_ratio = 0.5f + 0.5f * Mathf.Sin(rotate_angle);

		float radius = 6 + 6 * height_ratio;
		Vector3 pos = origin;
		pos.x += Mathf.Sin(rotate_angle) * radius;
		pos.y += height_ratio * 5;
		pos.z += Mathf.Cos(rotate_angle) * radius;

		transform.localPosition = pos;

		Vector3 dir = origin - transform.position;
		dir.Normalize();
		transform.localRotation = Quaternion.LookRotation(dir);
	}
}

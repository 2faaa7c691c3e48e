using UnityEngine;

/// <summary>
/// Beam of the ghost's laser shot (Enemy_Ghost, Boss_Nightmare); the beam model is one unit
/// across and one unit long along its z axis.
/// </summary>
public class Eff_Ghost_Laser : MonoBehaviour
{
	/// <summary>
	/// Lays the beam from position along direction, radius wide and length long. The callers'
	/// hit tests read the beam back from transform.position and transform.forward.
	/// </summary>
	public void SetInfo(Vector3 position, Vector3 direction, float radius, float length)
	{
		transform.position = position;
		transform.rotation = Quaternion.LookRotation(direction);
		transform.localScale = new Vector3(radius * 2f, radius * 2f, length);
	}
}

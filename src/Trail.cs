using UnityEngine;

/// <summary>
/// Trail on the "Trail" child of a bullet. When the bullet ends, OnEndTrail leaves the trail in
/// place to fade out on its own and destroys it after that.
/// </summary>
public class Trail : MonoBehaviour
{
	/// <summary>
	/// Width of the trail; Bullet_Plazma scales it by the charge of the shot.
	/// </summary>
	public float defaultWidth = 1f;

	float m_fade_time = 0.5f;
	bool m_is_ended;

	/// <summary>
	/// Bullets call it when SCENE removes them and again from their OnDestroy; only the first call
	/// counts.
	/// </summary>
	public void OnEndTrail()
	{
		if (m_is_ended)
		{
			return;
		}

		m_is_ended = true;

		transform.parent = null;
		GameObject.Destroy(gameObject, m_fade_time);
	}
}

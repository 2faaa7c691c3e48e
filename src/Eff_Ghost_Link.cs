using UnityEngine;

/// <summary>
/// Link from the ghost's hand to the player (Enemy_Ghost's LINK ability); the link model is one
/// unit long along its z axis.
/// </summary>
public class Eff_Ghost_Link : MonoBehaviour
{
	bool m_is_started;

	/// <summary>
	/// Called every frame once the ghost has moved the link to its hand: the first call starts
	/// its particles, and each call stretches the link from there to the player.
	/// </summary>
	public void Bind()
	{
		if (!m_is_started)
		{
			m_is_started = true;

			foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
			{
				particle.Play();
			}
		}

		Vector3 to_player = SCENE.player.transform.position - transform.position;
		transform.rotation = Quaternion.LookRotation(to_player);
		transform.localScale = new Vector3(1f, 1f, to_player.magnitude);
	}
}

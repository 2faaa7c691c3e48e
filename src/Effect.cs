using UnityEngine;

/// <summary>
/// Controller on each particle effect prefab; it drives the ParticleSystems on it and under it.
/// EFF plays it, ticks it with Process and destroys it once IsAlive turns false: with a duration
/// (SetDuration above 0) when that time has run out, without one when its particles are done
/// (looping ones never are; an effect with no particles at all lasts until it is stopped).
/// Stop(false) stops the emission and lets the particles already out live on, Stop(true) ends the
/// effect at once.
/// </summary>
public class Effect : MonoBehaviour
{
	float m_duration;
	float m_elapsed_time;
	bool m_is_stopped;
	bool m_is_cleared;
	float m_stream_speed_scale;
	Transform m_parent_position;

	/// <summary>
	/// 0 or less: no time limit.
	/// </summary>
	public void SetDuration(float duration)
	{
		m_duration = duration;
	}

	public void Play()
	{
		m_elapsed_time = 0f;
		m_is_stopped = false;
		m_is_cleared = false;

		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
		{
			particle.Play();
		}
	}

	/// <summary>
	/// The stopped effect is handed to EFF, which destroys it once it is done, so one made by
	/// EFF.CreateEffect (never queued) does not stay behind; RemoveEffect first keeps a queued one
	/// from being queued twice.
	/// </summary>
	public void Stop(bool immediate)
	{
		m_is_stopped = true;
		m_is_cleared = immediate;

		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
		{
			particle.Stop();
		}

		EFF.RemoveEffect(this);
		EFF.AddQueue(this);
	}

	/// <summary>
	/// Plays the particles faster or slower, e.g. 2 runs them at double speed.
	/// </summary>
	public void SetTimeScale(float scale)
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
		{
			particle.playbackSpeed = scale;
		}
	}

	/// <summary>
	/// The tunnel streams toward the player at PLAYER.speed; an effect left in it drifts back
	/// with that stream at this part of its speed (0, the default, stays in place; 1 moves with
	/// the tunnel walls).
	/// </summary>
	public void SetStreamSpeedScale(float scale)
	{
		m_stream_speed_scale = scale;
	}

	/// <summary>
	/// Keeps the effect on the parent's position without parenting it, until the parent is
	/// destroyed.
	/// </summary>
	public void SetParentPosition(Transform parent)
	{
		m_parent_position = parent;
		transform.position = parent.position;
	}

	public void Process(float deltaTime)
	{
		m_elapsed_time += deltaTime;

		if (m_parent_position != null)
		{
			transform.position = m_parent_position.position;
		}
		else if (m_stream_speed_scale != 0f)
		{
			Vector3 position = transform.position;
			position.z -= PLAYER.speed * m_stream_speed_scale * deltaTime;
			transform.position = position;
		}
	}

	public bool IsAlive
	{
		get
		{
			if (m_is_cleared)
			{
				return false;
			}

			if (m_duration > 0f)
			{
				if (m_elapsed_time >= m_duration)
				{
					return false;
				}

				if (!m_is_stopped)
				{
					return true;
				}
			}

			// No time limit, or stopped: the particles decide.
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
			if (particles.Length == 0)
			{
				return !m_is_stopped;
			}

			foreach (ParticleSystem particle in particles)
			{
				if (particle.IsAlive())
				{
					return true;
				}
			}

			return false;
		}
	}

	public void Destroy()
	{
		GameObject.Destroy(gameObject);
	}
}

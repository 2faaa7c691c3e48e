using UnityEngine;

namespace INST
{
	/// <summary>
	/// One wave of the current stage. STAGE activates it once the travelled distance reaches
	/// Position; from then on it spawns its count enemies, the first at once and the next ones
	/// every tick seconds, each with the wave's ability and item reward.
	/// </summary>
	public class StageWave
	{
		INFO.WaveInfo m_info;

		/// <summary>
		/// Set by OnActive; STAGE activates a wave only once.
		/// </summary>
		public bool is_activated;

		int m_spawned_count;
		float m_elapsed_time;

		/// <summary>
		/// Travelled distance at which the wave starts.
		/// </summary>
		public float Position
		{
			get { return m_info.position; }
		}

		public void Init(INFO.WaveInfo info)
		{
			m_info = info;
			is_activated = false;
			m_spawned_count = 0;
			m_elapsed_time = 0f;
		}

		public void OnActive()
		{
			is_activated = true;
			m_elapsed_time = 0f;

			Spawn();
		}

		/// <summary>
		/// STAGE calls this every frame for every wave; only an active wave with enemies left to
		/// spawn does anything.
		/// </summary>
		public void OnProgress(float deltaTime)
		{
			if (!is_activated)
			{
				return;
			}

			m_elapsed_time += deltaTime;

			while (m_spawned_count < m_info.count && m_elapsed_time >= m_info.tick)
			{
				m_elapsed_time -= m_info.tick;

				Spawn();
			}
		}

		/// <summary>
		/// Places the enemy as STAGE.CheckEmit places its own: anywhere across the tunnel, about
		/// 140 ahead. Ability and reward are given after CreateEnemy, whose bind clears them; a
		/// boss starts the boss phase from its own bind.
		/// </summary>
		void Spawn()
		{
			if (m_spawned_count >= m_info.count)
			{
				return;
			}

			m_spawned_count++;

			Vector3 pos = new Vector3(Random.Range(-DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius),
			                          Random.Range(-0.3f, 0.3f),
			                          140.0f + Random.Range(-10.0f, 10.0f));

			Object_Enemy enemy = SCENE.CreateEnemy(m_info.enemy_key, pos);

			// An enemy key missing from the table creates nothing.
			if (enemy == null)
			{
				return;
			}

			if (!string.IsNullOrEmpty(m_info.ability_key))
			{
				enemy.BindAbility(m_info.ability_key, m_info.ability_level);
			}

			if (m_info.reward != null)
			{
				enemy.BindReward(m_info.reward);
			}
		}
	}
}

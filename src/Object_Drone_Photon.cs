/*
 * Spins a child named Guider at a speed that pulses over each cooldown and, outside the lobby,
 * enlarges it during the second half. When the cooldown completes the timer resets and, unless the
 * player is the lobby model, a bullet is fired forward from 4 units behind the model.
 */
using UnityEngine;

public class Object_Drone_Photon : Object_Drone
{
	private float m_elapsed_shot_time = 0.0f;

	private Transform m_guider;

	protected override void OnCreate()
	{
		base.OnCreate();

		m_guider = m_model.FindChild("Guider");
	}

	protected override void CheckOnProcess(float deltaTime)
	{
		m_elapsed_shot_time += deltaTime;

		float t = Mathf.Clamp01(m_elapsed_shot_time / m_info.Info.cooltime);
		
		const float c_shot_condition = 0.8f;
		// At t 0 range is 1 and spin is 1080; at t 0.5 range is 0.6 and spin 1080 * 0.36 = 388.8.
		float range = Mathf.Sin((t + 0.25f) * 2 * Mathf.PI) * (1.0f - c_shot_condition) + c_shot_condition;
		float spin_speed = 1080.0f * Mathf.Pow(range, 2);
		m_guider.transform.Rotate(Vector3.up, deltaTime * spin_speed);
		
		if (!MANAGER.IsLobby)
		{
			// Stays 1.25 until t 0.5, then grows to 2.25 at t 1.
			float scale_value = 1.25f + Mathf.Clamp01(t - 0.5f) * 2.0f;
			m_guider.transform.localScale = Vector3.one * scale_value;
		}
		
		if (t >= 1.0f)
		{
			m_elapsed_shot_time = 0.0f;

			if (SCENE.player.Is_LobbyModel)
			{
				m_elapsed_shot_time = 0.0f;

				return;
			}

			Vector3 pos = m_model.position;
			pos.z -= 4.0f;
			Vector3 dir = Vector3.forward;
			float bullet_speed = 100.0f;
			SCENE.ShotBullet(TYPE.BULLET_DRONE_ROCKET, "Bullet_Drone_Photon", pos, dir, bullet_speed);

			SOUND.PlaySound("Sound/Effect/Play/Drone/drone_photon", 0.75f);
		}
	}
}

/*
 * Charges one ready effect per launcher, one every cooldown divided by m_stalker_count, then fires
 * a volley of three homing bullets. Once fully charged, OnShot runs every frame until an enemy
 * within 80 is found, since the timer resets only on a shot. Volley targets are spread with
 * m_target_list, which excludes enemies already picked.
 */
using UnityEngine;
using System.Collections.Generic;

public class Object_Drone_Stalker : Object_Drone
{
	private float m_charge_time;
	private float m_elapsed_charge_time = 0.0f;

	private List<Transform> m_dummy_list = new List<Transform>();
	private List<GameObject> m_stalker_list = new List<GameObject>();

	private List<int> m_target_list = new List<int>();

	private int m_stalker_count = 3;

	protected override void OnCreate()
	{
		base.OnCreate();

		Transform t_1 = m_model.FindChild("Launcher_1").FindChild("Dummy_Shot");
		Transform t_2 = m_model.FindChild("Launcher_2").FindChild("Dummy_Shot");
		Transform t_3 = m_model.FindChild("Launcher_3").FindChild("Dummy_Shot");

		m_dummy_list.Add(t_1);
		m_dummy_list.Add(t_2);
		m_dummy_list.Add(t_3);
	}

	protected override void OnBindInfo()
	{
		// With cooltime 6 each of the three charges takes 2 seconds.
		m_charge_time = m_info.Info.cooltime / m_stalker_count;
	}

	protected override void CheckOnProcess(float deltaTime)
	{
		m_model.transform.Rotate(Vector3.forward, 90.0f * deltaTime);
		
		if (SCENE.player.Is_LobbyModel)
		{
			return;
		}

		m_elapsed_charge_time += deltaTime;
		
		if (m_elapsed_charge_time >= m_charge_time)
		{
			if (m_stalker_list.Count >= m_stalker_count)
			{
				OnShot();
			}
			else
			{
				OnBeginCharge();
			}			
		}
	}

	private void OnBeginCharge()
	{
		m_elapsed_charge_time = 0.0f;
		
		// The charge count indexes m_dummy_list, which holds three launchers, so a larger
		// m_stalker_count needs matching launchers.
		int index = m_stalker_list.Count;

		GameObject effect = EFF.CreateEffectObject("Particle/Drone/Eff_Stalker_Ready", m_dummy_list[index]);
		m_stalker_list.Add(effect);
	}

	private void Clear()
	{
		for (int i = 0; i < m_stalker_list.Count; i++)
		{
			Destroy( m_stalker_list[i] );
		}

		m_stalker_list.Clear();
	}

	private void OnShot()
	{
		m_target_list.Clear();
		
		Object_Enemy target = SCENE.GetNearestEnemy(this.transform.position, 80.0f, m_target_list);

		if (target != null)
		{
			m_elapsed_charge_time = 0.0f;

			for (int i = 0; i < 3; ++i)
			{
				// Destroys the charge effects on the first pass; later passes find an empty list.
				Clear();

				Vector3 pos = this.transform.position;
				Vector3 dir = Vector3.forward;
				float bullet_speed = 75.0f;

				Bullet_Drone_Stalker bullet = (Bullet_Drone_Stalker)SCENE.ShotBullet(TYPE.BULLET_DRONE_STALKER, "Bullet_Drone_Stalker", pos, dir, bullet_speed);
				if (bullet != null)
				{
					bullet.SetTarget(target.UID);
				}

				m_target_list.Add(target.UID);

				// Sound delays are 0, 0.3 and 0.6 seconds for the three bullets.
				SOUND.PlaySoundDelayed("Sound/Effect/Play/Drone/drone_stalker", 0.5f, false, null, i * 0.3f);

				// The next bullet takes the nearest enemy not yet targeted, or this one again.
				Object_Enemy next_target = SCENE.GetNearestEnemy(this.transform.position, 100.0f, m_target_list);

				if (next_target != null)
				{
					target = next_target;
				}
			}

			Clear();
		}
	}
}

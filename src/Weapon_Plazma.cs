/*
 * A charge-and-release weapon. Holding the button grows m_power_ratio from 0 to 1 while draining
 * energy each tick, with an aim effect and charge sounds at the muzzle. Releasing, or losing the
 * ability to shoot, fires one plazma bullet whose strength follows the charge, then clears the
 * effect, sound and ratio. GetCastingRatio exposes the charge as a 0 to 1 value.
 */
using UnityEngine;

public class Weapon_Plazma : IWeapon
{
	private float m_cost_gathering_in_second = 1.0f;
	private float m_aimspeed_scale = 1.0f;
	private float m_power_ratio;
	private float m_total_cost;
	private Effect m_eff_aim;
	private AudioSource m_sound_chargeup;
	private string m_last_sound_name = string.Empty;
	private bool m_is_accelerator;
	private bool m_is_shock;
	private bool m_is_power_aim;

	protected override void OnBind()
	{
		m_last_shot_time = 0.0f;

		if (m_dummy_upper != null)
		{
			transform.parent = m_dummy_upper;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}

		//index 0
		m_is_accelerator = m_weapon.GetAddonState(0) == INFO.ADDON_STATE.HAVE;
		m_is_shock = m_weapon.GetAddonState(1) == INFO.ADDON_STATE.HAVE;
		// Addon 0 speeds charging by its arg_1, and addon 1 shows the shock particles on the aim
		// effect.
		m_aimspeed_scale = m_is_accelerator ? m_weapon.Info.addons[0].arg_1 : 1.0f;

		m_total_cost = m_weapon.TotalEnergyCost;
		// Charge rate is in energy per second. A cost of 2 per 0.5 s tick with scale 1 gives 4, so
		// with a total cost of 20 the charge rises by 0.2 per second and fills in 5 s.
		m_cost_gathering_in_second = m_weapon.EnergyCost / m_weapon.Property.tick * m_aimspeed_scale;
	}

	protected override void OnDestroy()
	{
		if(m_sound_chargeup != null)
		{
			m_last_sound_name = string.Empty;
			m_sound_chargeup.Stop();
			m_sound_chargeup = null;
		}
	}

	public override float GetCastingRatio()
	{
		return Mathf.Clamp01(m_power_ratio);
	}

	public override string GetCastingTitle()
	{
		return "Charging";
	}
	
	protected override void OnSelect()
	{
		gameObject.SetActive(true);
		m_power_ratio = 0;
	}
	
	protected override void OnDeselect()
	{
		// A charge still held is dropped: its aim effect and charge sound stop, and energy
		// regeneration is no longer halved.
		if(m_eff_aim != null)
		{
			m_eff_aim.Stop(true);
			m_eff_aim = null;
		}
		OnDestroy();
		PLAYER.energy_regen_scale = 1.0f;
		gameObject.SetActive(false);
	}
	
	protected override void OnProcess(float deltaTime)
	{
		if(gameObject.activeSelf == false)
		{
			return;
		}

		// A held charge is fired as soon as shooting is disabled.
		if(PLAYER.IsEnable_Shot == false && m_power_ratio > 0)
		{
			OnPressEnd();
		}
	}

	public override void OnPress(Vector3 direction, float deltaTime)
	{
		// Charging needs at least twice the per-tick cost. Below that the press does nothing, and
		// the charge held so far is kept.
		if(PLAYER.energy >= m_weapon.EnergyCost * 2)
		{
			SetDirection(direction);
			this.transform.localRotation = m_rot;

			// The first frame of a charge pays one cost up front, and regeneration is halved only
			// once the charge is full.
			if (m_power_ratio == 0)
			{
				PLAYER.energy -= m_weapon.EnergyCost;
			}

			if (m_power_ratio >= 1)
			{
				PLAYER.energy_regen_scale = 0.5f;
			}
			else
			{
				PLAYER.energy_regen_scale = 1.0f;
			}

			float increase = m_cost_gathering_in_second * deltaTime / m_total_cost;
			m_power_ratio = Mathf.Min(1, m_power_ratio + increase);

			if (m_last_shot_time >= m_weapon.Property.tick && m_power_ratio < 1.0f)
			{
				m_last_shot_time = 0.0f;
				PLAYER.energy -= m_weapon.EnergyCost;

				if(m_eff_aim == null)
				{
					string eff_name = "Particle/Weapon/Eff_Plazma_Aim";
					if(PLAYER.IsActive_OverPower)
					{
						eff_name = "Particle/Weapon/Eff_Plazma_Aim_P";
					}

					// The over-power state at the moment the aim effect starts decides whether the
					// released bullet uses the _P prefab.
					m_is_power_aim = PLAYER.IsActive_OverPower;
					Vector3 shot_position = m_dummy_shot.position;
					m_eff_aim = EFF.PlayEffect(eff_name, shot_position);
					m_eff_aim.transform.parent = transform;
					m_eff_aim.transform.localRotation = Quaternion.identity;
					if(m_is_accelerator)
					{
						m_eff_aim.SetTimeScale(m_aimspeed_scale);
					}

					Transform shock = m_eff_aim.transform.FindChild("Particle_Shock");
					shock.gameObject.SetActive(m_is_shock);

					if(m_sound_chargeup == null)
					{
						string sound_name = "weapon_plazma_chargeup";
						if(m_is_accelerator)
						{
							sound_name = "weapon_plazma_chargeup_fast";
						}
						PlayChargeSound( sound_name, false);
					}
				}
			}

			// 힘이 다 모였을시 잠시 소리 루프.
			string sound_name_max_loop = "weapon_plazma_max_loop";
			// The max loop replaces the charge-up sound once that sound ends or the charge is
			// full. m_last_sound_name keeps the loop from restarting each frame.
			if(sound_name_max_loop != m_last_sound_name)
			{
				if(m_sound_chargeup != null)
				{
					if(m_sound_chargeup.isPlaying == false || m_power_ratio >= 1)
					{
						PlayChargeSound( sound_name_max_loop, true);
					}
				}
			}
		}
	}

	void PlayChargeSound( string sound_name, bool is_loop)
	{
		if(m_sound_chargeup != null)
		{
			m_sound_chargeup.Stop();
			m_sound_chargeup = null;
		}
		m_last_sound_name = sound_name;
		m_sound_chargeup = SOUND.PlaySound("Sound/Effect/Play/Weapon/" + m_last_sound_name, 0.75f, is_loop);
	}
	
	public override void OnPressEnd()
	{
		if(m_power_ratio > 0)
		{
			m_last_shot_time = 0.0f;
			ReleaseShot();
		}

		PLAYER.energy_regen_scale = 1.0f;
	}

	void ReleaseShot()
	{
		// 총알 발사.
		Vector3 shot_position = m_dummy_shot.position;
		
		Effect eff = EFF.PlayEffect("Particle/Weapon/Eff_Plazma_Shot", shot_position, Quaternion.identity, 3.0f);
		eff.transform.position = shot_position;
		eff.transform.forward = m_direction;
		eff.SetStreamSpeedScale(0.1f);

		// Released strength runs from 0.15 at no charge to 1 at full charge; half charge gives
		// 0.575.
		PLAYER.CurrentWeapon.ratio = 0.15f + 0.85f * m_power_ratio;
		string prefab_name = "Bullet_Plazma";
		if(m_is_power_aim)
		{
			prefab_name += "_P";
		}
		SCENE.ShotBullet(ISceneObject.TYPE.BULLET_PLAZMA, prefab_name, shot_position, m_direction, m_weapon.Property.speed);

		// 사운드 플레이.
		SOUND.PlaySound("Sound/Effect/Play/Weapon/weapon_plazma", 0.75f, false);

		if(m_eff_aim != null)
		{
			m_eff_aim.Stop(true);
			m_eff_aim = null;
		}

		if(m_sound_chargeup != null)
		{
			m_last_sound_name = string.Empty;
			m_sound_chargeup.Stop();
			m_sound_chargeup = null;
		}

		m_power_ratio = 0;
	}
}

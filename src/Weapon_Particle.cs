/*
 * A rapid-fire weapon that shoots only while pressed. Each OnPress aims the weapon; once the tick
 * interval has passed and energy covers the cost, it spends that energy and fires a particle
 * bullet with a sound. OnProcess does nothing, so no shot happens between presses.
 */
using UnityEngine;

public class Weapon_Particle : IWeapon
{
	private Transform m_dummy_shot_1;
	private Transform m_dummy_shot_2;

	private int m_shot_index = 0;

	protected override void OnBind()
	{
		m_dummy_shot_1 = transform.FindChild("Dummy_Shot_1");
		m_dummy_shot_2 = transform.FindChild("Dummy_Shot_2");

		if (m_dummy_forward != null)
		{
			transform.parent = m_dummy_forward;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
	}

	protected override void OnSelect()
	{
		gameObject.SetActive(true);
	}
	
	protected override void OnDeselect()
	{
		OnPressEnd();
		gameObject.SetActive(false);
	}
	
	protected override void OnProcess(float deltaTime)
	{
	}

	public override void OnPress(Vector3 direction, float deltaTime)
	{
		float energy_cost = m_weapon.EnergyCost;

		SetDirection(direction);

		if (m_last_shot_time >= m_weapon.Property.tick && PLAYER.energy >= energy_cost)
		{
			m_last_shot_time = 0.0f;
			PLAYER.energy -= energy_cost;

			this.transform.localRotation = m_rot;

			Vector3 shot_position = m_dummy_shot_1.position;
			// Shots alternate muzzles: even counts use Dummy_Shot_2 and odd counts use
			// Dummy_Shot_1, so the first shot comes from Dummy_Shot_2.
			if(m_shot_index%2 == 0)
			{
				shot_position = m_dummy_shot_2.position;
			}
			string prefab_name = "Bullet_Particle";
			SCENE.ShotBullet(ISceneObject.TYPE.BULLET_PARTICLE, prefab_name, shot_position, m_direction, m_weapon.Property.speed);

			// 사운드 플레이.
			SOUND.PlaySound("Sound/Effect/Play/Weapon/weapon_particle", 0.3f, false);
			++m_shot_index;
		}
	}
}

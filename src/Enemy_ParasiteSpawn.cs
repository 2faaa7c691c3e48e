/*
 * Runs a passive child enemy: each bind sets its model to quarter scale and its m_speed_x to a
 * random value in [−2, 2], each frame reapplies the scale, and hits and death trigger nothing.
 */
using UnityEngine;


public class Enemy_ParasiteSpawn : Object_Enemy
{
	private Vector3 m_base_scale = Vector3.one;
	private Vector3 m_scale_offset = Vector3.one;
	
	public Enemy_ParasiteSpawn() : base()
	{
	}
	
	protected override void OnEnemyBind()
	{
		m_base_scale = Vector3.one * 0.25f;
		m_speed_x = Random.Range(-2.0f, 2.0f);
	}
	
	protected override void OnEnemyProcess( float deltaTime )
	{
		Vector3 base_scale = m_base_scale;
		base_scale.x *= m_scale_offset.x;
		base_scale.y *= m_scale_offset.y;
		base_scale.z *= m_scale_offset.z;
		m_model.localScale = base_scale;
	}
	
	protected override void OnEnemyHit()
	{
	}
	
	protected override void OnEnemyDead()
	{
	}
}

/*
 * Base for drones that circle the player. Each frame the root snaps to the player's position and
 * the model moves along an ellipse around it, then the subclass CheckOnProcess hook runs. SetInfo
 * must supply the slot index, slot count and drone data before the first frame.
 */
using UnityEngine;

public class Object_Drone : ISceneObject
{
	protected Transform m_model;
	protected float m_elapsed_time;

	float m_angle_speed = 160.0f;

	protected float m_radius_x = 0.7f;
	protected float m_radius_y = 0.4f;
	protected float m_offset_z = -0.5f;

	protected int m_index;
	protected int m_count;
	protected INST.Drone m_info;

	protected Vector3 m_offset = Vector3.zero;

	protected override void OnCreate()
	{
		m_type = TYPE.DRONE;

		m_model = transform.FindChild( "Model" );
	}

	public void SetInfo( int index, int count, INST.Drone info)
	{
		m_index = index;
		m_count = count;

		m_info = info;

		OnBindInfo();
	}

	protected override void OnProcess( float deltaTime )
	{
		m_elapsed_time += deltaTime;

		if( SCENE.player != null )
		{
			transform.position = SCENE.player.transform.position;
		}



		// Drones share the circle evenly: with 3 drones, index 1 starts 120° ahead. At 160°/s a
		// lap takes 2.25 s, on a 0.7 by 0.4 ellipse at z -0.5.
		float parts = 360.0f / m_count;
		float angle = m_index * parts;

		float t = Mathf.Deg2Rad * ( m_elapsed_time * m_angle_speed + angle );


		float x_pos = Mathf.Sin( t ) * m_radius_x;
		float y_pos = Mathf.Cos( t ) * m_radius_y;

		Vector3 position = Vector3.zero;
		position.x += x_pos;
		position.y += y_pos;


		position.z += m_offset_z;

		m_model.localPosition = position;

		// 끝
		CheckOnProcess( deltaTime );
	}


	protected virtual void OnBindInfo() {}

	protected virtual void CheckOnProcess( float deltaTime ) { }


	// 무언가 타격을 했다 
	public virtual void CheckOnHit() { }

	// 무언가 아이템을 획득 했다.  
	public virtual void CheckOnGetItem( INFO.ITEM_TYPE type, int value ) { }

	// 아이템 보상 처리.
	public virtual void OnPlayReward() { }
}

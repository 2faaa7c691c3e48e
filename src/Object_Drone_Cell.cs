/*
 * Drone that raises the reward cell count by its value in percent and shows an effect when a cell
 * is picked up.
 */
using UnityEngine;

public class Object_Drone_Cell : Object_Drone
{
	protected override void CheckOnProcess( float deltaTime )
	{
	}

	// 보상으로 획득한 셀 개수를 증가 시켜준다.
	public override void OnPlayReward()
	{
		// For example, value 20 gives rate 1.2, so 150 cells become 180; the product is truncated
		// to an int.
		float rate = 1.0f + m_info.GetValue()*0.01f;

		int origin_cell = ( int )( PLAY.Cell.Value * rate );

		PLAY.Cell.Base = origin_cell;
	}

	public override void CheckOnGetItem( INFO.ITEM_TYPE type, int value )
	{
		if( type == INFO.ITEM_TYPE.CELL )
		{
			// 이펙트 생성 
			EFF.CreateEffectObject( "Particle/Drone/Eff_Drone_Cell_Get", m_model.transform, 2 );
		}
	}
}

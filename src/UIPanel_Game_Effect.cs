/*
 * Game effect layer that registers itself and exposes its _Group and _Group_Gauge child transforms
 * through GetRoot and GetRootGauge.
 */
using UnityEngine;

public class UIPanel_Game_Effect : IPanel
{
	Transform m_group;
    Transform m_group_gauge;

    protected override void OnStart()
    {
        // Both roots are looked up in OnStart, so the getters return null until it has run.
        m_group = transform.FindChild( "_Group" );
        m_group_gauge = transform.FindChild( "_Group_Gauge" );

		UI.AddPanel( this );
		SetVisible( true, false );
    }

    public Transform GetRoot()
    {
        return m_group;
    }
    public Transform GetRootGauge()
    {
        return m_group_gauge;
    }
}

/*
 * Walks the player through a play tutorial of eight guide pages, showing one at a time according
 * to m_guide_index. Once fade-in finishes the game is paused by setting Time.timeScale to 0. Each
 * Next press advances a page, and pressing past the last page restores Time.timeScale to 1 and
 * hides the panel.
 */
using UnityEngine;

public class Panel_Guide_Play : IPanel
{
    UnityEngine.GameObject m_group_begin;
    UnityEngine.GameObject m_group_end;
    UnityEngine.GameObject m_group_move;
    UnityEngine.GameObject m_group_shot;
    UnityEngine.GameObject m_group_weaponselect;
    UnityEngine.GameObject m_group_miss;
    UnityEngine.GameObject m_group_battery;
    UnityEngine.GameObject m_group_energy;

    /// <summary>
    /// Page shown, from 0 to 7, in this order: begin, move, shot, weapon select, miss, battery,
    /// energy, end.
    /// </summary>
    int m_guide_index;

	protected override void OnStart()
	{
		UI.AddPanel( this );
        BindUI();

        EnableFade( 0.3f, 0.3f );
        SetVisible( true, true );
        m_guide_index = 0;
    }

    void BindUI()
    {
        m_group_begin = transform.FindChild( "Guide_Begin" ).gameObject;
        m_group_end = transform.FindChild( "Guide_End" ).gameObject;
        m_group_move = transform.FindChild( "Guide_Move" ).gameObject;
        m_group_shot = transform.FindChild( "Guide_Shot" ).gameObject;
        m_group_weaponselect = transform.FindChild( "Guide_WeaponSelect" ).gameObject;
        m_group_miss = transform.FindChild( "Guide_Miss" ).gameObject;
        m_group_battery = transform.FindChild( "Guide_Battery" ).gameObject;
        m_group_energy = transform.FindChild( "Guide_Energy" ).gameObject;
    }

    protected override void OnInvalidate()
    {
        m_group_begin.SetActive( m_guide_index == 0 );
        m_group_move.SetActive( m_guide_index == 1 );
        m_group_shot.SetActive( m_guide_index == 2 );
        m_group_weaponselect.SetActive( m_guide_index == 3 );
        m_group_miss.SetActive( m_guide_index == 4 );
        m_group_battery.SetActive( m_guide_index == 5 );
        m_group_energy.SetActive( m_guide_index == 6 );
        m_group_end.SetActive( m_guide_index == 7 );
    }

    protected override void OnOpen()
	{
    }

    protected override void OnFadeIn( float ratio )
    {
        base.OnFadeIn( ratio );
        // The pause waits until fade-in reports a ratio of exactly 1.
        if( ratio == 1.0f )
        {
            Time.timeScale = 0.0f;
        }
    }

    protected override void OnClose()
	{
	}

	public void OnButton_Next()
	{
        SOUND.PlaySound( "Sound/Effect/UI/space-chirp1" );
        m_guide_index++;
        // 8 is one past the end page. Time scale must be restored here or the game would stay
        // frozen after the guide closes; the return skips Invalidate.
        if( m_guide_index >= 8 )
        {
            Time.timeScale = 1.0f;
            SetVisible( false, false );
            return;
        }
        Invalidate();
	}
}

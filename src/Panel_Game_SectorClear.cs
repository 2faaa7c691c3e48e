/*
 * Runs the end-of-sector result panel. During fade-in the title slides down and the info group
 * slides in from the left. After that, OnUpdate steps through phases: the rank sprite pops in, the
 * score bonus counts up from zero, then the cell bonus counts up, and the panel rests in an idle
 * delay. BindInfo has to supply the totals before the counting phases run, because they lerp
 * toward m_total_bonus_score and m_total_bonus_cell. The counted values are written into
 * PLAY.score_bonus and PLAY.cell_bonus every frame.
 */
using UnityEngine;

public class Panel_Game_SectorClear : IPanel
{
    Transform m_group_title;
    Transform m_group_info;

    Vector3 m_title_pos_hide;
    Vector3 m_title_pos;
    Vector3 m_info_pos_hide;
    Vector3 m_info_pos;
    
    UILabel m_label_title_clear;
    UILabel m_label_title_fail;

    UILabel m_label_score;
	UILabel m_label_cell;
    UISprite m_sprite_rank;
    UILabel m_label_perfect_bonus;

    int m_total_bonus_score;
    int m_total_bonus_cell;
    /// <summary>
    /// Length in seconds of each count-up phase; with 1.5, a bonus total of 3000 shows 1000 after
    /// 0.5 seconds.
    /// </summary>
    float m_playtime_score = 1.5f;
    float m_playtime_cell = 1.5f;

    /// <summary>
    /// Phases run in the order declared. OnFadeIn leaves FADEIN, OnUpdate advances the rest, and
    /// DELAY has no exit, so the panel stays there.
    /// </summary>
    enum PHASE
    {
        FADEIN,
        SPRITE_IN,
        BONUS_SCORE,
        BONUS_CELL,
        DELAY,
    }

    PHASE m_phase;
    /// <summary>
    /// Seconds spent in the current phase; ChangePhase resets it so each phase's ratio starts at 0.
    /// </summary>
    float m_elapsed_phasetime;

    protected override void OnAwake()
    {
        BindUI();
    }

	protected override void OnStart()
	{
		UI.AddPanel( this );
		EnableFade( 0.5f, 0.3f );
        SetVisible( true, true );
	}

    void BindUI()
	{
        m_group_title = transform.FindChild( "Group_Title" );
        m_group_info = transform.FindChild( "Group_Info" );

        m_title_pos = m_group_title.localPosition;
        m_label_title_clear = m_group_title.FindChild( "Label_Title_Clear" ).GetComponent<UILabel>();
        m_label_title_fail = m_group_title.FindChild( "Label_Title_Fail" ).GetComponent<UILabel>();

        m_info_pos = m_group_info.localPosition;
        // Hidden positions start as copies of the rest positions and are then offset 1000 units up
        // for the title and 1500 units left for the info group, giving the slide-in start points.
        m_title_pos_hide = m_title_pos;
        m_info_pos_hide = m_info_pos;

        m_title_pos_hide.y += 1000;
        m_info_pos_hide.x -= 1500;

		m_label_score = m_group_info.FindChild( "Label_Score_Bonus" ).GetComponent<UILabel>();
		m_label_cell = m_group_info.FindChild( "Label_Cell_Bonus" ).GetComponent<UILabel>();

        m_sprite_rank = m_group_info.FindChild( "Sprite_Rank" ).GetComponent<UISprite>();
        m_label_perfect_bonus = m_group_info.FindChild("Label_Perfect_Bonus").GetComponent<UILabel>();

        m_label_perfect_bonus.gameObject.SetActive(false);
	}

	protected override void OnOpen()
	{
		// Each opening resets and hides the counters and rank so the reveal replays from zero.
		m_label_score.text = "0";
		m_label_cell.text = "0";
        m_sprite_rank.enabled = false;
		m_label_score.enabled = false;
		m_label_cell.enabled = false;

        ChangePhase( PHASE.FADEIN );
        SOUND.PlaySound("Sound/Effect/Play/sound_on_sector_clear");
	}
    
    protected override void OnFadeIn( float ratio )
    {
		// Alpha stays at 1, so the fade shows as movement rather than transparency.
		m_panel.alpha = 1.0f;

        // The title moves twice as fast as the info group: at ratio 0.5 the clamp already puts the
        // title home while the info group is halfway.
        m_group_title.localPosition = Vector3.Lerp( m_title_pos_hide, m_title_pos, Mathf.Clamp01( ratio * 2.0f ) );
		m_group_info.localPosition = Vector3.Lerp( m_info_pos_hide, m_info_pos, ratio );

		if( STAGE.IsStageEnd == true )
		{
			// Scale eases from 3 down to 1: ratio 0 gives 1+1*2=3, ratio 0.5 gives
			// 1+(1-0.0625)*2=2.875, and ratio 1 gives 1.
			float scale = 1 + ( 1.0f - Mathf.Pow( ratio, 4.0f ) ) * 2.0f;
			m_label_title_clear.transform.localScale = Vector3.one * scale;
			m_label_title_fail.transform.localScale = Vector3.one * scale;
		}

        // The rank sprite stays disabled until fade-in completes, then its pop-in phase begins.
        if( ratio >= 1.0f )
		{
            ChangePhase( PHASE.SPRITE_IN );
            m_sprite_rank.enabled = true;
        }
    }
    
    protected override void OnFadeOut( float ratio )
    {
        m_panel.alpha = 1.0f;

		// Squaring makes the exit start slow and speed up; at ratio 0.5 the groups have moved only
		// 25% of the way.
		ratio = Mathf.Pow( ratio, 2.0f );

		m_group_title.localPosition = Vector3.Lerp( m_title_pos, m_title_pos_hide, ratio );
		m_group_info.localPosition = Vector3.Lerp( m_info_pos, -m_info_pos_hide, ratio );
    }

	/// <summary>
	/// Shows the clear or the fail title from PLAY.is_clear_success, sets the rank sprite, and
	/// stores the totals the count-up phases aim for.
	/// </summary>
	public void BindInfo( int sector_index, string sprite_name, int bonus_score, int bonus_cell )
	{
		m_label_title_clear.gameObject.SetActive( PLAY.is_clear_success );
		m_label_title_fail.gameObject.SetActive( PLAY.is_clear_success == false );

		m_sprite_rank.spriteName = sprite_name;
		// Resizes the sprite to match the newly assigned sprite name.
		m_sprite_rank.MakePixelPerfect();

		m_total_bonus_score = bonus_score;
		m_total_bonus_cell = bonus_cell;

		m_label_perfect_bonus.gameObject.SetActive( false );
	}

    void ChangePhase( PHASE phase )
    {
        m_phase = phase;
        m_elapsed_phasetime = 0.0f;
    }

    protected override void OnUpdate()
    {
        float dt = Time.deltaTime;
        m_elapsed_phasetime += dt;

        if( m_phase == PHASE.SPRITE_IN )
        {
            // The pop-in lasts 0.5 seconds on the same 3-to-1 scale curve as the title. The sprite
            // is fully opaque after a quarter of that (0.125 s), while the perfect bonus label
            // fades in linearly over the whole phase.
            float ratio = Mathf.Clamp01( m_elapsed_phasetime / 0.5f );

            float scale = 1 + ( 1.0f - Mathf.Pow( ratio, 4.0f ) ) * 2.0f;
            m_sprite_rank.transform.localScale = Vector3.one * scale;
            m_sprite_rank.alpha = Mathf.Clamp01( ratio * 4.0f );
            m_label_perfect_bonus.alpha = ratio;

            if ( ratio >= 1.0f )
            {
                // The clear voice plays only on success; the sequence continues either way.
                if( PLAY.is_clear_success == true )
                    SOUND.PlayVoice( "voice_SectorClear", 2.0f );

                ChangePhase( PHASE.BONUS_SCORE );
                m_label_score.enabled = true;
            }
        }
        else
        if( m_phase == PHASE.BONUS_SCORE )
        {
            float ratio = Mathf.Clamp01( m_elapsed_phasetime / m_playtime_score );
            // The cast truncates, so a total of 1000 at ratio 0.3333 shows 333. Clamp01 guarantees
            // the last frame lands exactly on the total.
            PLAY.score_bonus = (int)Mathf.Lerp( 0, m_total_bonus_score, ratio );
            m_label_score.text = "+ " + STRING.ToNumberString( PLAY.score_bonus );

            if ( ratio >= 1.0f )
            {
                ChangePhase( PHASE.BONUS_CELL );
                m_label_cell.enabled = true;
            }
        }
        else
        if( m_phase == PHASE.BONUS_CELL )
        {
            float ratio = Mathf.Clamp01( m_elapsed_phasetime / m_playtime_cell );
            PLAY.cell_bonus = (int)Mathf.Lerp( 0, m_total_bonus_cell, ratio );
            m_label_cell.text = "+ " + STRING.ToNumberString( PLAY.cell_bonus );

            if ( ratio >= 1.0f )
            {
                // Runs only after both bonuses have reached their totals, and only once, since the
                // phase then moves to DELAY.
                PLAY.UpdatePlayReward();
                ChangePhase( PHASE.DELAY );
            }
        }
        else
        if( m_phase == PHASE.DELAY )
        {
        }
    }
}

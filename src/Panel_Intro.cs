/*
 * Pre-play panel that shows the current PLAY score and cell totals; closing it marks the play as
 * cancelled and returns to the lobby.
 */
using UnityEngine;

public class Panel_Intro : IPanel
{
	UILabel m_label_score;
	UILabel m_label_cell;

	protected override void OnStart()
	{
		UI.AddPanel( this );
		BindUI();

		EnableFade( 0.3f, 0.3f );
		SetVisible( true, true );
	}

	void BindUI() 
	{
		Transform group_score = transform.FindChild( "Group_Score" );
		m_label_score = group_score.FindChild( "Label_Score" ).GetComponent<UILabel>();
		m_label_cell = group_score.FindChild( "Label_Cell" ).GetComponent<UILabel>();
	}

	protected override void OnInvalidate()
	{
		// Both totals are read from PLAY and reformatted on every invalidate.
		m_label_score.text = STRING.ToNumberString( PLAY.Score.Value );
		m_label_cell.text = STRING.ToNumberString( PLAY.Cell.Value );
	}

    public override void OnButtonClose()
    {
        SetVisible( false, false );
        // The cancel flag is set before the scene switch begins.
        PLAY.is_cancel_play = true;
        MANAGER.SceneToLobby();
    }
}

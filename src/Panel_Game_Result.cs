/*
 * End-of-play screen showing a stage-clear or game-over title with the play's score and cells.
 * While fading in it slides its groups into place, and while fading out it closes two dark covers
 * over the screen; once closed it returns to the lobby.
 */
using UnityEngine;

public class Panel_Game_Result : IPanel
{
    // bind.
    private GameObject m_label_title_StageClear;
    private GameObject m_label_title_GameOver;
    private UILabel m_label_score;
    private UILabel m_label_cell;

    // transform.
    private Transform m_group_title;
    private Transform m_group_score;

    private Vector3 m_hidepos_title;
    private Vector3 m_hidepos_score;

    private Vector3 m_basepos_title;
    private Vector3 m_basepos_score;

    private Transform m_cover_left;
    private Transform m_cover_right;

    // Use this for initialization
    protected override void OnStart()
    {
        UI.AddPanel(this);
        BindUI();

        EnableFade(1f, 1f);
        SetVisible(true, true);
    }

    void BindUI()
    {
        m_group_title = this.transform.FindChild("Group_Title");
        m_label_title_StageClear = m_group_title.FindChild("Label_Title_StageClear").gameObject;
        m_label_title_GameOver = m_group_title.FindChild("Label_Title_GameOver").gameObject;
        // Both titles start hidden, so the choice made in OnInvalidate leaves exactly one of them
        // active.
        m_label_title_StageClear.SetActive(false);
        m_label_title_GameOver.SetActive(false);

        m_group_score = this.transform.FindChild("Group_Score");
        m_label_score = m_group_score.FindChild("Label_Score").GetComponent<UILabel>();
        m_label_cell = m_group_score.FindChild("Label_Cell").GetComponent<UILabel>();

        m_basepos_title = m_group_title.transform.localPosition;
        m_basepos_score = m_group_score.transform.localPosition;

        // The hide positions sit 2000 units above the title's base and 2000 units left of the
        // score's base, so at fade-in ratio 0 both groups are off screen and at ratio 1 they are
        // back at their base positions.
        m_hidepos_title = m_basepos_title; m_hidepos_title.y += 2000f;
        m_hidepos_score = m_basepos_score; m_hidepos_score.x -= 2000f;

        m_cover_left = this.transform.FindChild("Frame_Dark_Cover_Left");
        m_cover_right = this.transform.FindChild("Frame_Dark_Cover_Right");

        // The texts are filled during binding so the labels are set before the first fade-in
        // frame.
        OnInvalidate();
    }

    protected override void OnFadeIn(float ratio)
    {
        m_group_title.localPosition = Vector3.Lerp(m_hidepos_title, m_basepos_title, ratio);
        m_group_score.localPosition = Vector3.Lerp(m_hidepos_score, m_basepos_score, ratio);
    }

    protected override void OnFadeOut(float ratio)
    {
        // Alpha is held at 1 so the panel stays fully shown while the covers slide from -1000 and
        // +1000 to 0 and meet in the middle.
        m_panel.alpha = 1f;

        m_cover_left.localPosition = Vector3.Lerp(new Vector3(-1000f, 0, 0), Vector3.zero, ratio);
        m_cover_right.localPosition = Vector3.Lerp(new Vector3(+1000f, 0, 0), Vector3.zero, ratio);
    }

    protected override void OnClose()
    {
        SetHide(false);
        MANAGER.SceneToLobby();
    }

    protected override void OnInvalidate()
    {
        // STAGE.IsStageEnd picks the title: true shows Stage Clear, false shows Game Over.
        if (STAGE.IsStageEnd)
        {
            m_label_title_StageClear.SetActive(true);
        }
        else
        {
            m_label_title_GameOver.SetActive(true);
        }

        m_label_score.text = STRING.ToNumberString(PLAY.Score.Value);
        m_label_cell.text = STRING.ToNumberString(PLAY.Cell.Value);
    }
}

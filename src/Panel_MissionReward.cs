/*
 * Mission reward popup. BindInfo fills in the message, the required score, and the reward cell
 * count, and shows the unlock group only when the mission has an unlock type. Fade-in scales the
 * group with a sine-shaped overshoot.
 */
using UnityEngine;

public class Panel_MissionReward : IPanel
{
    Transform m_group;
    UILabel m_label_message;
    UILabel m_label_score;
    UILabel m_label_reward_cell;
    Group_Unlock m_group_unlock;

    bool m_is_init;

    protected override void OnStart()
    {
        UI.AddPanel(this);
        BindUI();
        EnableFade(0.5f, 0.15f);
        SetVisible(true, true);
    }

    void BindUI()
    {
        if (m_is_init == true)
            return;

        m_is_init = true;

        m_group = transform.FindChild("_Group");
        m_label_message = m_group.FindChild("Label_Message").GetComponent<UILabel>();
        m_label_score = m_group.FindChild("Label_Score").GetComponent<UILabel>();
        m_label_reward_cell = m_group.FindChild("Label_Reward").GetComponent<UILabel>();
        m_group_unlock = m_group.FindChild("Group_Unlock").GetComponent<Group_Unlock>();
    }

    protected override void OnFadeIn(float ratio)
    {
        m_panel.alpha = 1.0f;

        // The sine argument runs from -0.5π to π as ratio goes 0 to 1. Scale is 0.5 at ratio 0,
        // peaks at 1.5 at ratio 2/3, and settles at 1 at ratio 1.
        float scale = 1 + Mathf.Sin((ratio * 1.5f - 0.5f) * Mathf.PI) * 0.5f;
        m_group.localScale = Vector3.one * scale;
    }

    public void BindInfo(INFO.MissionInfo mission,INST.MissionProgress mission_progress)
    {
        BindUI();
        
        m_label_message.text = TEXT.Message[ "GET_REWARD_SCORE" ];
        // The required score comes from PLAYER.CurrentMission, not from the mission argument.
        m_label_score.text = STRING.ToNumberString(PLAYER.CurrentMission.require_score.Value);
        m_label_reward_cell.text = "x" + STRING.ToNumberString(mission.reward_cells.Value);

        // A null or empty unlock type hides the unlock group; otherwise the group is shown and
        // bound to this mission.
        if (mission.unlock_type == null || mission.unlock_type == string.Empty)
        {
            m_group_unlock.gameObject.SetActive( false );
        }
        else
        {
            m_group_unlock.gameObject.SetActive( true );
            m_group_unlock.BindMissionInfo(mission);
        }
    }
}

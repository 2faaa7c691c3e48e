/*
 * Shows the current mission's score objective and cell reward, with an unlock reward when the
 * mission has one, or an all-clear group when there is no current mission. The children are found
 * once in Awake; OnInvalidate reads PLAYER.CurrentMission and sets what is visible. The same swipe
 * as the other lobby groups pages the lobby main panel or eases the group back to x 0.
 */
using UnityEngine;

public class Lobby_Group_Mission : MonoBehaviour
{
    // bd.
    private GameObject m_group_allclear;
    private Transform m_group_objective;
    private UILabel m_label_objective;

    private Transform m_group_reward;
    private Transform m_group_cells;
    private UILabel m_label_reward_cell;
    private Group_Unlock m_group_unlock;

    private float m_pos_x = 0f;
    private Vector2 m_pressed_pos = Vector2.zero;
    private float m_drag_sensitivity = 30f;

    void Awake()
    {
        BindUI();
    }

    void Start()
    {
    }

    /// <summary>
    /// The prefab must hold each child named here; a missing one stops Awake with an exception.
    /// </summary>
    void BindUI()
    {
        var group_allclear = this.transform.FindChild("Group_AllClear");
        m_group_allclear = group_allclear.gameObject;

        m_group_objective = this.transform.FindChild("Group_Objective");
        m_label_objective = m_group_objective.FindChild("Label_Objective_Value").GetComponent<UILabel>();

        m_group_reward = this.transform.FindChild("Group_Reward");
        m_group_cells = m_group_reward.FindChild("Group_Cell");
        m_label_reward_cell = m_group_cells.FindChild("Label_Cells").GetComponent<UILabel>();

        m_group_unlock = m_group_reward.FindChild("Group_Unlock").GetComponent<Group_Unlock>();
    }

    public void OnInvalidate()
    {
        // A null mission means all are done: only the all-clear group shows, and the objective and
        // reward groups are hidden.
        if (PLAYER.CurrentMission != null)
        {
            // bind normal mission.
            var info = PLAYER.CurrentMission;

            m_group_allclear.SetActive(false);

            m_group_objective.gameObject.SetActive(true);
            m_group_reward.gameObject.SetActive(true);

            m_label_objective.text = STRING.ToNumberString(info.require_score.Value);
            m_label_reward_cell.text = STRING.ToNumberString(info.reward_cells.Value);

            // With no unlock type the cell reward sits alone at x 0; with one, it moves to x -133
            // and the unlock group is shown and bound to the same mission.
            if (info.unlock_type == null || info.unlock_type == string.Empty)
            {
                m_group_cells.localPosition = Vector3.zero;
                m_group_unlock.gameObject.SetActive(false);
            }
            else
            {
                m_group_cells.localPosition = new Vector3(-133f, 0f, 0f);
                m_group_unlock.gameObject.SetActive(true);
                m_group_unlock.BindMissionInfo(PLAYER.CurrentMission);
            }
        }
        else
        {
            // bind all cleared.
            m_group_allclear.SetActive(true);

            m_group_objective.gameObject.SetActive(false);
            m_group_reward.gameObject.SetActive(false);
        }
    }

    public void OnButton_PopupMission()
    {
    }

    void Update()
    {
        if (m_pos_x != 0f)
        {
            m_pos_x = Mathf.Lerp(m_pos_x, 0f, Time.deltaTime * 10f);
            if (Mathf.Abs(m_pos_x) <= 0.01f) m_pos_x = 0f;
            var pos = this.transform.localPosition;
            pos.x = m_pos_x;
            this.transform.localPosition = pos;
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            m_pressed_pos = this.transform.localPosition;
            m_pos_x = 0f;
        }
        else
        {
            // Release is judged on the group's own x: past -30 pages forward, past 30 back,
            // otherwise Update eases it to 0 by a third of the gap a frame at 30 frames a second.
            if (m_pressed_pos.x < -m_drag_sensitivity)
            {
                UI.GetPanel<UIPanel_Lobby_Main>().OnButton_Move_Next();
            }
            else if (m_pressed_pos.x > m_drag_sensitivity)
            {
                UI.GetPanel<UIPanel_Lobby_Main>().OnButton_Move_Prev();
            }
            else
            {
                m_pos_x = this.transform.localPosition.x;
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        m_pressed_pos.x += delta.x;
        this.transform.localPosition = m_pressed_pos;
    }
}

/*
 * Makes a lobby group with nothing to bind swipeable: it follows a horizontal drag, and on release
 * pages the lobby main panel forward past x -30 or back past x 30, or else Update eases it back to
 * x 0.
 */
using UnityEngine;

public class Lobby_Group_Menu : MonoBehaviour
{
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

    void BindUI()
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
            // The test is on the group's own x after the drag, so from rest at 0 it equals the
            // drag distance.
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

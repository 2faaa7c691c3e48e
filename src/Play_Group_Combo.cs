/*
 * Per-frame combo display. Update compares PLAYER.current_combo with the last value seen; on a
 * change it shows a popping "Combo N" label, or a red oops message when the combo has fallen to 0.
 * Crossing a threshold also shows a comment, plays a voice and adds a score bonus. Each label runs
 * its own timed scale pulse.
 */
using UnityEngine;
using System;

public class Play_Group_Combo : MonoBehaviour
{
    // bd.
    private UILabel m_label_text;
    private UILabel m_label_comment;
    private Transform m_transform;

    // time.
    private Color m_base_color;
    private float m_left_time = 0f;
    private float m_left_time_comment;
    private int m_last_combo;

    // Static.
    private float m_duration = 0.5f;
    private float m_duration_comment = 2f;

    void Awake()
    {
        BindUI();
    }

    void BindUI()
    {
        m_transform = this.transform;
        m_label_text = m_transform.FindChild("Label_Text").GetComponent<UILabel>();
        m_label_text.enabled = false;
        m_label_comment = m_transform.FindChild("Label_Comment").GetComponent<UILabel>();
        m_label_comment.enabled = false;

        m_base_color = m_label_text.color;
    }

    public void DestroyObject()
    {
        Destroy(this.gameObject);
    }

    void Update()
    {
        CheckComboCount();
        float deltaTime = Time.deltaTime;
        
        UpdateComboText(deltaTime);
        UpdateComment(deltaTime);
    }

    void UpdateComboText(float deltaTime) // ActivateTransform.
    {
        if (m_left_time > 0f)
        {
            m_left_time = Mathf.Max(0f, m_left_time - deltaTime);

            // ratio runs from 0 to 1 over m_duration, and doubling it makes the sine bump finish
            // in the first half. With a duration of 0.5 s the label peaks at 1.25x after 0.125 s
            // and holds at 1x from 0.25 s.
            var ratio = 1f - Mathf.Clamp01(m_left_time / m_duration);
            var up_ratio = Mathf.Clamp01(ratio * 2f);
            m_label_text.transform.localScale = Vector3.one * (1f + Mathf.Sin(up_ratio * Mathf.PI) * 0.25f);
        }
    }

    void UpdateComment(float deltaTime) // ActivateTransform.
    {
        if (m_left_time_comment > 0f)
        {
            m_left_time_comment = Mathf.Max(0f, m_left_time_comment - deltaTime);
            var ratio = 1f - Mathf.Clamp01(m_left_time_comment / m_duration_comment);

            // Over the 2 s comment time the bump uses only the first quarter: it peaks at 1.5x at
            // 0.25 s and is back to 1x at 0.5 s. The label then waits until the timer is exactly
            // 0, which Mathf.Max guarantees, and is hidden.
            var up_ratio = Mathf.Clamp01(ratio * 4f);
            m_label_comment.transform.localScale = Vector3.one * (1f + Mathf.Sin(up_ratio * Mathf.PI) * 0.5f);

            if (m_left_time_comment == 0f)
            {
                m_label_comment.enabled = false;
            }
        }
    }

    void CheckComboCount() // ActivateLogic.
    {
        if (m_last_combo != PLAYER.current_combo)
        {
            // These checks must run before m_last_combo is updated, because each compares the old
            // value with the new one. Every threshold crossed in one change fires, so a jump from
            // 4 to 16 pays both the 5 and 15 bonuses and leaves the "OK!" text showing.
            CheckComment(5, "Yes!", "voice_Yes", 1000);
            CheckComment(15, "OK!", "voice_Ok", 2000);
            CheckComment(30, "Yeah!", "voice_Yeah", 4000);
            CheckComment(50, "Yeah!!", "voice_Yeah", 5000);
            CheckComment(75, "Oh Yeah!!", "voice_OhYeah", 10000);
            CheckComment(100, "Oh Yeah!!", "voice_OhYeah", 50000);
            CheckComment(150, "HaHaHa!!!", "voice_HaHaHa", 100000);

            m_last_combo = PLAYER.current_combo;

            m_left_time = m_duration;
            m_label_text.enabled = true;
            
            if (m_last_combo == 0)
            {
                // Random.Range with int arguments excludes the upper bound, so it returns 0 or 1
                // and picks each message half the time.
                m_label_text.text = (UnityEngine.Random.Range(0,2) == 0) ? "- OOPS! -" : "- OH NO! -";
                m_label_text.color = Color.red;
            }
            else
            {
                m_label_text.text = "Combo " + m_last_combo;
                m_label_text.color = m_base_color;
            }
        }
    }

    void CheckComment(int count, string comment, string voice, int score_bonus)
    {
        if (m_last_combo < count && PLAYER.current_combo >= count)
        {
            m_left_time_comment = m_duration_comment;
            m_label_comment.text = comment;
            m_label_comment.enabled = true;
            SOUND.PlayVoice(voice, 2f);

            PLAY.OnGainScore(score_bonus);
        }
    }
}

/*
 * Compares the player's current body with the next one. A current group and a next group each get
 * a sprite, a caption, a four-line stat block (power percent, armor, battery, energy), and
 * special-ability text. The panel starts hidden, rebuilds everything on each Invalidate, which
 * OnOpen triggers, and asks the lobby main panel to refresh when it closes. Body id 4 takes a
 * single-column layout with no next body shown.
 */
using UnityEngine;

public class Popup_Body_PromotionInfo : IPanel
{
    Transform m_group_current;
    UISprite m_sprite_model_current;
    UILabel m_label_body_class_current;
    UILabel m_label_body_stat_current;
    UILabel m_label_body_special_current;


    Transform m_group_next;
    UISprite m_sprite_model_next;
    UILabel m_label_body_class_next;
    UILabel m_label_body_stat_next;
    UILabel m_label_body_special_next;

    Transform m_group_status_title;
    protected override void OnStart()
    {
        UI.AddPanel(this);
        BindUI();
        SetVisible( false, true );
    }

    void BindUI()
    {
        m_group_status_title = transform.FindChild("Group_Status_Title");


        m_group_current = transform.FindChild("Group_Current");
        m_label_body_class_current = m_group_current.FindChild("Label_Class").GetComponent<UILabel>();
        m_label_body_stat_current = m_group_current.FindChild("Label_Stat").GetComponent<UILabel>();
        m_label_body_special_current = m_group_current.FindChild("Label_Special").GetComponent<UILabel>();
        m_sprite_model_current = m_group_current.FindChild("Sprite_Model").GetComponent<UISprite>();

        m_group_next = transform.FindChild("Group_Next");
        m_label_body_class_next = m_group_next.FindChild("Label_Class").GetComponent<UILabel>();
        m_label_body_stat_next = m_group_next.FindChild("Label_Stat").GetComponent<UILabel>();
        m_label_body_special_next = m_group_next.FindChild("Label_Special").GetComponent<UILabel>();
        m_sprite_model_next = m_group_next.FindChild("Sprite_Model").GetComponent<UISprite>();

    }
    
    protected override void OnOpen()
    {
        MANAGER.Analytics_View( "Lobby_Body_PromotionInfo" );
        Invalidate();
    }

    protected override void OnClose()
    {
        // The lobby main panel refreshes only if it is registered with UI.
        if( UI.GetPanel<UIPanel_Lobby_Main>() != null )
            UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
    }

    protected override void OnInvalidate()
    {
        BindInfo();
    }


    void BindInfo()
    {
        // Id 4 skips the next-body lookup below, so no id + 1 entry is read for it.
        bool is_special = PLAYER.body_info.id == 4;

        if( is_special == true )
        {
            // The current group is centered at x 0, the next group is hidden, and the status title
            // moves to x -128.
            Vector3 pos = m_group_current.localPosition;
            pos.x = 0;
            m_group_current.localPosition = pos;

            m_group_next.gameObject.SetActive(false);

            Vector3 pos2 = m_group_status_title.localPosition;
            pos2.x = -128;
            m_group_status_title.localPosition = pos2;
        }

        m_sprite_model_current.spriteName = PLAYER.body_info.sprite_name;
        m_label_body_class_current.text = PLAYER.body_info.caption;
        // All four stats go into one label wrapped in a color tag that [-] closes. The current
        // body uses [EEEEEE] and the next body uses [00FF00].
        string status_format_current = "[EEEEEE]" + PLAYER.body_info.power + "%\n" +
                                       PLAYER.body_info.armor + "\n" +
                                       PLAYER.body_info.battery + "\n" +
                                       PLAYER.body_info.energy + "[-]";

        m_label_body_stat_current.text = status_format_current;

        // A special key missing from TEXT.Word falls back to the word for "NONE".
        if (TEXT.Word.IsContain(PLAYER.body_info.special_key_1))
            m_label_body_special_current.text = TEXT.Word[PLAYER.body_info.special_key_1];
        else
            m_label_body_special_current.text = TEXT.Word["NONE"];

        if( is_special == false )
        {
            // The next body is the table entry at id + 1; for example, id 2 compares against id 3.
            INFO.BodyInfo next_body_info = TABLE.ITable<INFO.BODY, INFO.BodyInfo>.Inst[PLAYER.body_info.id + 1];
            m_sprite_model_next.spriteName = next_body_info.sprite_name;
            m_label_body_class_next.text = next_body_info.caption;

            string status_format_next = "[00FF00]" + next_body_info.power + "%\n" +
                                        next_body_info.armor + "\n" +
                                        next_body_info.battery + "\n" +
                                        next_body_info.energy + "[-]";

            m_label_body_stat_next.text = status_format_next;

            if (TEXT.Word.IsContain(next_body_info.special_key_1))
                m_label_body_special_next.text = TEXT.Word[next_body_info.special_key_1];
            else
                m_label_body_special_next.text = TEXT.Word["NONE"];
        }

    }
}

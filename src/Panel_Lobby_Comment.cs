/*
 * Shows a title and message with an OK button; pressing OK reports to an optional callback, then
 * closes the panel and plays a sound.
 */
using UnityEngine;

public class Panel_Lobby_Comment : IPanel
{
    UILabel m_label_title;
    UILabel m_label_message;

    MessageBox_CallBack m_callback;
    bool m_is_init;

    protected override void OnStart()
    {
        UI.AddPanel( this );
        BindUI();
    }

    void BindUI()
    {
        // The guard lets SetMessage bind the labels even if it is called before OnStart, and stops
        // a second binding afterward.
        if( m_is_init == true )
            return;

        m_is_init = true;

        Transform group = transform.FindChild( "_Group" );
        m_label_title = group.FindChild( "Label_Title" ).GetComponent<UILabel>();
        m_label_message = group.FindChild( "Label_Message" ).GetComponent<UILabel>();
    }

    protected override void OnInvalidate()
    {
    }

    public void SetMessage( string title, string message, MessageBox_CallBack callback = null )
    {
        BindUI();
        m_label_title.text = title;
        m_label_message.text = message;
        m_callback = callback;
    }

    public void OnOK()
    {
        // The callback sees the OK result before the panel closes.
        if( m_callback != null )
            m_callback( MESSAGEBOX_RESULT.OK );
        OnButtonClose();

        SOUND.PlaySound( "Sound/Effect/UI/elec-beep4-med" );
    }
}

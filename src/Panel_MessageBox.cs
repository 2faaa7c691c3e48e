/*
 * Message box that shows either an OK button group or a Yes/No group, chosen by MESSAGEBOX_TYPE,
 * with its text and optional callback set through SetMessage. Each button handler reports its
 * result to the callback if one is set, closes the panel, then plays its own sound.
 */
using UnityEngine;

public class Panel_MessageBox : IPanel
{
    UILabel m_label_message;
    bool m_is_init;

    MESSAGEBOX_TYPE m_type;
    MessageBox_CallBack m_callback;
    GameObject m_group_ok;
    GameObject m_group_yesno;
    
    protected override void OnStart()
    {
        UI.AddPanel( this );
        BindUI();
    }

    /// <summary>
    /// Guarded so that SetMessage can bind the UI before OnStart has run; once the flag is set,
    /// later calls return at once.
    /// </summary>
    void BindUI()
    {
        if( m_is_init == true )
            return;

        m_is_init = true;

        Transform group = transform.FindChild( "_Group" );
        m_label_message = group.FindChild( "Label_Message" ).GetComponent<UILabel>();

        m_group_ok = group.FindChild( "Group_OK" ).gameObject;
        m_group_yesno = group.FindChild( "Group_YesNo" ).gameObject;
    }
    

    protected override void OnInvalidate()
    {
    }

    /// <summary>
    /// The short form always uses the OK type and drops any callback left over from an earlier
    /// message.
    /// </summary>
    public void SetMessage( string message )
    {
        BindUI();
        
        m_type = MESSAGEBOX_TYPE.OK;
        m_label_message.text = message;
        m_callback = null;
        BindType();
    }

    public void SetMessage( MESSAGEBOX_TYPE type, string message, MessageBox_CallBack callback = null )
    {
        BindUI();

        m_type = type;
        m_label_message.text = message;
        m_callback = callback;
        BindType();
    }

    void BindType()
    {
        // A type other than OK or YESNO leaves both button groups hidden.
        m_group_ok.SetActive( m_type == MESSAGEBOX_TYPE.OK );
        m_group_yesno.SetActive( m_type == MESSAGEBOX_TYPE.YESNO );
    }

    public void OnOK()
    {
        if( m_callback != null )
            m_callback( MESSAGEBOX_RESULT.OK );
        OnButtonClose();

        SOUND.PlaySound( "Sound/Effect/UI/elec-beep4-med" );
    }

    public void OnYes()
    {
        if( m_callback != null )
            m_callback( MESSAGEBOX_RESULT.YES );
        OnButtonClose();

        SOUND.PlaySound( "Sound/Effect/UI/Sound_Buy_1" );
    }

    public void OnNo()
    {
        if( m_callback != null )
            m_callback( MESSAGEBOX_RESULT.NO );
        OnButtonClose();

        SOUND.PlaySound( "Sound/Effect/UI/click_3" );
    }
}

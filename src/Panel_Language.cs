/*
 * Offers English and Korean toggles that mirror CFG.PUBLISH.language. Choosing one stores the
 * language code, rebinds UI text through UI.BindLanguage, and saves the config. An optional
 * callback set with SetCallback fires on close.
 */
using UnityEngine;

public class Panel_Language : IPanel
{
	public delegate void CallBack_OnClose();
	CallBack_OnClose m_callback;

	public void SetCallback( CallBack_OnClose callback )
	{
		m_callback = callback;
	}

	UIToggle m_toggle_english;
	UIToggle m_toggle_korean;

	protected override void OnAwake()
	{
		UI.AddPanel( this );
		BindUI();
	}

	void BindUI()
	{
		Transform group_button = transform.FindChild( "Group_Option" );
		m_toggle_english = group_button.FindChild( "Button_English" ).GetComponent<UIToggle>();
		m_toggle_korean = group_button.FindChild( "Button_Korean" ).GetComponent<UIToggle>();
	}

	protected override void OnOpen()
	{
		Invalidate();
	}

	protected override void OnClose()
	{
		if( m_callback != null )
		{
			m_callback();
			// Clearing the callback after it runs means a later close without a new SetCallback
			// does not fire it again.
			m_callback = null;
		}
	}

	protected override void OnInvalidate()
	{
		// If the stored code is neither value, both toggles show off.
		m_toggle_english.value = CFG.PUBLISH.language == "eng";
		m_toggle_korean.value = CFG.PUBLISH.language == "kor";
	}

	public void OnButton_English()
	{
		CFG.PUBLISH.language = "eng";
		UI.BindLanguage();
		CFG.FILE.SaveConfig();
	}

	public void OnButton_Korean()
	{
		CFG.PUBLISH.language = "kor";
		UI.BindLanguage();
		CFG.FILE.SaveConfig();
	}
}

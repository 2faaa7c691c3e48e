/*
 * Shows a stage-start message. SetMessage sets the label text, invokes the label's
 * TypewriterEffect Update, and plays a sound. OnFinished destroys the object two seconds later.
 */
using UnityEngine;

public class UIEvent_BeginStage : MonoBehaviour 
{
	UILabel m_label;
	TypewriterEffect m_effect;

	void Awake()
	{
		m_label  = transform.FindChild("Label_Message").GetComponent<UILabel>();
		m_effect = m_label.GetComponent<TypewriterEffect>();
	}

	public void SetMessage(string message)
	{
		m_label.text = message;
		m_effect.Invoke("Update", 0);
		SOUND.PlaySound("Sound/Effect/Play/sound_message_1", 1, false, null);
	}

	public void OnFinished()
	{
		Destroy(gameObject, 2);
	}
}

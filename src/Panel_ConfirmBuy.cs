/*
 * Confirmation dialog for a purchase. SetMessage fills in the message and the formatted price and
 * stores a callback; the Yes and No buttons report their choice to that callback, then close the
 * dialog and play their own sound.
 */
using UnityEngine;

public class Panel_ConfirmBuy : IPanel
{
    // delegate.
    private MessageBox_CallBack m_callback;

    // bind.
    private UILabel m_label_message;
    private UILabel m_label_price;

    private bool m_is_init = false;

    // Use this for initialization
    protected override void OnStart()
    {
        UI.AddPanel(this);
        BindUI();
    }

    void BindUI()
    {
        if (m_is_init == false)
        {
            m_is_init = true;
            var group = this.transform.FindChild("_Group");
            m_label_message = group.FindChild("Label_Message").GetComponent<UILabel>();
            m_label_price = group.FindChild("Label_Price").GetComponent<UILabel>();
        }
    }

    protected override void OnInvalidate()
    {
    }

    public void SetMessage(string message, int price, MessageBox_CallBack callback)
    {
        // Binding here lets SetMessage work before OnStart has run, and m_is_init keeps the child
        // lookups to a single pass.
        BindUI();
        m_label_message.text = message;
        m_label_price.text = STRING.ToNumberString(price);
        m_callback = callback;
    }

    public void OnYes()
    {
        // A null callback is allowed; the button then only closes the dialog.
        if (m_callback != null)
        {
            m_callback(MESSAGEBOX_RESULT.YES);
        }
        OnButtonClose();
        SOUND.PlaySound("Sound/Effect/UI/Sound_Buy_1");
    }

    public void OnNo()
    {
        if (m_callback != null)
        {
            m_callback(MESSAGEBOX_RESULT.NO);
        }
        OnButtonClose();
        SOUND.PlaySound("Sound/Effect/UI/click_3");
    }
}

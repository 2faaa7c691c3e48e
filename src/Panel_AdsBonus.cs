/*
 * Offers bonus cells for watching an ad. BindInfo stores the amount and shows it, OnButton_ShowAds
 * plays an ad when one is ready, and AdsResult adds the cells to the account, saves, and refreshes
 * the main lobby. BindUI is guarded by m_is_init, so BindInfo can run before OnStart.
 */
using UnityEngine;

public class Panel_AdsBonus : IPanel
{
    private Transform m_group;
    private UILabel m_label_reward_cell;

    private int m_bonus;
    private bool m_is_init;

    // Use this for initialization
    protected override void OnStart()
    {
        UI.AddPanel(this);
        BindUI();
        EnableFade(0.5f, 0.15f);
        SetVisible(true, true);
    }

    void BindUI()
    {
        if (m_is_init == false)
        {
            m_is_init = true;
            m_group = this.transform.FindChild("_Group");   // use dot-sequence for scaling
            m_label_reward_cell= m_group.FindChild("Label_Reward").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// The group pops in from half size. At ratio 0 the sine is -1, giving scale 0.5; at 1/3 the
    /// scale is 1, at 2/3 it peaks at 1.5, and at 1 it settles back to 1.
    /// </summary>
    protected override void OnFadeIn(float ratio)
    {
        m_panel.alpha = 1f;
        var scale = 1f + Mathf.Sin((ratio * 1.5f - 0.5f) * Mathf.PI) * 0.5f;
        m_group.localScale = Vector3.one * scale;
    }

    public void BindInfo(int bonus_cells)
    {
        BindUI();
        m_bonus = bonus_cells;
        m_label_reward_cell.text = "x" + STRING.ToNumberString(bonus_cells);
    }

    public void OnButton_ShowAds()
    {
        // If no ad is ready, the button does nothing and the panel stays open.
        if (UnityEngine.Advertisements.Advertisement.isReady(null))
        {
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            options.resultCallback = AdsResult;
            UnityEngine.Advertisements.Advertisement.Show(null, options);
        }
    }

    private void AdsResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Skipped pays out the same as Finished, and the panel hides after any result.
        if (result == UnityEngine.Advertisements.ShowResult.Finished || result == UnityEngine.Advertisements.ShowResult.Skipped)
        {
            ACCOUNT.Cell.Base  = ACCOUNT.Cell.Value + m_bonus;
            SAVE.Save();
            UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
        }
        else if (result == UnityEngine.Advertisements.ShowResult.Failed)
        {
        }
        this.SetVisible(false, false);
    }
}

/*
 * Registers the title panel, shows it on start, and writes "version " plus the configured publish
 * version into its label.
 */
using UnityEngine;

public class UIPanel_Title_Main : IPanel
{
	UILabel m_label_version;

	protected override void OnStart()
	{
		UI.AddPanel(this);
		SetVisible(true, false);

		m_label_version = transform.FindChild("Label_Version").GetComponent<UILabel>();
		m_label_version.text = "version " + CFG.PUBLISH.version;
	}
}

/*
 * Registers the credit panel hidden on awake and logs an analytics view each time it opens.
 */
using UnityEngine;

public class UIPanel_Lobby_Credit : IPanel
{
    protected override void OnAwake()
    {
        UI.AddPanel(this);

        SetVisible(false, true);
    }

	protected override void OnOpen()
	{
		MANAGER.Analytics_View("Lobby_Credit");
	}
}

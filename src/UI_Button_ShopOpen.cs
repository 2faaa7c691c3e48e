/*
 * Clicking plays the window-open sound and shows the lobby shop panel.
 */
using UnityEngine;

public class UI_Button_ShopOpen : MonoBehaviour
{
	void OnClick ()
	{
		SOUND.PlaySound("Sound/Effect/UI/window_open", 0.75f);
		UI.SetVisiblePanel<UIPanel_Lobby_Shop>(true);
	}
}

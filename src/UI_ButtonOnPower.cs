/*
 * Forwards presses to the assigned ready-button's OnBegin. Releases, and a missing reference, are
 * ignored.
 */
using UnityEngine;

public class UI_ButtonOnPower : MonoBehaviour 
{
	public UI_Button_Power_Ready button_power_ready;

	void OnPress(bool isPressed) 
	{
		if (isPressed && null != button_power_ready)
		{
			button_power_ready.OnBegin();
		}
	}
}

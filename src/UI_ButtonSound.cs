/*
 * Plays the assigned clip at the set volume when this object receives an OnClick message.
 */
using UnityEngine;

public class UI_ButtonSound : MonoBehaviour 
{
	public AudioClip soundOnClick;
	public float volume = 1;

	void OnClick() 
	{
		SOUND.PlaySound(soundOnClick, volume, false, null, 0);
	}
}

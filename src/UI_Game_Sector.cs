/*
 * Sector status marker with three sprites, of which at most one is shown. Awake hides all three,
 * Begin shows the in-progress sprite, and Result swaps it for the success or the failed sprite.
 */
using UnityEngine;

public class UI_Game_Sector : MonoBehaviour
{
	UISprite m_sprite_success;
	UISprite m_sprite_failed;
	UISprite m_sprite_progress;

	void Awake()
	{
		m_sprite_success = this.transform.FindChild("Sprite_Success").GetComponent<UISprite>();
		m_sprite_failed = this.transform.FindChild("Sprite_Failed").GetComponent<UISprite>();
		m_sprite_progress = this.transform.FindChild("Sprite_Progress").GetComponent<UISprite>();

		m_sprite_success.gameObject.SetActive(false);
		m_sprite_failed.gameObject.SetActive(false);
		m_sprite_progress.gameObject.SetActive(false);
	}

	public void Begin()
	{
		m_sprite_progress.gameObject.SetActive(true);
	}

	/// <summary>
	/// This works without a prior Begin and still hides progress.
	/// </summary>
	public void Result(bool is_success)
	{
		m_sprite_progress.gameObject.SetActive(false);
		m_sprite_success.gameObject.SetActive(is_success == true);
		m_sprite_failed.gameObject.SetActive(is_success == false);
	}
}

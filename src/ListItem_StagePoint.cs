/*
 * Shows a stage point sprite only when that stage is cleared.
 */
using UnityEngine;

public class ListItem_StagePoint : MonoBehaviour 
{
	UISprite m_sprite;

	void Awake()
	{
		m_sprite = gameObject.GetComponent<UISprite>();
	}

	/// UI: 기본정보 설정
	public void Bind(bool is_cleared)
	{
		m_sprite.enabled = is_cleared;	
	}
}

using UnityEngine;

/// <summary>
/// Stage list entry whose frame colour follows the selected difficulty.
/// </summary>
public class ListItem_Stage : MonoBehaviour 
{
	GameObject		m_group_locked;									// 잠금된 상태 UI
	GameObject 		m_group_info;									// 스테이지 정보 UI

	UILabel			m_label_caption;								// UI: 스테이지 제목
	UISprite		m_sprite_frame;									// UI: 스테이지 배경 프레임
	UISprite		m_sprite_line;									// UI: 스테이지 아래 선

	UISprite 		m_sprite_image;									// UI: 스테이지 이미지
	UISprite		m_sprite_image_cover;							// UI: 스테이지 이미지 커버

	UISprite		m_sprite_clear;									// UI: 클리어 아이콘
	UISprite		m_sprite_perfect;								// UI: 퍼펙트 아이콘
	UISprite		m_sprite_rank;									// UI: 결과 랭킹 글자

	INFO.StageInfo  m_stage_info;									// 스테이지 정보
	bool			m_is_available;									// 플레이할 수 있는 스테이지인지

	void BindUI()
	{	
		m_group_locked 			= transform.FindChild("Group_Locked").gameObject;
		m_group_info 			= transform.FindChild("Group_Info").gameObject;
		m_sprite_frame 			= transform.FindChild("Sprite_Frame").GetComponent<UISprite>();

		m_label_caption 		= m_group_info.transform.FindChild("Label_Caption").GetComponent<UILabel>();
		m_sprite_image 			= m_group_info.transform.FindChild("Sprite_Image").GetComponent<UISprite>();
		m_sprite_image_cover 	= m_sprite_image.transform.FindChild("Sprite_Cover").GetComponent<UISprite>();
		m_sprite_clear 			= m_group_info.transform.FindChild("Sprite_Clear").GetComponent<UISprite>();
		m_sprite_rank			= m_sprite_clear.transform.FindChild("Sprite_Rank").GetComponent<UISprite>();
		m_sprite_perfect 		= m_sprite_clear.transform.FindChild("Sprite_Medal").GetComponent<UISprite>();

		m_sprite_line			= transform.FindChild("Sprite_Line").GetComponent<UISprite>();
	}

	/// UI: 기본정보 설정
	public void BindInfo(INFO.StageInfo info)
	{
		BindUI();

		m_stage_info = info;

		if(m_stage_info != null)
		{
			m_is_available = IsPlayable();

			// UI: 잠금 또는 정보보기 슬롯 선택
			collider.enabled = m_is_available;
			m_group_locked.SetActive(!m_is_available);
			m_group_info.SetActive(m_is_available);	
			m_sprite_image.gameObject.SetActive(m_is_available);

			int level = ACCOUNT.selected_level;			
			// 난이도 보더 색상 변경
			if(level == 0)		
			{
				m_sprite_frame.spriteName 	= "icon_box_green";
				m_sprite_image_cover.color 	= DEF.COLOR.Normal;
			}
			else if(level == 1)	
			{
				m_sprite_frame.spriteName 	= "icon_box_orange";
				m_sprite_image_cover.color 	= DEF.COLOR.Hard;
			}
			else if(level == 2)	
			{
				m_sprite_frame.spriteName 	= "icon_box_red";
				m_sprite_image_cover.color 	= DEF.COLOR.Crazy;
			}
			m_sprite_image_cover.alpha = 0.6f;

			if(m_is_available)
			{
				m_label_caption.text 	= "" + m_stage_info.id;
				m_sprite_image.spriteName	= m_stage_info.key;

				// Record values: 0 means not cleared, 1 to 3 give ranks B, A and S, and 4 gives
				// Perfect with the medal.
				int clear_type	= ACCOUNT.GetStageRecord(ACCOUNT.selected_level, m_stage_info.id);
				m_sprite_clear.gameObject.SetActive(clear_type > 0);

				// 스테이지 클리어 처리
				if(m_sprite_clear.gameObject.activeSelf)
				{					
					// 퍼펙트 처리
					m_sprite_perfect.gameObject.SetActive(clear_type == 4);	// 대파

					// 결과에 따른 랭크 처리
					if(clear_type == 1)
						m_sprite_rank.spriteName = "Rank_B";				// B
					else if(clear_type == 2)
						m_sprite_rank.spriteName = "Rank_A";				// A
					else if(clear_type == 3)
						m_sprite_rank.spriteName = "Rank_S";				// S
					else if(clear_type == 4)								// 대파
						m_sprite_rank.spriteName = "Rank_Perfect";			// Perfect
				}	
			}
						
			bool is_last = m_stage_info.IsBossStage;			
			// Boss stages hide the connecting line below them.
			m_sprite_line.gameObject.SetActive(is_last == false);		
		}
	}

	/// 해당 스테이지를 플레이 할 수 있는지 판단
	bool IsPlayable()
	{	
		// Lower difficulties are fully open, while higher ones stay locked.
		bool is_available	= ACCOUNT.selected_level < ACCOUNT.Level.Value;			// 난이도 해금은 했는지 먼저 판단

		// 레벨 해금 처리
		if(ACCOUNT.selected_level == ACCOUNT.Level.Value)
		{
			// 1. 현재 계정 스테이지 ID가 이전 ID면 플레이 가능
			// 2. 스테이지 1일 경우 무조건 가능			
			is_available =  (m_stage_info.id <= ACCOUNT.StageId.Value) || (m_stage_info.id == 1);
		}	

		return is_available;
	}

	// 스테이지 슬롯 클릭 이벤트 처리
	void OnClick()
	{		
		UIPanel_Lobby_StageInfo panel = UI.SetVisiblePanel<UIPanel_Lobby_StageInfo>(true);
		if(panel != null)
		{
			panel.BindInfo(m_stage_info, m_is_available);
			SOUND.PlaySound("Sound/Effect/UI/click_4", 0.75f);
		}
	}
}

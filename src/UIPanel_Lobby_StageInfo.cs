/*
 * Lobby panel showing one stage's details for the current difficulty. BindInfo stores the stage
 * and whether it is playable, then invalidates. OnInvalidate picks the normal, hard or crazy info
 * group and fills its labels, rank and lock state. OnButton_Play sets m_is_begin_play and hides
 * the panel with fading; that flag makes OnFadeOut slide the covers shut and OnClose start the
 * play scene.
 */
using UnityEngine;

public class UIPanel_Lobby_StageInfo : IPanel
{
	UISprite m_sprite_image;

	GameObject m_group_locked;
	Transform m_cover_left;
	Transform m_cover_right;

	UILabel   m_label_rank_s;
	UILabel   m_label_rank_a;
	UILabel   m_label_rank_b;

	GameObject m_group_play;
	Transform m_group_info_normal;
	Transform m_group_info_hard;
	Transform m_group_info_crazy;

	UILabel   m_label_stage_name;
	UILabel   m_label_comment;
	UILabel   m_label_battery_cost;
	UILabel   m_label_reward_cells;

	UISprite  m_sprite_rank;
	UILabel   m_label_no_record;

	bool      m_is_playable;
	bool      m_is_begin_play;
	INFO.StageInfo m_stage_info;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0, 0);
		BindUI();
		SetVisible(false, true);
	}

	/// <summary>
	/// Ends with OnInvalidate while m_stage_info is still null. That only hides the three info
	/// groups until BindInfo supplies a stage.
	/// </summary>
	void BindUI()
	{
		Transform t = transform.FindChild("Group_RankCondition");

		m_label_rank_s   = t.transform.FindChild("Label_Rank_S").GetComponent<UILabel>();
		m_label_rank_a   = t.transform.FindChild("Label_Rank_A").GetComponent<UILabel>();
		m_label_rank_b   = t.transform.FindChild("Label_Rank_B").GetComponent<UILabel>();

		m_sprite_image = transform.FindChild("Sprite_Stage_Image").GetComponent<UISprite>();

		m_group_locked = transform.FindChild("Group_Locked").gameObject;
		m_cover_left   = transform.FindChild("Frame_Dark_Cover_Left");
		m_cover_right  = transform.FindChild("Frame_Dark_Cover_Right");

		m_group_info_normal = transform.FindChild("Group_Info_Normal");
		m_group_info_hard   = transform.FindChild("Group_Info_Hard");
		m_group_info_crazy  = transform.FindChild("Group_Info_Crazy");

		OnInvalidate();
	}

	/// <summary>
	/// Runs on every invalidation because the level may have changed. Level 1 selects the hard
	/// group, 2 the crazy group, and any other value the normal group. All three are hidden here;
	/// OnInvalidate re-enables the chosen one only when a stage is bound and playable.
	/// </summary>
	void BindUI_Info()
	{
		m_group_info_normal.gameObject.SetActive(false);
		m_group_info_hard.gameObject.SetActive(false);
		m_group_info_crazy.gameObject.SetActive(false);

		Transform t = m_group_info_normal;

		if (ACCOUNT.selected_level == 1)
			t = m_group_info_hard;
		else if (ACCOUNT.selected_level == 2)
			t = m_group_info_crazy;

		m_group_play = t.gameObject;

		m_label_stage_name = t.FindChild("Label_Stage_Name").GetComponent<UILabel>();
		m_label_comment    = t.FindChild("Label_Comment").GetComponent<UILabel>();

		Transform g_battery_cost = t.FindChild("Group_Battery_Cost");
		m_label_battery_cost = g_battery_cost.FindChild("Label_Battery_Cost").GetComponent<UILabel>();

		Transform g_reward_cell = t.FindChild("Group_Reward_Cell");
		m_label_reward_cells = g_reward_cell.FindChild("Label_Value").GetComponent<UILabel>();

		Transform g_record = t.FindChild("Group_Record");
		m_sprite_rank      = g_record.FindChild("Sprite_Record_Rank").GetComponent<UISprite>();
		m_label_no_record  = g_record.FindChild("Label_Rank_None").GetComponent<UILabel>();
	}

	protected override void OnOpen()
	{
		MANAGER.Analytics_View("Lobby_StageInfo");

		Invalidate();
	}

	/// <summary>
	/// Only a close caused by OnButton_Play logs the play event and switches to the play scene.
	/// Other closes do nothing here.
	/// </summary>
	protected override void OnClose()
	{
		if (m_is_begin_play)
		{
			string stage_key = ACCOUNT.selected_stage;
			MANAGER.Analytics_Event("Play", "Stage", stage_key);

			SetHide(false);
			MANAGER.SceneToPlay();
		}
	}

	/// <summary>
	/// Alpha is held at 1 so the panel stays visible while the covers close over it, from ±1000 to
	/// the centre as ratio goes 0 → 1.
	/// </summary>
	protected override void OnFadeOut(float ratio)
	{
		if (m_is_begin_play)
		{
			m_panel.alpha = 1;
			m_cover_left.localPosition  = Vector3.Lerp(new Vector3(-1000, 0, 0), Vector3.zero, ratio);
			m_cover_right.localPosition = Vector3.Lerp(new Vector3(1000, 0, 0), Vector3.zero, ratio);;
		}
	}

	public void BindInfo(INFO.StageInfo stage_info, bool is_playable)
	{
		m_stage_info = stage_info;
		m_is_playable = is_playable;
		Invalidate();
	}

	protected override void OnInvalidate()
	{
		BindUI_Info();

		if (m_stage_info != null)
		{
			m_label_stage_name.text = m_stage_info.caption;
			m_label_comment.text    = m_stage_info.comment;

			m_sprite_image.spriteName = m_stage_info.key;

			float battery_cost = m_stage_info.GetBatteryCost(ACCOUNT.selected_level);

			// A zero cost is shown as the localised "none" word instead of 0.
			if (battery_cost == 0)
				m_label_battery_cost.text = TEXT.Word["NONE"];
			else
				m_label_battery_cost.text = string.Format("{0}", battery_cost);

			// The reward is scaled by the account's cell scale and truncated. For example, 101 ×
			// 1.5 = 151.5 shows as 151.
			int reward_cells = (int)(m_stage_info.clear_cell * ACCOUNT.GetCellScale());
			m_label_reward_cells.text = STRING.ToNumberString(reward_cells);

			m_label_rank_s.text = string.Empty + m_stage_info.MissRank_S;
			m_label_rank_a.text = string.Empty + m_stage_info.MissRank_A;
			m_label_rank_b.text = string.Empty + m_stage_info.MissRank_B;

			m_group_play.SetActive(m_is_playable);
			m_group_locked.SetActive(false == m_is_playable);

			// 0 means no record and shows the "none" label. Values 1–4 pick the B, A, S or Perfect
			// rank sprite.
			int rank = ACCOUNT.GetStageRecord(ACCOUNT.selected_level, m_stage_info.id);
			m_sprite_rank.gameObject.SetActive(rank > 0);
			m_label_no_record.gameObject.SetActive(rank == 0);

			if (m_sprite_rank.gameObject.activeSelf)
			{
				if (rank == 1) // B
					m_sprite_rank.spriteName = "Rank_B";
				else if (rank == 2) // A
					m_sprite_rank.spriteName = "Rank_A";
				else if (rank == 3) // S
					m_sprite_rank.spriteName = "Rank_S";
				else if (rank == 4) // Perfect
					m_sprite_rank.spriteName = "Rank_Perfect";
			}
		}
	}

	/// <summary>
	/// m_is_begin_play makes repeated taps a no-op. It also gates the cover animation in OnFadeOut
	/// and the scene switch in OnClose.
	/// </summary>
	public void OnButton_Play()
	{
		if (false == m_is_begin_play)
		{
			ACCOUNT.selected_stage = m_stage_info.key;

			m_is_begin_play = true;
			EnableFade(0, 1);
			SetVisible(false, false);

			SOUND.PlaySound("Sound/Effect/UI/on_play", 0.75f, false, null);
		}
	}
}

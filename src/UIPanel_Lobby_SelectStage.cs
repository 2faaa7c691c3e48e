/*
 * Lobby panel for picking a difficulty and a stage. BindStages rebuilds the stage grid for
 * ACCOUNT.selected_level and scrolls it to the account's current stage. BindLevels highlights the
 * chosen difficulty button and tints the frames. OnSelected shows a lock overlay when the
 * difficulty exceeds the account level. The difficulty buttons go through SelectLevel, which
 * resets the stage and scroll, then rebinds everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_Lobby_SelectStage : IPanel
{
	Transform m_group_list;
	UISprite  m_frame_comb;
	UISprite  m_frame_border;
	UILabel   m_label_normal;
	UILabel   m_label_hard;
	UILabel   m_label_crazy;
	UILabel   m_label_normal_cells;
	UILabel   m_label_hard_cells;
	UILabel   m_label_crazy_cells;
	UISprite  m_sprite_normal;
	UISprite  m_sprite_hard;
	UISprite  m_sprite_crazy;
	GameObject m_group_locked;
	Transform m_cover_left;
	Transform m_cover_right;
	bool      m_is_begin_play;

	/// <summary>
	/// Local position of Group_List as laid out in the scene. Scrolling is expressed as an offset
	/// from it.
	/// </summary>
	Vector3 m_ref_position = Vector3.zero;

	/// <summary>
	/// Grid spacing: columns are 200 apart, and each row is 236 lower than the previous one.
	/// </summary>
	float   m_item_step_x = 200;
	float   m_item_step_y = 236;

	List<ListItem_Stage> m_stage_list = new List<ListItem_Stage>();

	protected override void OnStart()
	{
		UI.AddPanel(this);
		EnableFade(0, 0);
		BindUI();
		SetVisible(false, true);
	}

	/// <summary>
	/// Caches child references. It ends with OnInvalidate, so the panel is filled once before it is
	/// first opened.
	/// </summary>
	void BindUI()
	{
		m_group_list   = transform.FindChild("Group_List");
		m_group_locked = m_group_list.FindChild("Group_Locked").gameObject;
		m_ref_position = m_group_list.localPosition;

		m_frame_comb   = m_group_list.FindChild("Frame").GetComponent<UISprite>();
		m_frame_border = transform.FindChild("Frame_Dragger").GetComponent<UISprite>();

		Transform t = transform.FindChild("Group_Levels");

		m_label_normal = t.FindChild("Button_Normal").FindChild("Button_Normal_On").GetComponent<UILabel>();
		m_label_hard   = t.FindChild("Button_Hard").FindChild("Button_Hard_On").GetComponent<UILabel>();
		m_label_crazy  = t.FindChild("Button_Crazy").FindChild("Button_Crazy_On").GetComponent<UILabel>();

		m_label_normal_cells = t.FindChild("Button_Normal").FindChild("Label_Cells").GetComponent<UILabel>();
		m_label_hard_cells   = t.FindChild("Button_Hard").FindChild("Label_Cells").GetComponent<UILabel>();
		m_label_crazy_cells  = t.FindChild("Button_Crazy").FindChild("Label_Cells").GetComponent<UILabel>();

		m_sprite_normal = t.FindChild("Button_Normal").FindChild("Frame").GetComponent<UISprite>();
		m_sprite_hard   = t.FindChild("Button_Hard").FindChild("Frame").GetComponent<UISprite>();
		m_sprite_crazy  = t.FindChild("Button_Crazy").FindChild("Frame").GetComponent<UISprite>();

		m_cover_left  = transform.FindChild("Frame_Dark_Cover_Left");
		m_cover_right = transform.FindChild("Frame_Dark_Cover_Right");

		OnInvalidate();
	}

	protected override void OnOpen()
	{
		MANAGER.Analytics_View("Lobby_SelectStage");

		Invalidate();
	}

	protected override void OnClose()
	{

	}

	/// <summary>
	/// While m_is_begin_play is set, the panel is kept fully opaque and the two dark covers slide
	/// in from ±1000 to the centre as ratio goes 0 → 1; at ratio 0.5 they sit at ±500.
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

	protected override void OnInvalidate()
	{
		BindStages();
		BindLevels();

		OnSelected();
	}

	/// <summary>
	/// Destroys the previous items first, so calling this repeatedly never duplicates the grid.
	/// </summary>
	void BindStages()
	{
		for (int i = 0; i < m_stage_list.Count; ++i)
			Destroy(m_stage_list[i].gameObject);
		m_stage_list.Clear();

		Vector3 step = Vector3.zero;
		step.y = m_item_step_y;

		// When the selected difficulty is above the account level, no items are created and the
		// grid stays empty.
		bool is_locked = (ACCOUNT.selected_level > ACCOUNT.Level.Value);

		if (false == is_locked)
		{
			int col = 0;
			Vector3 pos_selected = step;

			for (int i = 0; i < TABLE.ITable<INFO.STAGE, INFO.StageInfo>.Inst.Count; ++i)
			{
				INFO.StageInfo info = TABLE.ITable<INFO.STAGE, INFO.StageInfo>.Inst.GetByIndex(i);
				Vector3 pos = step;
				// A row keeps growing to the right until a boss stage. For example, stages A, B,
				// Boss, C land at (0,236), (200,236), (400,236), then (0,0).
				pos.x = (col * m_item_step_x);

				if (info.id == ACCOUNT.StageId.Value)
					pos_selected = pos;

				ListItem_Stage item = UI.CreateListItem<ListItem_Stage>(m_group_list, pos);
				item.BindInfo(info);
				m_stage_list.Add(item);

				// A boss stage closes its row, so the next stage starts a new row one step lower
				// at column 0.
				if (info.IsBossStage)
				{
					col = 0;
					step.y -= m_item_step_y;
				}
				else
				{
					col++;
				}
			}

			// Moves the list so the selected item sits at the reference position. The clip offset
			// gets the opposite shift, so the visible window shows that item. If no stage matches,
			// pos_selected stays at the first row's start.
			m_group_list.transform.localPosition = (m_ref_position - pos_selected);

			UIPanel panel = m_group_list.GetComponent<UIPanel>();
			panel.clipOffset = pos_selected;
		}
	}

	void BindLevels()
	{
		// Only the active difficulty shows its "on" label and gets the taller 168 frame; the other
		// two use 128.
		bool is_normal = (ACCOUNT.selected_level == 0);
		m_label_normal.gameObject.SetActive(is_normal);
		m_sprite_normal.height = (is_normal ? 168 : 128);

		bool is_hard = (ACCOUNT.selected_level == 1);
		m_label_hard.gameObject.SetActive(is_hard);
		m_sprite_hard.height = (is_hard ? 168 : 128);

		bool is_crazy = (ACCOUNT.selected_level == 2);
		m_label_crazy.gameObject.SetActive(is_crazy);
		m_sprite_crazy.height = (is_crazy ? 168 : 128);

		m_label_normal_cells.text = "x1";
		m_label_hard_cells.text = "x2";
		m_label_crazy_cells.text = "x3";

		Color current_color = Color.green;

		if (is_hard)
			current_color = new Color(1, 0.4f, 0.1f);

		if (is_crazy)
			current_color = Color.red;

		// Multiplying a Color by 0.6 scales alpha as well, so the comb is darker and partly
		// transparent. The border gets the full colour: green, orange or red.
		m_frame_comb.color   = current_color * 0.6f;
		m_frame_border.color = current_color;
	}

	/// <summary>
	/// Switching difficulty resets the selected stage to the first table entry and the scroll to
	/// its origin before rebuilding.
	/// </summary>
	void SelectLevel(int level)
	{
		ACCOUNT.selected_level = level;
		ACCOUNT.selected_stage = TABLE.ITable<INFO.STAGE, INFO.StageInfo>.Inst.GetByIndex(0).key;

		m_group_list.localPosition = m_ref_position;
		m_group_list.GetComponent<UIPanel>().clipOffset = Vector2.zero;

		BindLevels();
		BindStages();

		OnSelected();
	}

	/// <summary>
	/// When locked, the overlay is shown and the border's collider is disabled, so it stops taking
	/// input.
	/// </summary>
	public void OnSelected()
	{
		if (m_is_begin_play)
			return;

		bool is_locked = (ACCOUNT.selected_level > ACCOUNT.Level.Value);
		m_group_locked.SetActive(is_locked);
		m_frame_border.collider.enabled = (false == is_locked);
	}

	/// <summary>
	/// Selecting the level that is already active does nothing. This avoids a needless rebuild and
	/// scroll reset.
	/// </summary>
	public void OnButton_Normal()
	{
		if (m_is_begin_play)
			return;

		if (ACCOUNT.selected_level != 0)
			SelectLevel(0);
	}

	public void OnButton_Hard()
	{
		if (m_is_begin_play)
			return;

		if (ACCOUNT.selected_level != 1)
			SelectLevel(1);
	}

	public void OnButton_Crazy()
	{
		if (m_is_begin_play)
			return;


		if (ACCOUNT.selected_level != 2)
			SelectLevel(2);
	}
}

/*
 * In-game button for one booster slot. Start caches the widgets and hides the gauges and count.
 * The first Update binds the slot to the player's booster and hides the button when the slot is
 * empty. Later Updates redraw the active-duration and cooldown gauges from the booster's timers. A
 * press while the cooldown is zero plays the booster if battery remains.
 */
using UnityEngine;

public class UI_Button_Slot_Booster : MonoBehaviour {
	
	Transform m_transform;
	UISprite m_sprite_icon;
	UISprite m_sprite_cooltime;
	UILabel m_label_cooltime;
	UISprite m_sprite_progress;
	UILabel m_label_progress;
	UILabel m_label_count;

	IBooster m_booster;

	bool m_is_init;
	
	/// <summary>
	/// One-based: every method subtracts 1 to index PLAYER.boosters.
	/// </summary>
	public int slot_index = 1;

	private void Start()	{
		// 부스터 정보		
		m_transform = transform;
		/* UI */
		m_sprite_icon = m_transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
		/* 쿨타임 */
		m_sprite_cooltime = m_transform.FindChild("Gauge_CoolTime").GetComponent<UISprite>();
		m_label_cooltime = m_transform.FindChild("Label_CoolTime").GetComponent<UILabel>();
		m_sprite_cooltime.gameObject.SetActive(false);
		m_label_cooltime.gameObject.SetActive(false);
		/* 진행시간 */
		m_sprite_progress = m_transform.FindChild("Gauge_Progress").GetComponent<UISprite>();
		m_label_progress = m_transform.FindChild("Label_Progress").GetComponent<UILabel>();
		m_sprite_progress.gameObject.SetActive(false);
		m_label_progress.gameObject.SetActive(false);
		m_label_count = m_transform.FindChild("Label_Count").GetComponent<UILabel>();
		m_label_count.gameObject.SetActive(false);		
	}
	// Update is called once per frame
	void Update() {
		CheckBind();
		if(m_booster != null && gameObject.activeSelf)
		{
			ProcessProgressTime();
			ProcessLeftTime();
		}
	}
	void CheckBind()
	{
		// Binding is deferred to the first Update and done once, after Start has cached the
		// widgets. An empty or out-of-range slot deactivates the GameObject, which stops Update.
		if(m_is_init == false)
		{
			m_is_init = true;
			int index = slot_index - 1;
			if(index >= 0 && index < PLAYER.boosters.Length)
			{
				INST.Booster booster = PLAYER.boosters[index];
				if(booster != null)
				{
					m_booster = SCENE.player.GetBooster(index);
					m_sprite_icon.spriteName = PLAYER.boosters[index].Info.sprite_icon;					
					CheckCount();
				}
			}
			gameObject.SetActive(m_booster != null);
		}
	}

	void ProcessProgressTime()
	{
		float progress_time = m_booster.ProgressTime;
		if(progress_time != 0.0f)
		{
			if(m_sprite_progress.gameObject.activeSelf == false)
			{
				m_sprite_progress.gameObject.SetActive(true);
				m_label_progress.gameObject.SetActive(true);
			}

			// The fill drains while the booster runs: Duration 10 with ProgressTime 4 shows 0.6.
			// The label shows whole remaining seconds plus one, so 5.5 s left shows 6.
			m_sprite_progress.fillAmount = Mathf.Clamp01(1.0f - progress_time / m_booster.Duration);
			m_label_progress.text = string.Empty + (int)(m_booster.Duration - progress_time + 1.0f);
		}
		else
		{
			if(m_sprite_progress.gameObject.activeSelf)
			{
				m_sprite_progress.gameObject.SetActive(false);
				m_label_progress.gameObject.SetActive(false);
			}
		}
	}
	void ProcessLeftTime()
	{
		float left_time = m_booster.LeftTime;
		if(left_time != 0.0f)
		{
			if(m_sprite_cooltime.gameObject.activeSelf == false)
			{
				m_sprite_cooltime.gameObject.SetActive(true);
				m_label_cooltime.gameObject.SetActive(true);
			}

			// The ratio comes straight from the booster. The label also truncates LeftTime + 1, so
			// 0.3 s shows 1.
			m_sprite_cooltime.fillAmount = Mathf.Clamp01(m_booster.LeftTimeRatio);
			m_label_cooltime.text = string.Empty + (int)(m_booster.LeftTime + 1.0f);
		}
		else
		{
			if(m_sprite_cooltime.gameObject.activeSelf)
			{
				m_sprite_cooltime.gameObject.SetActive(false);
				m_label_cooltime.gameObject.SetActive(false);
			}	
		}
	}

	void OnPress(bool isPressed)
	{
		// Presses during cooldown are ignored, and only press-down triggers, not the release.
		float left_time = m_booster.LeftTime;
		if(isPressed && left_time == 0.0f)
		{
			OnPlayBooster();
		}
	}

	public void OnPlayBooster()
	{
		int index = slot_index - 1;
		if(index >= 0 && index < PLAYER.boosters.Length)
		{
			// The booster plays only while BatteryRatio is positive, and the count display is
			// refreshed afterwards.
			if(PLAYER.BatteryRatio > 0)
			{
				SCENE.player.PlayBooster(index);
				CheckCount();
			}
		}
	}
	void CheckCount()
	{
		int index = slot_index - 1;
		int count = PLAYER.boosters[index].count;
		
		m_label_count.gameObject.SetActive(count > 0);
		if(count > 0)
		{
			m_label_count.text = "x" + STRING.ToNumberString(count);
		}
		else
		{
			// At zero count the label hides and the icon turns gray.
			m_sprite_icon.color = Color.gray;
		}
	}
}

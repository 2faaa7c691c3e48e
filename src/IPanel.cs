/*
 * Base type for UI panels that can be shown and hidden. Awake caches the UIPanel and the
 * transform. Each Update advances the optional fade, runs OnInvalidate once after Invalidate is
 * called, and then calls OnUpdate. SetVisible moves and activates the panel, or hides and
 * deactivates it, and drives alpha through fade callbacks only after EnableFade has been called.
 * Hiding deactivates the GameObject, so Update stops while the panel is hidden and a pending
 * invalidation runs only once it is shown again.
 */
using UnityEngine;


// <summary>
// IPanel 은 화면상에 On/Off 가 되는 UI의 기본 타입
// </summary>
[RequireComponent(typeof(UIPanel))]
public class IPanel : MonoBehaviour {

	protected Transform m_transform;

	bool m_isVisible;	// 현재 화면상에 나타나고 있는지를 설정
	
	// Fade In/Out 구현
	protected UIPanel m_panel;
	protected FADE.State m_fadeState;

	/// <summary>
	/// Starts true so that OnInvalidate runs on the first Update.
	/// </summary>
	private bool m_isInvalidate = true;

	private void Awake()
	{
		m_panel = gameObject.GetComponent<UIPanel>();
		m_transform = gameObject.transform;

		OnAwake();
	}

	/// <summary>
	/// Alpha is set to 0 only when the fade-in time is positive, so the panel stays invisible until
	/// the fade-in callback raises it.
	/// </summary>
	protected void EnableFade(float fadeInTime = 0.2f, float fadeOutTime = 0.1f)
	{
		if(m_fadeState == null)
		{
			m_fadeState = new FADE.State();
		}

		if(fadeInTime > 0.0f)
		{
			m_panel.alpha = 0.0f;
		}
		m_fadeState.Init(fadeInTime, fadeOutTime);
	}

	private void Start()
	{
		OnStart();
	}

	private void OnDestroy()
	{
		UI.RemovePanel(this);
	}

	private void Update()
	{
		if(m_fadeState != null)
		{
			m_fadeState.Process(Time.deltaTime);
		}
		CheckValidate();
		OnUpdate();
	}

	void CheckValidate()
	{
		if(m_isInvalidate)
		{
			OnInvalidate();
			m_isInvalidate = false;
		}
	}

	/// <summary>
	/// m_isVisible starts false, so SetVisible(false) does nothing unless isForced is true, for
	/// example to hide a panel on its first use.
	/// </summary>
	public void SetVisible(bool isVisible, bool isForced = false)
	{
		// 현재 상태와 다를 경우에만 셋팅
		if(m_isVisible != isVisible || isForced)
		{
			m_isVisible = isVisible;
			if(m_isVisible)
			{
				SetHide(false);

				if(m_fadeState != null)
				{
					m_fadeState.BeginFadeIn
					(
						delegate(float ratio)
						{
							m_panel.alpha = ratio;
							OnFadeIn(ratio);
						}
					);
				}

				OnOpen();
			}
			else
			{
				// Without a fade state the panel hides and OnClose runs at once. With one, both
				// wait until the fade-out callback reports ratio 1.
				bool progress = true;
				if(m_fadeState != null)
				{
					progress = false;
					m_fadeState.BeginFadeOut
					(
						delegate(float ratio)
						{
							m_panel.alpha = 1.0f - ratio;
							OnFadeOut(ratio);
							if(ratio >= 1.0f)
							{
								SetHide(true);
								OnClose();
							}
						}
					);
				}

				if(progress)
				{
					SetHide(true);
					OnClose();
				}
			}
		}
	}

	public bool IsVisible()
	{
		return m_isVisible;
	}

	public void Invalidate()
	{
		m_isInvalidate = true;
	}

	protected UIPanel GetUIPanel()
	{
		return m_panel;
	}

	protected void SetHide(bool isHide)
	{
		if(isHide)
		{
			m_transform.localPosition = UI.HidePosition;
			this.gameObject.SetActive(false);
		}
		else
		{
			m_transform.localPosition = Vector3.zero;
			this.gameObject.SetActive(true);
		}
	}

	public virtual void OnButtonClose()
	{
		SetVisible(false);
	}

	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStart()
	{

	}

	protected virtual void OnOpen()
	{
	}
	
	protected virtual void OnClose()
	{
	}

	protected virtual void OnFadeIn(float ratio)
	{

	}
	
	protected virtual void OnFadeOut(float ratio)
	{

	}
	
	protected virtual void OnInvalidate() 
	{
	}
	
	protected virtual void OnUpdate(){}
}

/*
 * Tracks the scene's UI root, a registry of panels and a list of labels to rebind on language
 * change. It also creates panels and other UI prefabs from paths built with a type name.
 * SetVisiblePanel shows a registered panel of the requested component type, or creates one at
 * HidePosition and makes it visible. InitScene must run before creating panels or showing the
 * glow, since both use the root and sprite it finds. TerminateScene clears those along with the
 * label list. Process fades the glow that Effect_Glow starts.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UI
{
	static UIRoot m_root;

	/// <summary>
	/// Far off-screen local position where CreatePanel places each new panel.
	/// </summary>
	public static Vector3 HidePosition = new Vector3(-10000, 0, 0);

	static List<IPanel> m_panelList = new List<IPanel>();

	/// <summary>
	/// Seconds left in the glow fade; zero means no fade is running.
	/// </summary>
	static float m_lefttime_glow = 0;
	static float m_glow_time = 0.5f;
	static float m_glow_alpha = 0.75f;

	static UISprite m_sprite_glow;

	static List<UI_Label> m_label_list = new List<UI_Label>();

	public static float ScreenWidthRatio { get { return Screen.width / DEF.UI.ScreenWidth; } }
	public static float ScreenHeightRatio { get { return Screen.height / DEF.UI.ScreenHeight; } }


	public static float Limit_Aspect_Thin = 16.0f/9.0f;
	public static float Limit_Aspect_Wide = 1.5f;
	/// <summary>
	/// A fixed width-to-height ratio of 9:16.
	/// </summary>
	public static float Aspect { get { return (9.0f/16.0f); } }
	/// <summary>
	/// With manualHeight 1280, the local width is 720; a 1080-pixel-wide screen gives 1.5.
	/// </summary>
	public static float LocalWidthRatio { get { return Screen.width / (UI.Aspect * m_root.manualHeight); } }
	/// <summary>
	/// Both values are cast to float to avoid integer division.
	/// </summary>
	public static float LocalHeightRatio { get { return (float)Screen.height / (float)m_root.manualHeight; } }

	public static UIRoot GetRoot() { return m_root; }

	public static void OnPreInit()
	{
		m_root = GameObject.Find("UI Root").GetComponent<UIRoot>();
	}

	public static void InitScene()
	{
		m_root = GameObject.Find("UI Root").GetComponent<UIRoot>();

		// The glow sprite is looked up only when Group_Effect exists; Effect_Glow and Process
		// depend on it.
		Transform effectGroup = m_root.transform.FindChild("Group_Effect");
		if (effectGroup != null)
		{
			m_sprite_glow = effectGroup.FindChild("Glow_1").GetComponent<UISprite>();
		}
	}

	public static void TerminateScene()
	{
		// The panel registry is not cleared here.
		m_root = null;
		m_lefttime_glow = 0;
		m_sprite_glow = null;

		ClearLabelAll();
	}

	public static void Process(float deltaTime)
	{	
		// With m_glow_time 0.5 and 0.25 s left, the alpha is 0.5 × 0.75 = 0.375.
		if (m_lefttime_glow > 0)
		{
			m_lefttime_glow = Mathf.Max(0, m_lefttime_glow - deltaTime);
			m_sprite_glow.alpha = Mathf.Clamp01(m_lefttime_glow / m_glow_time) * m_glow_alpha;
		}
	}

	public static void InvalidateAll()
	{
		for (int i = 0; i < m_panelList.Count; ++i)
		{
			m_panelList[i].Invalidate();
		}
	}

	public static bool AddPanel(IPanel panel)
	{
		// Returns false for a null panel or one already registered.
		if (panel != null && !m_panelList.Contains(panel))
		{
			m_panelList.Add(panel);
			return true;
		}

		return false;
	}

	public static void RemovePanel(IPanel panel)
	{
		if (m_panelList.Contains(panel))
		{
			m_panelList.Remove(panel);
		}
	}

	public static T GetPanel<T>() where T : IPanel
	{
		T ret = null;
		// Returns the first registered panel whose GameObject has a T component. Null entries are
		// skipped, and null is returned when nothing matches.
		for (int i = 0; i < m_panelList.Count; ++i)
		{
			if (m_panelList[i] != null)
			{
				ret = m_panelList[i].gameObject.GetComponent<T>();
				if (ret != null)
					break;
			}
		}

		return ret;
	}

	public static T CreatePanel<T>(string path) where T : IPanel
	{
		T ret = null;

		GameObject go = OBJ.CreateObject(path, m_root.transform);
		if (go != null)
		{
			go.transform.localPosition = UI.HidePosition;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			// Null if the object was not created or has no T component. The new panel is not added
			// to the registry here.
			ret = go.GetComponent<T>();
        }

        return ret;
    }

	public static T SetVisiblePanel<T>(bool isVisible) where T : IPanel
	{
		// With isVisible false and no registered panel, nothing is created and null is returned.
		// Otherwise the prefab path is a folder plus the type name, e.g. Panel_Wait gives
		// UI/Prefabs/Panel/Panel_Wait, and the login folder is tried next.
		T panel = GetPanel<T>();
		if (panel != null)
		{
			panel.SetVisible(isVisible);
		}
		else if(isVisible)
		{
			string panelType = typeof(T).Name;
			panel = CreatePanel<T>(PATH.UI_Panel + panelType);
			if (panel == null)
				panel = CreatePanel<T>(PATH.UI_Panel_Login + panelType);

			if (panel != null)
			{
				panel.SetVisible(true);
			}
		}

		return panel;
	}

	public static bool TogglePanel<T>() where T : IPanel
	{
		T panel = GetPanel<T>();
		if (panel != null)
		{
			// Returns the visibility after the toggle. When no panel existed yet, it returns false
			// whether or not creating one succeeded.
			bool isVisible = panel.IsVisible();
			panel.SetVisible(!isVisible);
			return panel.IsVisible();
		}
		else
		{
			SetVisiblePanel<T>(true);
			return false;
		}
	}

	public static T CreateListItem<T>(Transform group, Vector3 localPosition) where T : MonoBehaviour
	{
		T v = null;

		// The prefab is found by the component type's name under UI_ListItem and placed at the
		// given local position under group.
		string path = PATH.UI_ListItem + typeof(T).Name;
		GameObject row = OBJ.CreateObject(path, group);
		if (row != null)
		{
			row.transform.localPosition = localPosition;
			row.transform.localRotation = Quaternion.identity;
			row.transform.localScale = Vector3.one;

			v = row.GetComponent<T>();
		}

		return v;
	}

	public static T CreateEvent<T>(Transform group, Vector3 localPosition) where T : MonoBehaviour
	{
		T v = null;

		string path = PATH.UI_Event + typeof(T).Name;
		GameObject row = OBJ.CreateObject(path, group);
		if (row != null)
		{
			row.transform.localPosition = localPosition;
			row.transform.localRotation = Quaternion.identity;
			row.transform.localScale = Vector3.one;

			v = row.GetComponent<T>();
		}

		return v;
	}

	public static T CreateWorldItem<T>() where T : MonoBehaviour
	{
		// Needs a registered UIPanel_Game_Effect; the item is parented to its gauge root at the
		// origin.
		UIPanel_Game_Effect panel = GetPanel<UIPanel_Game_Effect>();
		Transform refGroup = panel.GetRootGauge();

		T v = null;

		string path = PATH.UI_WorldItem + typeof(T).Name;
		GameObject row = OBJ.CreateObject(path, refGroup);
		if (row != null)
		{
			row.transform.localPosition = Vector3.zero;
			row.transform.localRotation = Quaternion.identity;
			row.transform.localScale = Vector3.one;

			v = row.GetComponent<T>();
		}

		return v;
	}

	public static T CreateUIEffect<T>() where T : MonoBehaviour
	{
		UIPanel_Game_Effect panel = GetPanel<UIPanel_Game_Effect>();
		// Effects are parented to the effect panel's root rather than its gauge root.
		Transform refGroup = panel.GetRoot();

		T v = null;

		string path = PATH.UI_Effect + typeof(T).Name;
		GameObject row = OBJ.CreateObject(path, refGroup);
		if (row != null)
		{
			row.transform.localPosition = Vector3.zero;
			row.transform.localRotation = Quaternion.identity;
			row.transform.localScale = Vector3.one;

			v = row.GetComponent<T>();
		}

		return v;
	}

	// -- message box ------------------------------------------
	public static void MessageBox(string message_key, MessageBox_CallBack callback = null)
	{
		// The box is shown only when the message lookup for the key gives non-null text.
		if (TEXT.Message[message_key] != null)
		{
			string message = TEXT.Message[message_key];
			Panel_MessageBox panel = SetVisiblePanel<Panel_MessageBox>(true);
			panel.SetMessage(MESSAGEBOX_TYPE.OK, message, callback);
		}
	}

	public static void MessageBoxString(string message, MessageBox_CallBack callback = null)
	{
		Panel_MessageBox msgbox = SetVisiblePanel<Panel_MessageBox>(true);
		msgbox.SetMessage(MESSAGEBOX_TYPE.OK, message, callback);
	}

	public static void MessageBox_YesNo(string message_key, MessageBox_CallBack callback)
	{
		if (TEXT.Message[message_key] != null)
		{
			string message = TEXT.Message[message_key];
			Panel_MessageBox panel = SetVisiblePanel<Panel_MessageBox>(true);
			panel.SetMessage(MESSAGEBOX_TYPE.YESNO, message, callback);
		}
	}

	public static void MessageBoxString_YesNo(string message, MessageBox_CallBack callback)
	{
		Panel_MessageBox msgbox = SetVisiblePanel<Panel_MessageBox>(true);
		msgbox.SetMessage(MESSAGEBOX_TYPE.YESNO, message, callback);
	}

	public static void MessageBox_ConfirmBuy(string message, int price, MessageBox_CallBack callback)
	{
		Panel_ConfirmBuy confirmBuy = SetVisiblePanel<Panel_ConfirmBuy>(true);
		confirmBuy.SetMessage(message, price, callback);
	}

	public static void MessageBox_Comment(string title, string message, MessageBox_CallBack callback = null)
	{
		Panel_Lobby_Comment comment = SetVisiblePanel<Panel_Lobby_Comment>(true);
		comment.SetMessage(title, message, callback);
	}

	// -- effect ------------------------------------------

	public static void Effect_Glow(Color color)
	{
		// Restarts the fade at full glow alpha; Process then lowers it to zero over m_glow_time
		// seconds.
		m_lefttime_glow = m_glow_time;
		m_sprite_glow.color = color;
		m_sprite_glow.alpha = m_glow_alpha;
	}

    //WAIT --

    public static void Wait()
    {
       // Hiding goes through SetVisiblePanel(false), which never creates the panel.
       SetVisiblePanel<Panel_Wait>(true);
    }

    public static void ReleaseWait()
    {
        SetVisiblePanel<Panel_Wait>(false);
    }

    // -- label ------------------------------------------

    static void ClearLabelAll()
	{
		m_label_list.Clear();
	}

	public static void AppendLabel(UI_Label label)
	{
		// Labels added here are rebound by BindLanguage until TerminateScene clears the list.
		m_label_list.Add(label);
	}

	public static void RemoveLabel(UI_Label label)
	{
		m_label_list.Remove(label);
	}

	// -- language & resolution --------------------------

	public static void BindLanguage()
	{
		// Text is rebound first, so labels and panels read the new language.
		TEXT.Bind();

		for (int i = 0; i < m_label_list.Count; i++)
		{
			// A label that throws is skipped, so the remaining labels are still rebound.
			try { m_label_list[i].Bind(); }
			catch { }
		}

		UI.InvalidateAll();
	}
	
	static void BindResolution()
	{
		// Height over width: 1024×768 gives 1.33, below 1.5, so the root fits height. A 2340×1080
		// screen gives 2.17 and fits width, and so does every ratio between the limits.
		float aspectRatio = (float)Screen.height / (float)Screen.width;
		if (aspectRatio < Limit_Aspect_Wide)
		{
			m_root.fitWidth = false;
			m_root.fitHeight = true;
		}
		else if(aspectRatio > Limit_Aspect_Thin)
		{
			m_root.fitWidth = true;
			m_root.fitHeight = false;
		}
		else
		{
			m_root.fitWidth = true;
			m_root.fitHeight = false;
		}
	}
}

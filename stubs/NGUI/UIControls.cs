// Stand-in for NGUI's controls: UIWidgetContainer, UIProgressBar, UISlider, UIToggle, UIButtonColor and UIButton.
// They keep the value the game sets; a button press is the host calling the handler the prefab names, so no click plumbing.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIProgressBar : UIWidgetContainer
{
	float m_value = 1f;

	/// <summary>The widget that shows the filled part (set by the prefab).</summary>
	public UIWidget foregroundWidget;

	/// <summary>The filled part, 0 to 1.</summary>
	public float value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : UIWidgetContainer
{
	public bool value;
}

public class UIButtonColor : UIWidgetContainer
{
	/// <summary>The color of the button when it is neither pressed nor hovered.</summary>
	public Color defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
}

// Stand-in for NGUI's drawing classes: UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIPanel and UIRoot.
// Nothing is drawn: each keeps what the game sets (alpha, color, text, sprite, fill, clipping) and gives it back.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	Color m_color = Color.white;

	public int depth;
	public int width = 100;
	public int height = 100;

	/// <summary>The widget's tint; its a is the widget's alpha.</summary>
	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public override float alpha
	{
		get { return m_color.a; }
		set { m_color.a = value; }
	}

	/// <summary>The placeholder art has no pixel size, so the widget keeps its width and height.</summary>
	public virtual void MakePixelPerfect()
	{
	}
}

public abstract class UIBasicSprite : UIWidget
{
	float m_fillAmount = 1f;

	/// <summary>The filled part, 0 to 1.</summary>
	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	string m_text = string.Empty;

	/// <summary>The shown text; null is kept as the empty text.</summary>
	public string text
	{
		get { return m_text; }
		set { m_text = value ?? string.Empty; }
	}
}

public class UIPanel : UIRect
{
	float m_alpha = 1f;

	/// <summary>The offset of the clipping area (a scrolled list).</summary>
	public Vector2 clipOffset;

	public override float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}
}

public class UIRoot : MonoBehaviour
{
	/// <summary>The virtual height of the UI in pixels (the game's scenes set 1280: a 720 x 1280 layout).</summary>
	public int manualHeight = 720;
	public bool fitWidth;
	public bool fitHeight = true;
}

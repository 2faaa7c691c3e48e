/*
 * Keeps a UI element anchored to a screen edge, corner or centre across resolutions. Bind runs
 * once from Init: it reads the element's authored position and scale and stores them as an offset
 * from the chosen anchor at the reference screen size. CheckSize rebuilds position and scale
 * against the current Screen size, optionally multiplying the offset and size by UI's width and
 * height ratios. Init is guarded so repeated calls do not rebind, while CheckSize is public and
 * recomputes from the stored values each time.
 */
using UnityEngine;

public class UI_Layout : MonoBehaviour
{
	public UIWidget.Pivot		align = UIWidget.Pivot.Center;
	public bool					useXOffsetRatio;
	public bool					useYOffsetRatio;
	public bool					useWidthScaleRatio;
	public bool					useHeightScaleRatio;

    private float               m_width = 10.0f;
    private float               m_height = 10.0f;
    private float               m_offsetx;
    private float               m_offsety;
    private float				m_depth;
    private Transform           m_transform;
    private bool                m_isInit;
    
    void Start()
    {
		Init();
    }

	public void Init()
	{
		if (m_isInit == false)
		{
			m_transform = gameObject.transform;
			// bind
			Bind();
			CheckSize();
			m_isInit = true;
		}
	}

    private void Bind()
    {
        // Offsets are measured at the reference resolution, so they describe the design layout. y
        // is negated so that a positive m_offsety means below the anchor.
        Vector2 pos = GetBaseOffset(true);
        m_offsetx = m_transform.localPosition.x - pos.x;
        m_offsety = -m_transform.localPosition.y + pos.y;

        m_depth = m_transform.localPosition.z;
        m_width = m_transform.localScale.x;
        m_height = m_transform.localScale.y;
    }

    /// <summary>
    /// Returns the anchor point in centre-origin coordinates with y up, where x runs from -W/2 to
    /// W/2 and y from H/2 to -H/2. isRef picks the DEF.UI reference size instead of the live
    /// screen. For example, BottomRight at 1280x720 gives (640, -360), TopLeft gives (-640, 360)
    /// and Center gives (0, 0).
    /// </summary>
    private Vector2 GetBaseOffset(bool isRef)
    {
        float W = DEF.UI.ScreenWidth;
        float H = DEF.UI.ScreenHeight;
		
		if (isRef == false)
		{
	        W = Screen.width;
	        H = Screen.height;
		}

        Vector2 offset = Vector2.zero;
        switch (align)
        {
            case UIWidget.Pivot.TopLeft:
                break;
            case UIWidget.Pivot.Top:
                offset.x = W / 2;
                break;
            case UIWidget.Pivot.TopRight:
                offset.x = W;
                break;

            case UIWidget.Pivot.Left:
                offset.y = -H / 2;
                break;
            case UIWidget.Pivot.Center:
                offset.x = W / 2;
                offset.y = -H / 2;
                break;
            case UIWidget.Pivot.Right:
                offset.x = W;
                offset.y = -H / 2;
                break;

            case UIWidget.Pivot.BottomLeft:
                offset.y = -H;
                break;
            case UIWidget.Pivot.Bottom:
                offset.x = W / 2;
                offset.y = -H;
                break;
            case UIWidget.Pivot.BottomRight:
                offset.x = W;
                offset.y = -H;
                break;
        }
        offset.x -= W / 2;
        offset.y += H / 2;
        return offset;
    }

    public void CheckSize()
    {
        Vector2 pos = GetBaseOffset(false);

        float wratio = UI.ScreenWidthRatio;
        float hratio = UI.ScreenHeightRatio;

        Vector2 offset = new Vector2( m_offsetx, m_offsety);
        if (useXOffsetRatio)
            offset.x = m_offsetx * wratio;
        if (useYOffsetRatio)
            offset.y = m_offsety * hratio;

        pos.x += offset.x;
        // Subtracting y undoes the negation done in Bind, so with no ratios the element keeps its
        // authored distance from the anchor.
        pos.y -= offset.y;

        Vector3 lpos = new Vector3(pos.x, pos.y, m_depth);
        m_transform.localPosition = lpos; 

        UIRoot root = GetComponent<UIRoot>();
        if (root != null)
        {
        }

        // m_width and m_height hold the authored local scale, not pixel sizes.
        Vector3 scale = new Vector3(m_width, m_height, 1);
		if (useWidthScaleRatio)
			scale.x = m_width * wratio;
		if (useHeightScaleRatio)
			scale.y = m_height * hratio;

        m_transform.localScale = scale;
    }
}

/*
 * Drives the scene camera: it follows the player sideways, blends between a base view and a zoomed
 * view, and adds a fading shake. Awake publishes the static Instance and records the base and zoom
 * directions. Start records the base position, which turns m_position_zoom from an offset into an
 * absolute point. Each Update runs shake, then move, then zoom. Because move reads the m_position
 * that the previous frame's zoom step computed, a zoom change reaches the position one frame
 * later.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so if more than one controller exists, the last one to wake is the one
	/// other classes reach.
	/// </summary>
	public static CameraController	Instance = null;
	private Transform 				m_transform;
	private Camera					m_camera;
	private Vector3					m_direction_base;
	private Vector3					m_direction_current;
	private Vector3					m_direction_zoom;
	private Vector3					m_position;
	private Vector3					m_position_base;
	private Vector3					m_position_zoom;
	private Vector3					m_position_shake = Vector3.zero;
	private float 					m_shake_left_time;
	private float 					m_shake_duration = 1;
	private float					m_fov_base = 60;
	private float					m_fov_zoom = 30;

	private float m_zoom_ratio;
	/// <summary>
	/// Fraction of the player's x position that the camera copies.
	/// </summary>
	private float m_side_move_ratio = 0.85f;

	private void Awake() 
	{
		Instance = this;

		m_transform = gameObject.transform;
		m_camera = gameObject.GetComponent<Camera>();

		// Facing set in the scene before any zoom; the zoom blend starts from here.
		m_direction_base = m_transform.forward;
		m_direction_current = m_direction_base;

		// Points mostly along +z and tilted downward; it is normalized so the blend ends on a unit
		// vector.
		m_direction_zoom = new Vector3(0, -0.75f, 4.0f);
		m_direction_zoom.Normalize();

		// Held as an offset here; Start adds the starting position to it.
		m_position_zoom = new Vector3(0, -0.3f, -1f);
	}

	private void Start() 
	{
		m_position = transform.position;
		m_position_base = transform.position;
		// For example, a start of (0, 2, -10) gives a zoom position of (0, 1.7, -11).
		m_position_zoom += m_position_base;
	}

	private void Update() 
	{
		float delta_time = Time.deltaTime;

		UpdateShake(delta_time);
		UpdateMove(delta_time);
		UpdateZoom(delta_time);
	}

	/// <summary>
	/// zoom_ratio is the Lerp weight used in UpdateZoom, where 0 gives the base view and 1 the
	/// zoomed view; both Lerps clamp it to that range.
	/// </summary>
	public void SetZoomFocus(Vector3 focus, float zoom_ratio, float fov)
	{
		m_fov_zoom = fov;
		m_zoom_ratio = zoom_ratio;
	}

	public void SetFogColor(Color color)
	{
		m_camera.backgroundColor = color;
	}

	public void SetShake(float duration)
	{
		// Restarts the shake at full strength and replaces any shake already running.
		m_shake_duration = duration;
		m_shake_left_time = m_shake_duration;
	}

	/// <summary>
	/// Returns a position measured from the screen centre and divided by UI's width and height
	/// ratios, which puts it in UI units; z keeps the depth from WorldToScreenPoint. Without a
	/// Camera component it returns zero.
	/// </summary>
	public Vector3 WorldToScreen(Vector3 worldPosition)
	{
		if (m_camera != null)
		{
			Vector3 pos = m_camera.WorldToScreenPoint(worldPosition);
			pos.x -= Screen.width * 0.5f;
			pos.y -= Screen.height * 0.5f;
			pos.x /= UI.ScreenWidthRatio;
			pos.y /= UI.ScreenHeightRatio;
			return pos;
		}
		return Vector3.zero;
	}

	private void UpdateShake(float deltaTime)
	{
		if (m_shake_left_time > 0)
		{
			float mag = 0.1f;
			m_shake_left_time = Mathf.Max(0, m_shake_left_time - deltaTime);
			// ratio falls from 1 to 0, which shrinks the amplitude and slows the wobble. For
			// example, at ratio 0.25, x = 0.1·sin(5π)·0.25 = 0 and y = 0.1·sin(2.5π)·0.25 = 0.025.
			float ratio = Mathf.Clamp01(m_shake_left_time / m_shake_duration);

			m_position_shake.x = mag * Mathf.Sin(ratio * Mathf.PI * 20) * ratio;
			m_position_shake.y = mag * Mathf.Sin(ratio * Mathf.PI * 10) * ratio;
			// Zeroing the offset once the timer runs out lets the camera settle exactly on its
			// path.
			if (ratio <= 0)
			{
				m_position_shake = Vector3.zero;
			}
		}
	}

	private void UpdateMove(float deltaTime)
	{
		// With no player, the position is never written, so shake and the zoom position show no
		// effect until one exists.
		if (SCENE.player != null)
		{
			Vector3 pos = m_position;
			// Only x tracks the player; y and z come from the zoom blend.
			pos.x = m_side_move_ratio * SCENE.player.transform.position.x;
			m_transform.position = pos + m_position_shake;
		}
	}

	public void UpdateZoom(float deltaTime)
	{
		// FOV, facing and resting position all blend by the same ratio. For example, 0.5 with the
		// default zoom FOV of 30 gives a FOV of 45.
		m_camera.fieldOfView = Mathf.Lerp(m_fov_base, m_fov_zoom, m_zoom_ratio);
		m_direction_current = Vector3.Lerp(m_direction_base, m_direction_zoom, m_zoom_ratio);
		m_transform.forward = m_direction_current;
		m_position = Vector3.Lerp(m_position_base, m_position_zoom, m_zoom_ratio);
	}
}

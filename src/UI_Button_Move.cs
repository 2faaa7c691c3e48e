/*
 * Turns touches on the move control into a left or right direction for the player each frame.
 * While pressed, the sign of the horizontal drag offset picks -1 or 1, and the matching handle is
 * enlarged and lit. The direction is passed to SCENE.player.MoveX and then cleared, so a value set
 * by PressMoveButton lasts only one frame.
 */
using UnityEngine;

public class UI_Button_Move : MonoBehaviour
{
	private bool m_isPressed = false;
	private Vector2 m_currentPoint = Vector2.zero;
	private Vector2 m_centerPoint = Vector2.zero;
	private float m_move_direction = 0;

	private Transform m_button_left;
	private Transform m_button_right;
	private GameObject m_glow_left;
	private GameObject m_glow_right;

	void Start()
	{
		m_centerPoint = Vector3.zero;

		m_button_left = transform.FindChild("Icon_Handle_Left");
		m_button_right = transform.FindChild("Icon_Handle_Right");
		m_glow_left = m_button_left.FindChild("Glow").gameObject;
		m_glow_right = m_button_right.FindChild("Glow").gameObject;
	}

	private float m_move_direction_old = -1;
	void Update()
	{
		// Returning early skips both the MoveX call and the reset, so any direction set in the
		// meantime is held until movement is enabled again.
		if(PLAYER.IsEnable_Move == false)
		{
			return;
		}

		if (m_isPressed)
		{
			Vector2 distance = m_currentPoint - m_centerPoint;
			m_move_direction = distance.x;
			if (SCENE.player != null)
			{
				// A drag of exactly zero matches neither branch and leaves the direction at 0.
				if(distance.x > 0)
				{
					m_move_direction = 1;
					m_button_left.localScale = Vector3.one;
					m_button_right.localScale = Vector3.one*1.25f;
					m_glow_left.SetActive(false);
					m_glow_right.SetActive(true);
				}

				if(distance.x < 0)
				{
					m_move_direction = -1;
					m_button_left.localScale = Vector3.one*1.25f;
					m_button_right.localScale = Vector3.one;
					m_glow_left.SetActive(true);
					m_glow_right.SetActive(false);
				}
			}
		}
		else
		{
			m_button_left.localScale = Vector3.one;
			m_button_right.localScale = Vector3.one;
			m_glow_left.SetActive(false);
			m_glow_right.SetActive(false);
		}

		if (SCENE.player != null)
		{
			SCENE.player.MoveX(m_move_direction);
		}

		if(m_move_direction_old != m_move_direction)
		{
			m_move_direction_old = m_move_direction;
		}

		// Because the direction is cleared every frame, PressMoveButton has to be called each
		// frame to keep moving.
		m_move_direction = 0.0f;
	}

	public void PressMoveButton(float direction)
	{
		m_move_direction = direction;
	}

	void OnPress(bool isPressed)
	{
		m_isPressed = isPressed;
		if (m_isPressed)
		{
			m_currentPoint = UICamera.lastTouchPosition;
			m_currentPoint.x -= Screen.width / 2;
			m_currentPoint.y -= Screen.height / 2;
			m_currentPoint.x -= transform.localPosition.x * UI.LocalWidthRatio;
			m_currentPoint.y -= transform.localPosition.y * UI.LocalHeightRatio;
		}
		else
		{
			m_currentPoint = m_centerPoint;
		}
	}

	void OnDrag(Vector2 delta)
	{
		m_currentPoint += delta;
	}

}

/*
 * Relays press and drag messages received by this object to the target's object through
 * SendMessage. Nothing happens when target is unset.
 */
using UnityEngine;

public class UI_Dragger : MonoBehaviour
{
	public Transform target;

	void OnPress(bool isPressed)
	{
		if (target != null)
			target.SendMessage("OnPress", isPressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (target != null)
			target.SendMessage("OnDrag", delta);
	}
}

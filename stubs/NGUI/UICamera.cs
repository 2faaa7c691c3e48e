// Stand-in for NGUI's UICamera: the touches that the host delivers (Press, Drag, Release, Click, Drop) reach the objects as
// NGUI's messages, sent with SendMessage: OnPress, OnDragStart, OnDrag, OnDragOver, OnDragOut, OnDrop, OnDragEnd, OnClick.
// An object that is not active in the hierarchy, or whose collider is disabled, is not hit by a touch.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The state of the touch.</summary>
	public class MouseOrTouch
	{
		/// <summary>The object the touch went down on.</summary>
		public GameObject pressed;
		/// <summary>The object that gets the drag events; an OnDragStart handler may hand them to another (a drag ghost).</summary>
		public GameObject dragged;
		public bool dragStarted;
	}

	static bool s_down;
	// The object under the dragging touch: it has had OnDragOver and gets OnDragOut when the touch leaves it.
	static GameObject s_hovered;

	/// <summary>The touch being delivered.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	/// <summary>Where the touch is on the screen, in pixels from the bottom left corner.</summary>
	public static Vector2 lastTouchPosition;

	/// <summary>The host's part: the touch goes down on go (at its centre) and go gets OnPress(true).</summary>
	public static void Press(GameObject go)
	{
		if (!IsHit(go))
			return;
		s_down = true;
		s_hovered = null;
		currentTouch.pressed = go;
		currentTouch.dragged = go;
		currentTouch.dragStarted = false;
		lastTouchPosition = ScreenPosition(go.transform);
		go.SendMessage("OnPress", true);
	}

	/// <summary>The host's part: the pressed touch moves by delta pixels and is now over go. The first move starts the drag
	/// (OnDragStart to the pressed object); the object under the touch gets OnDragOver / OnDragOut; the dragged object
	/// gets OnDrag(delta).</summary>
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (!s_down)
			return;
		lastTouchPosition += delta;
		if (!currentTouch.dragStarted)
		{
			currentTouch.dragStarted = true;
			Notify(currentTouch.pressed, "OnDragStart", null);
		}
		GameObject over = IsHit(go) ? go : null;
		if (over != s_hovered)
		{
			Notify(s_hovered, "OnDragOut", currentTouch.dragged);
			Notify(over, "OnDragOver", currentTouch.dragged);
			s_hovered = over;
		}
		Notify(currentTouch.dragged, "OnDrag", delta);
	}

	/// <summary>The host's part: the touch comes up over go. The pressed object gets OnPress(false); after a drag go gets
	/// OnDrop(dragged object) and the dragged object OnDragEnd; else, over the pressed object, that gets OnClick.</summary>
	public static void Release(GameObject go)
	{
		if (!s_down)
			return;
		GameObject over = IsHit(go) ? go : null;
		GameObject pressed = currentTouch.pressed;
		GameObject dragged = currentTouch.dragged;
		Notify(pressed, "OnPress", false);
		if (currentTouch.dragStarted)
		{
			Notify(over, "OnDrop", dragged);
			Notify(s_hovered, "OnDragOut", dragged);
			Notify(dragged, "OnDragEnd", null);
		}
		else if (over != null && over == pressed)
			Notify(pressed, "OnClick", null);
		s_down = false;
		s_hovered = null;
		currentTouch.pressed = null;
		currentTouch.dragged = null;
		currentTouch.dragStarted = false;
	}

	/// <summary>The host's part: a tap on go.</summary>
	public static void Click(GameObject go)
	{
		if (!IsHit(go))
			return;
		Press(go);
		Release(go);
	}

	/// <summary>The host's part: a drag that starts on from and is let go over to.</summary>
	public static void Drop(GameObject from, GameObject to)
	{
		if (!IsHit(from))
			return;
		Press(from);
		Drag(from, new Vector2(1f, 1f));
		Release(to);
	}

	static void Notify(GameObject go, string message, object value)
	{
		if (go != null)
			go.SendMessage(message, value);
	}

	/// <summary>Only an active object with an enabled collider (or none: the placeholder prefabs name no colliders) is hit.</summary>
	static bool IsHit(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
			return false;
		Collider[] colliders = go.GetComponents<Collider>();
		foreach (Collider c in colliders)
		{
			if (c.enabled)
				return true;
		}
		return colliders.Length == 0;
	}

	/// <summary>World units per screen pixel in the UI that holds t (the UIRoot's manualHeight spans the screen's height),
	/// and the transform of that UI's root.</summary>
	internal static float PixelSize(Transform t, out Transform root)
	{
		foreach (UIRoot r in Host.FindAll<UIRoot>())
		{
			for (Transform p = t; p != null; p = p.parent)
			{
				if (p == r.transform)
				{
					root = p;
					return p.lossyScale.y * r.manualHeight / Screen.height;
				}
			}
		}
		root = t.root;
		return 1f;
	}

	static Vector2 ScreenPosition(Transform t)
	{
		Transform root;
		float pixel = PixelSize(t, out root);
		Vector3 d = t.position - root.position;
		return new Vector2(Screen.width * 0.5f + d.x / pixel, Screen.height * 0.5f + d.y / pixel);
	}
}

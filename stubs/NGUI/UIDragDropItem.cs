// Stand-in for NGUI's UIDragDropItem: an item that follows the touch while it is dragged and, when the drag ends after
// the drop target has had OnDrop, is destroyed if it is a clone made for the drag (cloneOnDrag).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	/// <summary>The item is a copy made for the drag: it goes away when the drag ends.</summary>
	public bool cloneOnDrag;

	protected bool mDragging;

	/// <summary>Nothing to set up here; the subclasses call it when they start a drag themselves.</summary>
	protected virtual void Start()
	{
	}

	/// <summary>The drag of this item begins: it follows the touch from now on.</summary>
	protected virtual void OnDragDropStart()
	{
		mDragging = true;
	}

	void OnDrag(Vector2 delta)
	{
		if (!mDragging)
			return;
		Transform root;
		float pixel = UICamera.PixelSize(transform, out root);
		transform.position += (Vector3)(delta * pixel);
	}

	void OnDragEnd()
	{
		if (!mDragging)
			return;
		mDragging = false;
		OnDragDropRelease();
	}

	void OnDragDropRelease()
	{
		if (cloneOnDrag)
			Destroy(gameObject);
	}
}

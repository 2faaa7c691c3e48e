/*
 * One quad of the drag trail: four corners with matching UVs.
 */
using UnityEngine;

public class DragTrailFace 
{
	public Vector2[] position = new Vector2[4];
	public Vector2[] uv = new Vector2[4];
}

/*
 * One sampled drag point with its half-width and its age in seconds.
 */
using UnityEngine;

public class DragTrailSegment
{
	public Vector2 position = Vector2.zero;
	public float height = 25;
	public float elapsedTime;
}

namespace AnimationOrTween
{
	/// <summary>
	/// Defines how to play the specified animation: forward, backwards, or pick one based on the current state.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values are -1, 0 and 1, so Reverse and Forward carry the sign of the playback direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}

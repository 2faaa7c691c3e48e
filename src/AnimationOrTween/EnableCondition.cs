namespace AnimationOrTween
{
	/// <summary>
	/// If the target has gone disabled, enable it on start.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, which makes it the default when nothing is set.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}

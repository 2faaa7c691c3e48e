namespace AnimationOrTween
{
	/// <summary>
	/// When the animation has finished, disable the object.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values match the Direction values, so Reverse pairs with -1 and Forward with 1.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

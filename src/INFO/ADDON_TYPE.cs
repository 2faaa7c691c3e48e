namespace INFO
{
	/// <summary>
	/// Weapon add-on index: LASER is addons[0], ASSAULT addons[1].
	/// </summary>
	public enum ADDON_TYPE
	{
		LASER = 0,
		ASSAULT = 1,
	}
}

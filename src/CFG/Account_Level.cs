namespace CFG
{
	/// <summary>
	/// Difficulties, in the order of ACCOUNT.Record_Stages and DEF.WORD.Levels (which shows
	/// Infection as "Crazy"). Infection is the top one.
	/// </summary>
	public enum Account_Level
	{
		Infection = 2,
	}
}

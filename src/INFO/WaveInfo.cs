using System.Collections.Generic;

namespace INFO
{
	/// <summary>
	/// A wave of a stage (a <Wave> child of a stage row).
	/// </summary>
	public class WaveInfo
	{
		/// <summary>
		/// Travelled distance that activates the wave.
		/// </summary>
		public float position;
		public string enemy_key;
		public int count;
		/// <summary>
		/// Seconds between spawns.
		/// </summary>
		public float tick;
		/// <summary>
		/// ABILITY name; "" is none.
		/// </summary>
		public string ability_key;
		public int ability_level;
		/// <summary>
		/// Items the wave's enemies drop; null when the wave has no <Reward>.
		/// </summary>
		public ItemRewardInfo reward;
	}

	public class ItemRewardInfo
	{
		/// <summary>
		/// Number of drops.
		/// </summary>
		public int count;
		public List<ItemDropRatio> drop_list = new List<ItemDropRatio>();
	}

	public class ItemDropRatio
	{
		public string item_key;
		/// <summary>
		/// Probability 0..1, summed along the list against one roll.
		/// </summary>
		public float drop_ratio;
	}
}

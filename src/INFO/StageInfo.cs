using System.Collections.Generic;
using UnityEngine;

namespace INFO
{
	// STAGE
	public class StageInfo
	{
		public int id;
		public string key;
		public string caption;
		public string comment;
		public string briefing;
		/// <summary>
		/// Full Resources path of the background prefab.
		/// </summary>
		public string path;
		/// <summary>
		/// Tunnel radius.
		/// </summary>
		public float size;
		/// <summary>
		/// Distance to travel.
		/// </summary>
		public float length;
		public string emit_enemy_key;
		/// <summary>
		/// Seconds between random spawns at the start (x) and at the end (y).
		/// </summary>
		public Vector2 emit_tick;
		/// <summary>
		/// Least (x) and most (y) enemies a random spawn makes.
		/// </summary>
		public Vector2 emit_count;
		public int clear_score;
		public int clear_cell;
		/// <summary>
		/// Most mistakes for rank S, A and B; ascending, miss_rank_b at least 1.
		/// </summary>
		public int miss_rank_s;
		public int miss_rank_a;
		public int miss_rank_b;
		/// <summary>
		/// Battery drained per second, one value a difficulty (Normal, Hard, Crazy).
		/// </summary>
		public float[] battery_cost;
		public bool is_boss_stage;
		public bool is_last_stage;

		public List<WaveInfo> sector_wave_list = new List<WaveInfo>();

		public int MissRank_S { get { return miss_rank_s; } }
		public int MissRank_A { get { return miss_rank_a; } }
		public int MissRank_B { get { return miss_rank_b; } }

		public bool IsBossStage { get { return is_boss_stage; } }
		public bool IsLastStage { get { return is_last_stage; } }

		public float GetBatteryCost(int level)
		{
			return battery_cost[level];
		}
	}
}

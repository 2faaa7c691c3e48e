/*
 * Records the outcome of one hit. Reset zeroes every field and clears the weapon so one instance
 * can be reused.
 */
using UnityEngine;

public class HitInfo
{
	public bool is_hit;
	public bool is_critical;
	public int count;
	public float damage;
	public float nearest_distance;
	public INST.Weapon weapon;

	public HitInfo()
	{
	}
	public void Reset()
	{
		is_hit = false;
		is_critical = false;
		count = 0;
		damage = 0f;
		nearest_distance = 0f;
		weapon = null;
	}
}

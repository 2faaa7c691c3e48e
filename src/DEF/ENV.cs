/*
 * Shared tunnel values; the collision radius is worked out on each read, so the default 3 gives
 * 3.75.
 */
using UnityEngine;

namespace DEF
{
	public static class ENV
	{
		public static float tunnel_radius = 3f;
		public static float emit_z = 120f;

		public static float tunnel_radius_collide {
			get {
				return tunnel_radius + 0.75f;
			}
		}
	}
}

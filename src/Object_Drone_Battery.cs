/*
 * Orbiting drone whose per-frame hook does nothing, so it only circles the player.
 */
using UnityEngine;

public class Object_Drone_Battery : Object_Drone
{
	protected override void CheckOnProcess( float deltaTime )
	{

	}
}

/// <summary>
/// Volume scales for sounds; PLAY is the full volume of play sounds, which callers scale down.
/// </summary>
public static class VOLUME
{
	public static float PLAY = 1.0f;
}

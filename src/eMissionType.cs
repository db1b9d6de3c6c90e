/// <summary>
/// How a mission is unlocked: normal after the previous one, free always, premium by purchase or video.
/// </summary>
public enum eMissionType
{
	normal = 0,
	free,
	premium,
}

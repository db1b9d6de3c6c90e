/// <summary>
/// Background look of a wave.
/// </summary>
public enum eMissionSkin
{
	normal = 0,
	night,
	retro,
}

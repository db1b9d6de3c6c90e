/// <summary>
/// Survival modes, each with its own wave table in Waves.
/// </summary>
public enum eSurvival
{
	none = 0,
	classic,
	extreme,
	lightning,
}

/// <summary>
/// Prizes unlocked by mission progress (see GamePrizes).
/// </summary>
public enum ePrize
{
	tophat = 0,
	retro,
	decoration_crystal_blue_1st,
}

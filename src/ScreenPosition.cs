/// <summary>
/// Anchor points on the screen for ScreenPlacementExtension.
/// </summary>
public enum ScreenPosition
{
	UpperLeft = 0,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight,
}

/// <summary>
/// Sorting layers, in draw order. The value is used directly as Renderer.sortingLayerID; ids 2 and 4 are
/// SortingLayer.eLayer's.
/// </summary>
public enum eSortingLayer
{
	BACKGROUND = 0,
	Player = 1,
	Text = 3,
	UI = 5,
	Foreground = 6,
}

/// <summary>
/// Sorting layers, in draw order. The value is used directly as Renderer.sortingLayerID.
/// </summary>
public enum eSortingLayer
{
	BACKGROUND = 0,
	Player,
	Text,
	UI,
	Foreground,
}

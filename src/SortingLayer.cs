/// <summary>
/// Sorting layers set by ID from code; the value is used directly as Renderer.sortingLayerID.
/// </summary>
public class SortingLayer
{
	public enum eLayer
	{
		shadows_2 = 2,
		results_4 = 4,
	}
}

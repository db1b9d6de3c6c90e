/// <summary>
/// Object layers. The value is used directly as GameObject.layer; layer 8 is the one the GUI camera shows.
/// </summary>
public enum eLayer
{
	Game = 9,
	GUI = 8,
}

/// <summary>
/// Cameras that OTCameras.GetCamera hands out.
/// </summary>
public enum eCameraType
{
	Game = 0,
	GUI,
}

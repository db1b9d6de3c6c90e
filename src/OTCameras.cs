/*
 * Registers itself in Awake as the static INSTANCE and hands out the game and GUI cameras, casting
 * the stored base references to their subclasses. Camera scripts raise the static OnCameraUpdate
 * delegate after they change, so listeners subscribe to it here.
 */
using UnityEngine;

public class OTCameras : MonoBehaviour
{
	public delegate void CameraUpdateDel();
	private static CameraUpdateDel m_onCameraUpdate = null;
	public static CameraUpdateDel OnCameraUpdate{get{return m_onCameraUpdate;}set{m_onCameraUpdate = value;}}
	
	public OTCameraBase m_guiCamera;
	public OTGameCamera GameCamera{ get {return (OTGameCamera)m_gameCamera;} }
	public OTGUICamera GUICamera{ get {return (OTGUICamera)m_guiCamera;} }
	public OTCameraBase m_gameCamera;
	public const string c_guiCameraName = "GUICamera";
	public const string c_gameCameraName = "GameCamera";
	
	private static OTCameras m_instance;
	public static OTCameras INSTANCE {get { return m_instance; }}
	
	private void Awake()
	{
		m_instance = this;
	}

	public Camera GetCamera( eCameraType type )
	{
		switch(type)
		{
		case eCameraType.Game:
			return m_gameCamera.camera;
		case eCameraType.GUI:
			return m_guiCamera.camera;
		}
		return null;
	}

	public static Camera GetTopCamera()
	{
		// Picks the highest depth; on equal depth the earlier camera in Camera.allCameras is kept,
		// since only a strictly greater depth replaces it.
		Camera topCamera = Camera.allCameras[0];
		for( int i = 1; i < Camera.allCameras.Length; i++ )
		{
			if( Camera.allCameras[i].depth > topCamera.depth )
				topCamera = Camera.allCameras[i];
		}

		return topCamera;
	}

}

using UnityEngine;

#if UNITY_EDITOR
[ExecuteInEditMode()]
#endif

public class OTGUIScreenAlign : MonoBehaviour
{
	public enum eVerticalAlign
	{
		none = -1,

		top = 0,
		center,
		bottom,
		
		qty,
	};

	public enum eHorizontalAlign
	{
		none = -1,

		left = 0,
		middle,
		right,

		qty,
	};

	public eVerticalAlign m_verticalAlign = eVerticalAlign.none;
	public eHorizontalAlign m_horizontalAlign = eHorizontalAlign.none;
	public Vector3 m_offset = Vector3.zero;
	public Vector3 m_minClamp = Vector3.zero;
	
	private Camera m_camera;
	private bool m_isActive = true;
	private Vector3 m_cachedOffset = Vector3.zero;
	
	#region Properties
	public bool IsActive
	{
		get { return m_isActive; }
		set { m_isActive = value; }
	}

	private Camera cam
	{
		get
		{
#if UNITY_EDITOR
			if (Application.isPlaying)
				return m_camera;
			else
			    return Camera.main;
#else
			return m_camera;
#endif
		}
	}
	#endregion
	
	#region Build-in Methods
	// Use this for initialization
	void Awake()
	{
		OTCameras.OnCameraUpdate += UpdatePosition;
	}
	
	void Start()
	{
		LateUpdate();
	}
	
	void OnEnable()
	{
		UpdatePosition();	
	}
	
	void OnDestroy()
	{
		OTCameras.OnCameraUpdate -= UpdatePosition;
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		if (IsActive && m_cachedOffset != m_offset)
		   UpdatePosition();
	}
	#endregion

	public Vector3 GetFinalPosition()
	{
		if (OTCameras.INSTANCE == null)
			return transform.position;
		
		if (m_camera == null)
			m_camera = (gameObject.layer == (int)eLayer.GUI) ? OTCameras.INSTANCE.GUICamera.camera : OTCameras.INSTANCE.GameCamera.camera ;
		
		Vector3 pos = transform.position;
		Quaternion cameraRotation = cam.transform.rotation;
		cam.transform.rotation = Quaternion.identity;
		
#region Vertical alignment
		switch (m_verticalAlign)
		{
		case eVerticalAlign.top:
			pos.y = cam.ScreenToWorldPoint(new Vector3(0, Screen.height)).y;
			break;
			
		case eVerticalAlign.center:
			pos.y = cam.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f)).y;
			break;
			
		case eVerticalAlign.bottom:
			pos.y = cam.ScreenToWorldPoint(new Vector3(0, 0)).y;
			break;
		}
#endregion
		
#region Horizontal alignment
		switch (m_horizontalAlign)
		{
		case eHorizontalAlign.left:
			pos.x = cam.ScreenToWorldPoint(new Vector3(0, 0)).x;
			break;
			
		case eHorizontalAlign.middle:
			pos.x = cam.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0)).x;
			break;
		
		case eHorizontalAlign.right:
			pos.x = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x;
			break;
		}
#endregion

		cam.transform.rotation = cameraRotation;
		pos = new Vector3(
		                  Mathf.Clamp(pos.x, -Constants.MaxScreenWidth/Constants.PixelsPerUnit, Constants.MaxScreenWidth/Constants.PixelsPerUnit),
		                  Mathf.Clamp(pos.y, -Constants.MaxScreenHeight/Constants.PixelsPerUnit, Constants.MaxScreenHeight/Constants.PixelsPerUnit),
		                  pos.z);

		if (m_minClamp != Vector3.zero)
		{
			pos = new Vector3(Mathf.Max(pos.x, m_minClamp.x),Mathf.Max(pos.y, m_minClamp.y),Mathf.Max(pos.z, m_minClamp.z));
		}

		return pos + m_offset;
	}
	
	private void UpdatePosition()
	{
		transform.position = GetFinalPosition();
		m_cachedOffset = m_offset;
	}
}

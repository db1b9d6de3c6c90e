/*
 * Draws a two-colour gradient quad behind the scene, sized as a fraction of the screen seen by the
 * chosen camera. Awake subscribes to OTCameras.OnCameraUpdate and OnDestroy unsubscribes, so the
 * mesh is rebuilt every time the cameras change. Start finds the camera, gives the renderer a
 * vertex-gradient material and sorting values, and builds the first mesh. Vertices 0 and 1 take
 * the top colour and vertices 2 and 3 the bottom colour, and the GPU blends between them.
 */
using UnityEngine;

/*
 * OTGradientBackground
 * 
 * Used to create a 4-point gradient to use as a background.
 * 
 */
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class OTGradientBackground : MonoBehaviour
{
    public eSortingLayer m_sortingLayer;
    public int m_sortingLayerOrder = 0;
    public eCameraType m_cameraType = eCameraType.Game;
    /// <summary>
    /// x and width are the left and right edges as screen fractions. y is the top offset from the
    /// top of the screen. height sets the bottom edge through the formula in UpdateMesh.
    /// </summary>
    public Rect m_screenPercent = new Rect(0, 0, 1, 1);
    public Color m_topColor = Color.white;
    public Color m_bottomColor = Color.blue;

    private Mesh m_mesh;
    private Camera m_cam;
	
	//-----------------------------------------------------------------------------------------------
    private void Awake()
    {
        // The subscription is made before Start. Any camera update before then is ignored because
        // m_cam is still null.
        OTCameras.OnCameraUpdate += UpdateMesh;
    }

    //-----------------------------------------------------------------------------------------------
    void Start()
    {
        m_cam = OTCameras.INSTANCE.GetCamera(m_cameraType);

        // Create Material
        Material material = new Material(Shader.Find("Ixvira/VertexGradient"));
        gameObject.renderer.material = material;
        // The enum value is used directly as the sorting layer ID.
        gameObject.renderer.sortingLayerID = (int)m_sortingLayer;
        gameObject.renderer.sortingOrder = m_sortingLayerOrder;

        // Init Mesh
        UpdateMesh();
    }

    //-----------------------------------------------------------------------------------------------
    private void OnDestroy()
    {
        // Without this, the static event would keep calling UpdateMesh after the object is
        // destroyed.
        OTCameras.OnCameraUpdate -= UpdateMesh;
    }

    //-----------------------------------------------------------------------------------------------
    public void SetColors(Color topColor, Color bottomColor)
    {
        m_topColor = topColor;
        m_bottomColor = bottomColor;

        // Needs the mesh that UpdateMesh creates. The order matches the vertices: top-left,
        // top-right, bottom-left, bottom-right.
        m_mesh.colors = new Color[]{
			m_topColor,
			m_topColor,
			m_bottomColor,
			m_bottomColor,
        };
    }

    //-----------------------------------------------------------------------------------------------
    private void UpdateMesh()
    {
        // No mesh is built until Start has found the camera.
        if (m_cam == null)
        {
            return;
        }

        // The camera is reset to no rotation, x = y = 0, and at least full-screen size for the
        // projection. This makes the corners independent of the current pan and zoom. Its real
        // settings are restored afterwards.
        Quaternion r = m_cam.transform.rotation;
        m_cam.transform.rotation = Quaternion.identity;

        Vector3 p = m_cam.transform.position;
        m_cam.transform.position = new Vector3(0, 0, m_cam.transform.position.z);

        float old_fov = m_cam.orthographicSize;
        // A camera zoomed in below the full-screen size is widened for the projection, so the quad
        // never comes out smaller than the screen.
        if (m_cam.orthographicSize < OTCameras.INSTANCE.GameCamera.FullScreen)
        {
            m_cam.orthographicSize = OTCameras.INSTANCE.GameCamera.FullScreen;
        }

        // Create Bounds once; later camera updates move its corners.
        if (m_mesh == null)
        {
            m_mesh = new Mesh();
        }
        // The depth −z puts the points on the z = 0 plane when the camera sits at a negative z.
        // With the default rect on a 1920×1080 screen, the top is at 1080 px and the bottom at 540
        // − 0.5 × 1080 = 0 px. On a 1080×1920 screen the bottom would be at 960 − 540 = 420 px.
        m_mesh.vertices = new Vector3[]
		{
			m_cam.ScreenToWorldPoint(new Vector3(m_screenPercent.x * Screen.width, (1-m_screenPercent.y) * Screen.height, -m_cam.transform.position.z)),
			m_cam.ScreenToWorldPoint(new Vector3(m_screenPercent.width * Screen.width, (1-m_screenPercent.y) * Screen.height, -m_cam.transform.position.z)),
			
			m_cam.ScreenToWorldPoint(new Vector3(m_screenPercent.x * Screen.width, Screen.height/2f - (m_screenPercent.height - 0.5f) * Mathf.Min(Screen.height, Screen.width), -m_cam.transform.position.z)),
			m_cam.ScreenToWorldPoint(new Vector3(m_screenPercent.width * Screen.width, Screen.height/2f - (m_screenPercent.height - 0.5f) * Mathf.Min(Screen.height, Screen.width), -m_cam.transform.position.z)),

		};
        // Restored here so other users of the camera never see the temporary pose.
        m_cam.transform.rotation = r;
        m_cam.transform.position = p;
        m_cam.orthographicSize = old_fov;

        m_mesh.colors = new Color[]{
			m_topColor,
			m_topColor,
			m_bottomColor,
			m_bottomColor,
        };
        // Two triangles, 0-1-2 and 1-3-2, cover the quad.
        m_mesh.triangles = new int[]{
			0,1,2,
			1,3,2,
		};
        // The MeshFilter gets the same mesh object on every rebuild.
        gameObject.GetComponent<MeshFilter>().mesh = m_mesh;
    }
}

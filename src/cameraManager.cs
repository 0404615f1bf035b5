/*
 * Fits a fixed game resolution onto any screen by shrinking the camera viewport to a centered
 * rect, leaving bars on the long side, and records the pixel scale factor. A single shared
 * background camera, drawn first and clearing to black, fills those bars.
 */
using UnityEngine;

public class cameraManager : MonoBehaviour
{

    [SerializeField] int gameWidth;
    [SerializeField] int gameHeight;
    float scaling;
    static Camera _backgroundCamera = null;

    // Use this for initialization
    void Awake()
    {
        Camera mainCamera = GetComponent<Camera>();

        float gameaspect = (float)gameHeight / (float)gameWidth;
        float screenaspect = (float)Screen.height / (float)Screen.width;

        // Example: a 720×1280 game on a 1080×2340 screen takes the else branch, giving a rect
        // height of about 0.82 centered vertically and scaling 1080 / 720 = 1.5.
        if (gameaspect > screenaspect)
        {
            float scalewidth = screenaspect / gameaspect;
            mainCamera.rect = new Rect((1f - scalewidth) * 0.5f, 0f, scalewidth, 1f);
            scaling = (float)Screen.height / (float)gameHeight;
        }
        else
        {
            float scaleheight = gameaspect / screenaspect;
            mainCamera.rect = new Rect(0f, (1f - scaleheight) * 0.5f, 1f, scaleheight);
            scaling = (float)Screen.width / (float)gameWidth;
        }

    }

    void Start()
    {
        CreateBackgroundCamera();
    }

    void CreateBackgroundCamera()
    {
        // The field is static, so only the first cameraManager creates the camera.
        if (_backgroundCamera != null)
        {
            return;
        }

        GameObject backgroundCameraContainer = new GameObject("Background Color Camera");

        _backgroundCamera = backgroundCameraContainer.AddComponent<Camera>();

        _backgroundCamera.depth = -99;

        _backgroundCamera.fieldOfView = 1;

        _backgroundCamera.farClipPlane = 1.1f;

        _backgroundCamera.nearClipPlane = 1f;

        // A culling mask of 0 renders no objects, so this camera only clears.
        _backgroundCamera.cullingMask = 0;

        _backgroundCamera.depthTextureMode = DepthTextureMode.None;

        _backgroundCamera.backgroundColor = Color.black;

        _backgroundCamera.renderingPath = RenderingPath.VertexLit;

        _backgroundCamera.clearFlags = CameraClearFlags.SolidColor;

        _backgroundCamera.useOcclusionCulling = false;

        backgroundCameraContainer.hideFlags = HideFlags.NotEditable;
    }

    public float getScaling()
    {
        return scaling;
    }


}

// Stand-in for UnityEngine.Camera: view settings held as state (nothing is rendered) and the
// projections between world, viewport and screen points, worked out from the camera's transform,
// fieldOfView or orthographicSize, aspect and the screen (or target texture) size.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? _aspect;

        // The first enabled camera tagged "MainCamera" in the active scene.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float aspect
        {
            get { return _aspect ?? (float)pixelWidth / pixelHeight; }
            set { _aspect = value; }
        }

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public int cullingMask { get; set; } = -1;

        public float depth { get; set; }

        public RenderTexture targetTexture { get; set; }

        int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }

        int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        // Viewport x and y run 0..1 across the view; z is the distance along the camera's forward.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : v.z * TanHalfFov;
            float halfWidth = halfHeight * aspect;
            return new Vector3(v.x / halfWidth * 0.5f + 0.5f, v.y / halfHeight * 0.5f + 0.5f, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        // The ray starts on the near clip plane, as Unity's does.
        public Ray ViewportPointToRay(Vector3 position)
        {
            float x = (position.x - 0.5f) * 2f;
            float y = (position.y - 0.5f) * 2f;
            Quaternion rot = transform.rotation;
            if (orthographic)
            {
                Vector3 offset = new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane);
                return new Ray(transform.position + rot * offset, rot * Vector3.forward);
            }
            Vector3 dir = new Vector3(x * TanHalfFov * aspect, y * TanHalfFov, 1f);
            return new Ray(transform.position + rot * (dir * nearClipPlane), rot * dir);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }
}

// Stand-in for UnityEngine.Camera (Unity engine): an orthographic camera mapping screen pixels to world points.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> sCameras = new List<Camera>();

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        public Camera() { sCameras.Add(this); }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                sCameras.RemoveAll(c => c.mDestroyed);
                return sCameras.Find(c => c.mGameObject != null && c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        /// <summary>
        /// Unity uses a perspective projection when orthographic is false and applies the camera's
        /// rotation; this stub always maps orthographically and ignores rotation.
        /// </summary>
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel,
                cam.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width * 0.5f,
                (position.y - cam.y) / UnitsPerPixel + Screen.height * 0.5f, position.z - cam.z);
        }
    }
}

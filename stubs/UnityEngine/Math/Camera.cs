// Stand-in for UnityEngine.Camera: keeps its projection settings and maps between world and screen
// (pixels of Screen.width x Screen.height, z = distance along the camera's forward). Draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();

        public Camera() { cameras.Add(this); }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c == null);
                return cameras.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");
            }
        }

        public bool orthographic;
        public float orthographicSize = 5f;
        // Vertical, in degrees.
        public float fieldOfView = 60f;
        float? _aspect;
        public float aspect { get => _aspect ?? (float)Screen.width / Screen.height; set => _aspect = value; }

        public Vector3 WorldToScreenPoint(Vector3 position) =>
            WorldToScreen(transform.position, transform.rotation, position, orthographic, orthographicSize, fieldOfView, aspect, Screen.width, Screen.height);

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ScreenToWorld(transform.position, transform.rotation, position, orthographic, orthographicSize, fieldOfView, aspect, Screen.width, Screen.height);

        // Half the view's height and width at distance z in front of the camera.
        static void HalfView(bool ortho, float size, float fov, float aspect, float z, out float hw, out float hh)
        {
            hh = ortho ? size : z * (float)Math.Tan(fov * Math.PI / 360.0);
            hw = hh * aspect;
        }

        internal static Vector3 WorldToScreen(Vector3 camPos, Quaternion camRot, Vector3 p, bool ortho, float size, float fov, float aspect, float w, float h)
        {
            var l = Quaternion.Inverse(camRot) * (p - camPos);
            HalfView(ortho, size, fov, aspect, l.z, out float hw, out float hh);
            return new Vector3(w * 0.5f * (1 + l.x / hw), h * 0.5f * (1 + l.y / hh), l.z);
        }

        internal static Vector3 ScreenToWorld(Vector3 camPos, Quaternion camRot, Vector3 s, bool ortho, float size, float fov, float aspect, float w, float h)
        {
            HalfView(ortho, size, fov, aspect, s.z, out float hw, out float hh);
            var l = new Vector3((s.x / w * 2 - 1) * hw, (s.y / h * 2 - 1) * hh, s.z);
            return camPos + camRot * l;
        }
    }
}

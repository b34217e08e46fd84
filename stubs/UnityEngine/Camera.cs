// Stand-in for Unity's engine core: Camera (Camera.main, orthographic world/viewport/screen conversions).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        float? aspectOverride;

        public Camera() { cameras.Add(this); }

        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c.isDead);
                return cameras.Find(c => c.go != null && !c.go.isAsset && c.enabled && c.go.activeInHierarchy && c.go.CompareTag("MainCamera"));
            }
        }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return aspectOverride ?? (float)Screen.width / Screen.height; } set { aspectOverride = value; } }

        /// <summary>
        /// Projection is always orthographic, even when orthographic is false, unlike Unity, which
        /// projects perspective cameras by their field of view.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographicSize * 2, w = h * aspect;
            return new Vector3(l.x / w + 0.5f, l.y / h + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize * 2, w = h * aspect;
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * w, (v.y - 0.5f) * h, v.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
    }
}

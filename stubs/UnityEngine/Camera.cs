// Stand-in for the Unity engine (UnityEngine): Camera (an orthographic camera: main, rect,
// orthographicSize, WorldToScreenPoint) and Screen (its size in pixels; settable here so the
// example and the tests can pick it, default 1280 x 720).
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        internal float m_OrthographicSize = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.SceneObjects())
                {
                    if (go.m_Tag != "MainCamera" || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.m_Components)
                    {
                        Camera cam = c as Camera;
                        if (!(cam is null) && !cam.m_Destroyed && cam.m_Enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>The part of the screen it draws to, in fractions of the screen (0..1).</summary>
        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        /// <summary>Half the height of the view, in world units.</summary>
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>
        /// World point to screen pixels (origin bottom-left): the view is 2*orthographicSize high,
        /// as wide as the pixel aspect of its rect, centred on the camera's position. z is the
        /// distance in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float pixelWidth = m_Rect.width * Screen.width;
            float pixelHeight = m_Rect.height * Screen.height;
            float size = m_OrthographicSize;
            float halfWidth = pixelHeight == 0 ? 0 : size * pixelWidth / pixelHeight;
            float fx = halfWidth == 0 ? 0 : (position.x - cam.x + halfWidth) / (2f * halfWidth);
            float fy = size == 0 ? 0 : (position.y - cam.y + size) / (2f * size);
            return new Vector3(
                (m_Rect.x + fx * m_Rect.width) * Screen.width,
                (m_Rect.y + fy * m_Rect.height) * Screen.height,
                position.z - cam.z);
        }
    }

    public static class Screen
    {
        private const int DefaultWidth = 1280;
        private const int DefaultHeight = 720;

        public static int width { get; set; } = DefaultWidth;

        public static int height { get; set; } = DefaultHeight;

        internal static void ResetState()
        {
            width = DefaultWidth;
            height = DefaultHeight;
        }
    }
}

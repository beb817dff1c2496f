// Stand-in for the game engine: camera with a plain projection, rays, colliders (each a plane) and RectTransformUtility.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        // Distance along the ray to the plane through `point` with normal `normal`, or -1 when it is missed.
        internal float PlaneDistance(Vector3 point, Vector3 normal)
        {
            float d = Vector3.Dot(m_Direction, normal);
            if (Math.Abs(d) < 1E-6f)
            {
                return -1f;
            }
            float t = Vector3.Dot(point - m_Origin, normal) / d;
            return t >= 0f ? t : -1f;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    // Stand-in shape: a collider is the plane through its position, facing its up direction (a ground).
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float t = ray.PlaneDistance(transform.position, transform.rotation * Vector3.up);
            if (!m_Enabled || t < 0f || t > maxDistance)
            {
                return false;
            }
            hitInfo.point = ray.GetPoint(t);
            return true;
        }
    }

    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> s_Cameras = new List<Camera>();

        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;

        public Camera()
        {
            s_Cameras.Add(this);
        }

        // The first camera that is active and enabled.
        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c == null);
                return s_Cameras.Find(c => c.isActiveAndEnabled);
            }
        }

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        private float Aspect()
        {
            return (float)Screen.width / Screen.height;
        }

        // Half extents of the view at distance 1 (perspective) or of the view box (orthographic).
        private Vector2 HalfView()
        {
            float h = m_Orthographic ? m_OrthographicSize : (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector2(h * Aspect(), h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView();
            float scale = m_Orthographic || Math.Abs(p.z) < 1E-6f ? 1f : 1f / p.z;
            return new Vector3(
                (1f + p.x * scale / half.x) * Screen.width / 2f,
                (1f + p.y * scale / half.y) * Screen.height / 2f,
                p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 half = HalfView();
            float nx = (position.x / Screen.width * 2f - 1f) * half.x;
            float ny = (position.y / Screen.height * 2f - 1f) * half.y;
            Quaternion r = transform.rotation;
            if (m_Orthographic)
            {
                return new Ray(transform.position + r * new Vector3(nx, ny, 0f), r * Vector3.forward);
            }
            return new Ray(transform.position, r * new Vector3(nx, ny, 1f));
        }
    }

    public sealed class RectTransformUtility
    {
        // Projects a screen point onto the rectangle's plane (no camera: screen space, as for an overlay canvas).
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Ray ray = cam == null
                ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward)
                : cam.ScreenPointToRay(screenPoint);
            float t = ray.PlaneDistance(rect.position, rect.rotation * Vector3.back);
            worldPoint = t >= 0f ? ray.GetPoint(t) : Vector3.zero;
            return t >= 0f;
        }
    }
}

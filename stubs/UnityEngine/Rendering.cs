// Stand-in for the Unity engine (not Unity's code). There is no renderer: materials, meshes, line
// renderers and canvases only hold what is set on them. The camera projects screen points to rays,
// and Physics.Raycast hits the box and cylinder colliders of primitives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }

        public Material(Material aSource)
        {
            mName = aSource.mName;
            color = aSource.color;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
        }

        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        bool mInstanced;

        /// <summary>
        /// Reading gives this renderer its own copy of its material, as in Unity.
        /// </summary>
        public Material material
        {
            get
            {
                if (!mInstanced || sharedMaterial == null)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    mInstanced = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                mInstanced = false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float startWidth;
        public float endWidth;
        public Vector3[] mPositions = new Vector3[2];

        public void SetPosition(int aIndex, Vector3 aPosition) { mPositions[aIndex] = aPosition; }
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;

        public static void ForceUpdateCanvases() { }
    }

    public class CanvasRenderer : Component { }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum HorizontalWrapMode { Wrap, Overflow }

    /// <summary>
    /// A perspective camera looking along its local +z; fieldOfView is vertical, in degrees.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots())
                    foreach (Camera c in root.GetComponentsInChildren<Camera>(false))
                        if (c.enabled) return c;
                return null;
            }
        }

        public int pixelHeight { get { return Screen.height; } }

        float TanHalf() { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); }

        public Ray ScreenPointToRay(Vector3 aPos)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((2 * aPos.x / Screen.width - 1) * TanHalf() * aspect, (2 * aPos.y / Screen.height - 1) * TanHalf(), 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>
        /// Pixel coordinates of a world point, with z its depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 aPoint)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (aPoint - transform.position);
            float aspect = (float)Screen.width / Screen.height;
            float x = local.x / local.z / (TanHalf() * aspect);
            float y = local.y / local.z / TanHalf();
            return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, local.z);
        }
    }

    /// <summary>
    /// The collider of a primitive: a unit cube, or a cylinder of radius 0.5 from y -1 to 1, in the
    /// object's own space.
    /// </summary>
    public class Collider : Component
    {
        internal PrimitiveType mShape;

        /// <summary>
        /// Ray parameter where the ray enters the shape in local space, or -1.
        /// </summary>
        internal float Enter(Vector3 o, Vector3 d)
        {
            if (mShape == PrimitiveType.Cube)
            {
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        if (Math.Abs(o[i]) > 0.5f) return -1;
                        continue;
                    }
                    float t1 = (-0.5f - o[i]) / d[i], t2 = (0.5f - o[i]) / d[i];
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                }
                return (tmin <= tmax && tmin > 0) ? tmin : -1;
            }
            float best = -1;
            float a = d.x * d.x + d.z * d.z;
            float b = 2 * (o.x * d.x + o.z * d.z);
            float c = o.x * o.x + o.z * o.z - 0.25f;
            if (a > 1e-12f && b * b - 4 * a * c >= 0)
            {
                float t = (-b - (float)Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
                if (t > 0 && Math.Abs(o.y + t * d.y) <= 1) best = t;
            }
            if (Math.Abs(d.y) > 1e-9f)
            {
                foreach (float cap in new float[] { -1, 1 })
                {
                    float t = (cap - o.y) / d.y;
                    Vector3 p = o + t * d;
                    if (t > 0 && p.x * p.x + p.z * p.z <= 0.25f && (best < 0 || t < best) && Math.Abs(o.y) > 1) best = t;
                }
            }
            return best;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest collider of an active object that the ray enters.
        /// </summary>
        public static bool Raycast(Ray aRay, out RaycastHit aHit)
        {
            aHit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (GameObject root in Engine.Roots())
            {
                foreach (Collider col in root.GetComponentsInChildren<Collider>(false))
                {
                    Vector3 o = col.transform.InverseTransformPoint(aRay.origin);
                    Vector3 d = col.transform.InverseTransformPoint(aRay.origin + aRay.direction) - o;
                    float t = col.Enter(o, d);
                    if (t < 0 || t >= best) continue;
                    best = t;
                    aHit.transform = col.transform;
                    aHit.distance = t;
                }
            }
            return aHit.transform != null;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

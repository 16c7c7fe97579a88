// Stand-in de Unity (pas le moteur) : Vector3, Quaternion, Transform, caméra et table (le plan y = 0), calculés avec System.Numerics.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 n => new N.Vector3(x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a.n - b.n).LengthSquared() < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.n, b.n, Math.Clamp(t, 0, 1)));
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        internal Quaternion(N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
        internal N.Quaternion n => new N.Quaternion(x, y, z, w);
        internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(n));

        public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a.n, b.n) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.n * b.n);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, q.n));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.n, b.n, Math.Clamp(t, 0, 1)));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.n, b.n, Math.Clamp(t, 0, 1)));

        // Regarde vers forward, le haut étant +Y
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.n == N.Vector3.Zero)
                return new Quaternion(0, 0, 0, 1);
            N.Vector3 f = N.Vector3.Normalize(forward.n), r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f)), u = N.Vector3.Cross(f, r);
            return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = new Quaternion(0, 0, 0, 1);

        internal Transform Root => parent == null ? this : parent.Root;

        // Les enfants suivent la position et la rotation de leur parent
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? new Quaternion(N.Quaternion.Normalize(value.n)) : parent.rotation.inverse * value;
        }

        // En degrés, Z puis X puis Y comme Unity
        public Vector3 eulerAngles
        {
            // This property only has a setter here, while Unity's eulerAngles can also be read
            // back.
            set => rotation = new Quaternion(N.Quaternion.CreateFromYawPitchRoll(value.y * MathF.PI / 180, value.x * MathF.PI / 180, value.z * MathF.PI / 180));
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        /// <summary>
        /// Unity's SetParent keeps the world position by default. Here the stored local position
        /// and rotation stay as they were, so the object moves with its new parent.
        /// </summary>
        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (parent != null)
                Application.roots.Remove(gameObject);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // Le collider du plateau : la table, le plan y = 0
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y) };
            return ray.direction.y < 0;
        }
    }

    public class Camera : MonoBehaviour
    {
        // Perspective de 60° à la verticale
        static readonly float tan = MathF.Tan(MathF.PI / 6);
        static float aspect => (float)Screen.width / Screen.height;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// The ray direction keeps a camera-space z of 1 and is not normalized, unlike Unity, whose
        /// rays always have unit length. Physics.Raycast here only scales the direction to reach y
        /// = 0.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) =>
            new Ray(transform.position, transform.rotation * new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.rotation.inverse * (position - transform.position);
            return new Vector3((p.x / p.z / tan / aspect + 1) * Screen.width / 2, (p.y / p.z / tan + 1) * Screen.height / 2, p.z);
        }
    }
}

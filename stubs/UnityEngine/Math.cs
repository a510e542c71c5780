// Stand-in for the Unity engine (UnityEngine): the value types Vector3 and Rect, and Random.
// Hook: Random.InitState(seed) makes the numbers repeatable (it is also Unity's API).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0f;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        /// <summary>Equal when the difference is below 1e-5 (as Unity).</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            float dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public bool Equals(Vector3 other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 && Equals((Vector3)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }

        /// <summary>
        /// This is internal here, so game scripts cannot call it, whereas Unity's
        /// Vector3.LerpUnclamped is public.
        /// </summary>
        internal static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Rect : IEquatable<Rect>
    {
        private float m_X;
        private float m_Y;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        public float x
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public float y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public float width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs.m_X == rhs.m_X && lhs.m_Y == rhs.m_Y && lhs.m_Width == rhs.m_Width && lhs.m_Height == rhs.m_Height;
        }

        public static bool operator !=(Rect lhs, Rect rhs)
        {
            return !(lhs == rhs);
        }

        public bool Equals(Rect other)
        {
            return this == other;
        }

        public override bool Equals(object other)
        {
            return other is Rect && this == (Rect)other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(m_X, m_Y, m_Width, m_Height);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})",
                m_X, m_Y, m_Width, m_Height);
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();
        /// <summary>
        /// Every call takes this lock, so any thread may draw numbers, whereas Unity's Random
        /// throws when called off the main thread.
        /// </summary>
        private static readonly object s_Lock = new object();

        /// <summary>
        /// This seeds System.Random, so a seed repeats runs here but yields other numbers than
        /// Unity's generator with the same seed.
        /// </summary>
        public static void InitState(int seed)
        {
            lock (s_Lock)
            {
                s_Random = new System.Random(seed);
            }
        }

        /// <summary>An int from min up to but not including max (min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            // When max is below min this stub returns min, while Unity still draws a value between
            // the two bounds.
            if (max <= min)
            {
                return min;
            }
            lock (s_Lock)
            {
                return s_Random.Next(min, max);
            }
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            double t;
            lock (s_Lock)
            {
                t = s_Random.Next(0, 16777217) / 16777216.0;
            }
            return (float)(min + (max - min) * t);
        }
    }
}

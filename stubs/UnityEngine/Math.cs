// A plain stand-in for the Unity engine, written for this project: vectors, rotations, angles and
// the frame time that the game's scripts use. It is not Unity; see README.md.
using System;

namespace UnityEngine
{
    public struct Vector3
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

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        /// <summary>
        /// Any index other than 0 or 1 gives z in this stub, unlike Unity, which throws for an
        /// index outside 0 to 2.
        /// </summary>
        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Unity turns about Z first, then X, then Y.
        public static Quaternion Euler(Vector3 e)
        {
            float r = (float)Math.PI / 360;
            Quaternion qx = new Quaternion((float)Math.Sin(e.x * r), 0, 0, (float)Math.Cos(e.x * r));
            Quaternion qy = new Quaternion(0, (float)Math.Sin(e.y * r), 0, (float)Math.Cos(e.y * r));
            Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(e.z * r), (float)Math.Cos(e.z * r));
            return qy * qx * qz;
        }

        public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        // Read back in 0..360 from the rotation matrix of Y * X * Z.
        public Vector3 eulerAngles
        {
            get
            {
                float sinX = -2 * (y * z - w * x);
                float d = 180 / (float)Math.PI;
                float ex, ey, ez;
                if (Math.Abs(sinX) > 0.99999f)
                {
                    ex = Math.Sign(sinX) * 90;
                    ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)) * d;
                    ez = 0;
                }
                else
                {
                    ex = (float)Math.Asin(sinX) * d;
                    ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) * d;
                    ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) * d;
                }
                return new Vector3(Mathf.Repeat360(ex), Mathf.Repeat360(ey), Mathf.Repeat360(ez));
            }
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public static class Mathf
    {
        internal static float Repeat360(float a)
        {
            a %= 360;
            return a < 0 ? a + 360 : a;
        }

        // Moves current toward target by at most maxDelta degrees, the short way round, and lands
        // exactly on target once it is within reach.
        public static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            float delta = Repeat360(target - current);
            if (delta > 180)
            {
                delta -= 360;
            }
            if (Math.Abs(delta) <= maxDelta)
            {
                return target;
            }
            return current + Math.Sign(delta) * maxDelta;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second in this stub, so every frame step advances timers alike,
        /// unlike Unity, where deltaTime is the measured time of the last frame.
        /// </summary>
        public static float deltaTime = 1f / 60;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here, unlike Unity's RangeAttribute, which keeps them in its min
        /// and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }
}

/*
 * Stand-in for the Unity engine: vectors, rotations, colours and the small maths helpers that the
 * game calls. Vector and rotation maths hand on to System.Numerics; Euler angles are in degrees,
 * applied Z, then X, then Y, and read back in [0, 360).
 */
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public void Normalize() { this = normalized; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 gap = target - current;
            float distance = gap.magnitude;
            return distance <= maxDistanceDelta || distance == 0f ? target : current + gap / distance * maxDistanceDelta;
        }

        /// <summary>Turns a toward b by the fraction t of the angle between them, easing the length too.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float lengthA = a.magnitude, lengthB = b.magnitude;
            N.Vector3 axis = N.Vector3.Cross(a.Numeric, b.Numeric);
            if (lengthA * lengthB == 0f || axis.Length() < 1e-6f)
            {
                return a * (1f - t) + b * t;
            }
            float angle = (float)Math.Acos(Math.Clamp(N.Vector3.Dot(a.Numeric, b.Numeric) / (lengthA * lengthB), -1f, 1f));
            N.Quaternion turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * t);
            return From(N.Vector3.Transform(a.Numeric / lengthA, turn)) * (lengthA + (lengthB - lengthA) * t);
        }

        internal N.Vector3 Numeric => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        const float Rad = (float)(Math.PI / 180.0);
        internal N.Quaternion q;

        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad) };
        public static Quaternion Euler(Vector3 angles) => Euler(angles.x, angles.y, angles.z);

        public Vector3 eulerAngles
        {
            get
            {
                float x = q.X, y = q.Y, z = q.Z, w = q.W;
                double pitch = Math.Asin(Math.Clamp(2.0 * (w * x - y * z), -1.0, 1.0));
                double yaw = Math.Atan2(2.0 * (w * y + x * z), 1.0 - 2.0 * (x * x + y * y));
                double roll = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (x * x + z * z));
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        static float Degrees(double radians)
        {
            float degrees = (float)(radians / Rad % 360.0);
            degrees = degrees < 0f ? degrees + 360f : degrees;
            return degrees >= 360f ? 0f : degrees;
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t)) };

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
        public static Vector3 operator *(Quaternion rotation, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Numeric, rotation.q));

        internal Quaternion Inverse() => new Quaternion { q = N.Quaternion.Inverse(q) };

        /// <summary>The rotation whose forward is the given direction, with world up kept up.</summary>
        internal static Quaternion LookRotation(Vector3 forward)
        {
            N.Vector3 f = N.Vector3.Normalize(forward.Numeric);
            N.Vector3 up = Math.Abs(f.Y) > 0.9999f ? N.Vector3.UnitZ : N.Vector3.UnitY;
            N.Vector3 r = N.Vector3.Normalize(N.Vector3.Cross(up, f));
            N.Vector3 u = N.Vector3.Cross(f, r);
            var basis = new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix(basis) };
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        internal static float Clamp01(float t) => Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so max is never returned. Unity's float Range can return max
        /// itself.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)generator.NextDouble();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);

        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }
}

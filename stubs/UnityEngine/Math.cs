// Stand-in for the Unity engine, not the engine: its vector, rotation and colour math, as Unity
// defines it, with System.Numerics doing the quaternion arithmetic.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub has no == operator. Unity's == counts two vectors equal when the
    /// squared length of their difference is below about 1e-10. Equals compares the fields exactly,
    /// here as in Unity.
    /// </summary>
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        /// <summary>
        /// The angle between the two directions, 0 to 180 degrees.
        /// </summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float denominator = from.magnitude * to.magnitude;
            if (denominator < 1e-15f)
                return 0;
            return (float)(Math.Acos(Math.Clamp(Dot(from, to) / denominator, -1f, 1f)) * 180 / Math.PI);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 difference = target - current;
            float distance = difference.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + difference / distance * maxDistanceDelta;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    /// <summary>
    /// This stub has no == either. Unity's == counts two quaternions equal when their dot product
    /// is above 1 − 1e-6.
    /// </summary>
    public struct Quaternion
    {
        private const float Deg2Rad = (float)(Math.PI / 180);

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

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        private Numerics.Quaternion numerics => new Numerics.Quaternion(x, y, z, w);

        private static Quaternion From(Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        /// <summary>
        /// Rotates z degrees around z, then x around x, then y around y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) =>
            From(Numerics.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>
        /// The angles Euler takes, each in 0–360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2 * (y * z - w * x);
                double pitch = Math.Asin(Math.Clamp(-m12, -1, 1)), yaw, roll = 0;
                if (Math.Abs(m12) < 0.99999)
                {
                    yaw = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    roll = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                else
                    yaw = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        private static float Degrees(double radians) => (float)((radians / Deg2Rad % 360 + 360) % 360);

        public static Quaternion Inverse(Quaternion rotation) => From(Numerics.Quaternion.Inverse(rotation.numerics));

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Numerics.Quaternion.Dot(a.numerics, b.numerics)), 1f);
            return dot > 1f - 1e-6f ? 0 : (float)(Math.Acos(dot) * 2 / Deg2Rad);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            return angle == 0 ? to : From(Numerics.Quaternion.Slerp(from.numerics, to.numerics, Math.Min(1f, maxDegreesDelta / angle)));
        }

        /// <summary>
        /// The rotation whose forward (z) axis points along forward, with y kept towards up (or
        /// straight up or down, turned about x).
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 z = forward.normalized;
            Vector3 x = Vector3.Cross(Vector3.up, z).normalized;
            if (x.magnitude == 0)
                x = new Vector3(1, 0, 0);
            Vector3 y = Vector3.Cross(z, x);
            return From(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(
                x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.numerics * b.numerics);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var v = Numerics.Vector3.Transform(new Numerics.Vector3(point.x, point.y, point.z), rotation.numerics);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }
}

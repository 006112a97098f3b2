// Stand-in for the Unity engine's math types (UnityEngine, 4.x API), with only the members that the
// game's scripts call. Rotations follow the engine's convention: Euler angles in degrees, applied
// z, then x, then y, and read back in 0..360.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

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

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        /// <summary>
        /// The angle in degrees between two directions, 0 when either is zero.
        /// </summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            double lengths = Math.Sqrt((double)(from.x * from.x + from.y * from.y + from.z * from.z) * (to.x * to.x + to.y * to.y + to.z * to.z));
            if (lengths < 1e-15) return 0;
            double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
            return (float)(Math.Acos(Math.Max(-1, Math.Min(1, cos))) * 180 / Math.PI);
        }

        /// <summary>
        /// Rounds each part to two decimals, shows no trailing zeros and uses the invariant
        /// culture. Unity's Vector3.ToString shows one decimal place.
        /// </summary>
        public override string ToString()
        {
            return "(" + Rounded(x) + ", " + Rounded(y) + ", " + Rounded(z) + ")";
        }

        private static string Rounded(float value)
        {
            // Adding 0 turns the negative zero that a tiny negative rounds to into 0.
            return (Math.Round(value, 2) + 0).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public struct Quaternion
    {
        private double qx;
        private double qy;
        private double qz;
        private double qw;

        private Quaternion(double x, double y, double z, double w)
        {
            qx = x;
            qy = y;
            qz = z;
            qw = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Axis(0, 1, 0, euler.y) * Axis(1, 0, 0, euler.x) * Axis(0, 0, 1, euler.z);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.qx, -q.qy, -q.qz, q.qw);
        }

        public Vector3 eulerAngles
        {
            get
            {
                // The rotation matrix's entries that the z, x, y order needs.
                double m12 = 2 * (qy * qz - qw * qx);
                double x = Math.Asin(Math.Max(-1, Math.Min(1, -m12)));
                double y;
                double z;
                if (Math.Abs(m12) > 0.999999)
                {
                    y = Math.Atan2(-2 * (qx * qz - qw * qy), 1 - 2 * (qy * qy + qz * qz));
                    z = 0;
                }
                else
                {
                    y = Math.Atan2(2 * (qx * qz + qw * qy), 1 - 2 * (qx * qx + qy * qy));
                    z = Math.Atan2(2 * (qx * qy + qw * qz), 1 - 2 * (qx * qx + qz * qz));
                }
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
            set { this = Euler(value); }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.qw * b.qx + a.qx * b.qw + a.qy * b.qz - a.qz * b.qy,
                a.qw * b.qy - a.qx * b.qz + a.qy * b.qw + a.qz * b.qx,
                a.qw * b.qz + a.qx * b.qy - a.qy * b.qx + a.qz * b.qw,
                a.qw * b.qw - a.qx * b.qx - a.qy * b.qy - a.qz * b.qz);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3((float)turned.qx, (float)turned.qy, (float)turned.qz);
        }

        private static Quaternion Axis(double x, double y, double z, float degrees)
        {
            double half = degrees * Math.PI / 360;
            double sin = Math.Sin(half);
            return new Quaternion(x * sin, y * sin, z * sin, Math.Cos(half));
        }

        private static float Degrees(double radians)
        {
            float degrees = (float)(radians * 180 / Math.PI) % 360;
            if (degrees < 0) degrees += 360;
            return degrees >= 360 ? 0 : degrees;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }
    }

    public static class Random
    {
        private static int currentSeed = Environment.TickCount;
        /// <summary>
        /// The numbers come from System.Random, so a given seed yields a different sequence from
        /// the one Unity's generator yields for it.
        /// </summary>
        private static System.Random generator = new System.Random(currentSeed);

        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                generator = new System.Random(value);
            }
        }

        /// <summary>
        /// A whole number from min up to, but not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return min < max ? generator.Next(min, max) : min;
        }
    }
}

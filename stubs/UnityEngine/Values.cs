// Stand-in for the Unity engine (not Unity): the value types, Mathf and Random that the
// simulator's scripts call, each doing the work that Unity does with it.
using System;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        /// <summary>
        /// Only this direction converts implicitly here; Unity also turns a Vector2 into a Vector3
        /// with z = 0.
        /// </summary>
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? this / m : new Vector3(0f, 0f, 0f);
        }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        // As in Unity, two vectors are equal when they lie within 1e-5 of each other.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }

        internal Num.Vector3 Numerico() { return new Num.Vector3(x, y, z); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// The components are private here, unlike Unity's public x, y, z and w fields.
        /// </summary>
        private readonly Num.Quaternion q;

        private Quaternion(Num.Quaternion q) { this.q = q; }

        public static Quaternion identity { get { return new Quaternion(Num.Quaternion.Identity); } }

        /// <summary>Rotates z degrees around Z, then x around X, then y around Y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion Inverse(Quaternion rotation) { return new Quaternion(Num.Quaternion.Inverse(rotation.q)); }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Num.Vector3 r = Num.Vector3.Transform(point.Numerico(), rotation.q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        /// <summary>The angles that Euler takes back to this rotation, each in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 frente = this * new Vector3(0f, 0f, 1f);
                Vector3 direita = this * new Vector3(1f, 0f, 0f);
                Vector3 cima = this * new Vector3(0f, 1f, 0f);
                float x = MathF.Asin(Math.Clamp(-frente.y, -1f, 1f));
                float y, z;
                if (MathF.Abs(frente.y) > 0.9999f)
                {
                    // Looking straight up or down: Y and Z turn about the same axis, so Z is 0.
                    y = MathF.Atan2(-direita.z, direita.x);
                    z = 0f;
                }
                else
                {
                    y = MathF.Atan2(frente.x, frente.z);
                    z = MathF.Atan2(direita.y, cima.y);
                }
                return new Vector3(Graus(x), Graus(y), Graus(z));
            }
        }

        private static float Graus(float radianos)
        {
            float graus = radianos * Mathf.Rad2Deg % 360f;
            return graus < 0f ? graus + 360f : graus;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>An axis-aligned box in world space.</summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Cos(float f) { return MathF.Cos(f); }
        public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
        public static float Sqrt(float f) { return MathF.Sqrt(f); }
        public static float Exp(float power) { return MathF.Exp(power); }
        public static float Log(float f) { return MathF.Log(f); }
        public static float Pow(float f, float p) { return MathF.Pow(f, p); }
        public static float Abs(float f) { return MathF.Abs(f); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static int RoundToInt(float f) { return (int)MathF.Round(f); }
        public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        /// <summary>From a to b by t, with t clamped to [0, 1].</summary>
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        /// <summary>Where value lies between a and b, clamped to [0, 1]; 0 when a equals b.</summary>
        public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }

        /// <summary>Eases from `from` to `to` as t runs from 0 to 1, with t clamped.</summary>
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }

    public static class Random
    {
        /// <summary>
        /// In this stub, Range(int, int) with min above max throws, as System.Random.Next does,
        /// whereas Unity's Random.Range does not throw. The stub's generator also cannot be seeded
        /// the way Unity's Random.InitState seeds Unity's.
        /// </summary>
        private static readonly System.Random gerador = new System.Random();

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value { get { return gerador.Next(0x1000001) / (float)0x1000000; } }

        /// <summary>A number in [min, max], both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>An integer in [min, max): the top is left out.</summary>
        public static int Range(int min, int max) { return gerador.Next(min, max); }
    }
}

// Stand-in for the engine's maths, time and colour types (UnityEngine).
using System;

namespace UnityEngine
{
    /// <summary>A 2D vector.</summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 down => new Vector2(0f, -1f);

        public float magnitude => MathF.Sqrt(x * x + y * y);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        /// The unsigned angle between two vectors, in degrees; 0 when either is zero.
        public static float Angle(Vector2 from, Vector2 to)
        {
            float lengths = from.magnitude * to.magnitude;
            return lengths < 1e-15f ? 0f : MathF.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / lengths, -1f, 1f)) * 180f / MathF.PI;
        }

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    /// <summary>A 3D vector.</summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>A rotation, kept as Euler angles in degrees; enough for rotations without roll.</summary>
    public struct Quaternion
    {
        private Vector3 _euler;

        public static Quaternion identity => default;

        /// Read back in [0, 360), as the engine gives them.
        public Vector3 eulerAngles => new Vector3(Wrap(_euler.x), Wrap(_euler.y), Wrap(_euler.z));

        internal Vector3 forward
        {
            get
            {
                float pitch = _euler.x * MathF.PI / 180f, yaw = _euler.y * MathF.PI / 180f;
                return new Vector3(MathF.Cos(pitch) * MathF.Sin(yaw), -MathF.Sin(pitch), MathF.Cos(pitch) * MathF.Cos(yaw));
            }
        }

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { _euler = new Vector3(x, y, z) };

        /// Looks along forward with the world's up; a zero vector gives the identity.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards = default)
        {
            float length = forward.magnitude;
            return length == 0f ? identity : Euler(-MathF.Asin(forward.y / length) * 180f / MathF.PI, MathF.Atan2(forward.x, forward.z) * 180f / MathF.PI, 0f);
        }

        private static float Wrap(float angle) => (angle % 360f + 360f) % 360f;
    }

    /// <summary>Maths helpers.</summary>
    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);
    }

    /// <summary>The engine's random numbers, seedable.</summary>
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) => _random = new System.Random(seed);

        /// From min up to but not including max.
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    /// <summary>Frame time, set by the host.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    /// <summary>An RGBA colour.</summary>
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    /// <summary>A box in the world.</summary>
    public struct Bounds
    {
        public Vector3 center;
    }
}

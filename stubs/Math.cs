// Plain stand-in for the Unity engine's math, time, input and random types: only what the scripts call.
// System.Numerics does the rotations; there is one fixed frame time and no input device.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) / distance * maxDistanceDelta;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        System.Numerics.Quaternion q;

        public static Quaternion identity => new Quaternion { q = System.Numerics.Quaternion.Identity };

        /// <summary>Degrees; yaw y, pitch x, roll z.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            const float rad = MathF.PI / 180;
            return new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad) };
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            var t = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), rotation.q);
            return new Vector3(t.X, t.Y, t.Z);
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public record struct Color(float r, float g, float b)
    {
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 0.02 here. In Unity it is the measured time of each frame, and only
        /// inside FixedUpdate does it give the fixed step.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Space, Z, R, LeftArrow, RightArrow }

    /// <summary>The keys are the ones the host holds in this frame (Engine.Step).</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new(), last = new();

        internal static void Hold(params KeyCode[] keys) { last = held; held = new(keys); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);

        /// <summary>
        /// Unity's default Horizontal axis eases toward its target and also reads the A and D keys.
        /// This stub jumps straight to -1, 0 or 1 and reads only the arrow keys.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0) : 0;
    }
}

// Stands in for the Unity engine, which can't be had here: its value types, input, time, randomness
// and log, as far as the scripts in src/ call them. It is not Unity.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 operator /(Vector2 v, float d) => new Vector2(v.x / d, v.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public struct LayerMask
    {
        int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum KeyCode { None, A, S, Q, Escape, Joystick1Button0, Joystick1Button2, Joystick1Button6, Joystick1Button7, Joystick2Button0, Joystick2Button2 }

    public class HideInInspector : Attribute { }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The max is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        /// <summary>The max is included.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (random.Next() / (float)(int.MaxValue - 1));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time => (float)Host.time;
    }

    /// <summary>A key is down in the one frame after the host presses it; an axis holds what the
    /// host set.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out var v) ? v : 0;
    }
}

// Stand-in for the Unity engine: vectors, colours and maths.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 up => new(0, 1);
    public static Vector2 right => new(1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : new Vector2();

    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, Vector2 b) => new(a.x * b.x, a.y * b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => a * d;
    public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new();
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1);
    public static Vector3 right => new(1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
}

// Keeps its Euler angles as they are given.
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion identity => new();
    public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new Vector3(x, y, z) };
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color white => new(1, 1, 1, 1);
    public static Color red => new(1, 0, 0, 1);
}

public static class Mathf
{
    public const float PI = MathF.PI;
    public static float Abs(float f) => MathF.Abs(f);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Clamp01(float t) => Math.Clamp(t, 0, 1);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
}

public static class Random
{
    static System.Random _random = new();

    /// <summary>
    /// Seeds System.Random, so a seed repeats this stub's numbers but not the ones Unity gives for
    /// the same seed.
    /// </summary>
    public static void InitState(int seed) => _random = new(seed);

    /// <summary>
    /// Never returns max, unlike Unity, whose float Range can return either end.
    /// </summary>
    public static float Range(float min, float max) => min + (max - min) * (float)_random.NextDouble();
    public static int Range(int min, int max) => _random.Next(min, max);

    public static Vector2 insideUnitCircle
    {
        get
        {
            Vector2 v = new(Range(-1f, 1f), Range(-1f, 1f));
            return v.magnitude <= 1 ? v : insideUnitCircle;
        }
    }

    public static Vector3 insideUnitSphere
    {
        get
        {
            Vector3 v = new(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
            return v.magnitude <= 1 ? v : insideUnitSphere;
        }
    }
}

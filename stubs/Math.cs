// Stand-in for the Unity engine, written for this project: the math types, with only the members
// that the game, the example and the tests use.
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Vector2 {
    public float x;
    public float y;

    public Vector2(float x, float y) {
      this.x = x;
      this.y = y;
    }

    /// <summary>
    /// Compares exactly in this stub, unlike Unity, where == also treats vectors less than 1e-5
    /// apart as equal.
    /// </summary>
    public static bool operator ==(Vector2 a, Vector2 b) {
      return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Vector2 a, Vector2 b) {
      return !(a == b);
    }

    public override bool Equals(object other) {
      return other is Vector2 vector && this == vector;
    }

    public override int GetHashCode() {
      return HashCode.Combine(x, y);
    }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }
  }

  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public static readonly Vector3 zero = new Vector3(0, 0, 0);
    public static readonly Vector3 one = new Vector3(1, 1, 1);
    public static readonly Vector3 up = new Vector3(0, 1, 0);
    public static readonly Vector3 back = new Vector3(0, 0, -1);
    public static readonly Vector3 forward = new Vector3(0, 0, 1);
    public static readonly Vector3 right = new Vector3(1, 0, 0);

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public float sqrMagnitude {
      get {
        return x * x + y * y + z * z;
      }
    }

    public float magnitude {
      get {
        return (float)Math.Sqrt(sqrMagnitude);
      }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) {
      return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b) {
      return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 operator *(Vector3 a, float d) {
      return new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public static Vector3 operator *(float d, Vector3 a) {
      return a * d;
    }

    public static Vector3 operator /(Vector3 a, float d) {
      return new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
  }

  public struct Vector4 {
    public float x;
    public float y;
    public float z;
    public float w;

    public Vector4(float x, float y, float z, float w) {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static implicit operator Vector4(Vector3 v) {
      return new Vector4(v.x, v.y, v.z, 0);
    }

    public static implicit operator Vector3(Vector4 v) {
      return new Vector3(v.x, v.y, v.z);
    }

    public static Vector4 operator +(Vector4 a, Vector4 b) {
      return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
    }

    public static Vector4 operator *(Vector4 a, float d) {
      return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d);
    }
  }

  public struct Quaternion {
    public float x;
    public float y;
    public float z;
    public float w;

    public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

    public Quaternion(float x, float y, float z, float w) {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    /// <summary>
    /// Rotates z degrees about the z axis, then x about the x axis, then y about the y axis.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) {
      return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
      double half = angle * Math.PI / 360;
      var v = axis * (float)Math.Sin(half);
      return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
    }

    public static Quaternion Inverse(Quaternion q) {
      return new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
      return new Quaternion(
          a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
          a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
          a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
          a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      var u = new Vector3(q.x, q.y, q.z);
      var t = Cross(u, v) * 2;
      return v + t * q.w + Cross(u, t);
    }

    private static Vector3 Cross(Vector3 a, Vector3 b) {
      return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
  }

  /// <summary>
  /// Held as its four columns.
  /// </summary>
  public struct Matrix4x4 {
    internal Vector4 c0;
    internal Vector4 c1;
    internal Vector4 c2;
    internal Vector4 c3;

    public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) {
      return new Matrix4x4 {
        c0 = rotation * new Vector3(scale.x, 0, 0),
        c1 = rotation * new Vector3(0, scale.y, 0),
        c2 = rotation * new Vector3(0, 0, scale.z),
        c3 = new Vector4(position.x, position.y, position.z, 1)
      };
    }

    public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
      return new Matrix4x4 {c0 = a * b.c0, c1 = a * b.c1, c2 = a * b.c2, c3 = a * b.c3};
    }

    public static Vector4 operator *(Matrix4x4 m, Vector4 v) {
      return m.c0 * v.x + m.c1 * v.y + m.c2 * v.z + m.c3 * v.w;
    }
  }

  public struct Color {
    public float r;
    public float g;
    public float b;
    public float a;

    public static readonly Color red = new Color(1, 0, 0, 1);
    public static readonly Color blue = new Color(0, 0, 1, 1);
    public static readonly Color grey = new Color(0.5f, 0.5f, 0.5f, 1);
    public static readonly Color cyan = new Color(0, 1, 1, 1);
    public static readonly Color white = new Color(1, 1, 1, 1);

    public Color(float r, float g, float b, float a) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }
  }

  public static class Mathf {
    public static int Min(int a, int b) {
      return Math.Min(a, b);
    }
  }
}

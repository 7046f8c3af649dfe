/*
 * Small float value types and vector math for the CalmeNo namespace, plus Unity scene lookups.
 * Quat, Point2D and Point3D are sequential-layout structs that convert to and from Unity types.
 * Their operators and computed properties route through the static Util helpers for length,
 * normalizing, turning and distance. DORNEMEXUtil finds components below a transform, skipping the
 * transform's own components, or finds a component on a named active object.
 */
using System;
using System.Runtime.InteropServices;
using DORNEMEX;
using PhysicsObjects;
using PhysType;
using NHostData;


namespace CalmeNo
{
    /// <summary>
    /// ToMatrix's formula assumes a unit-length quaternion; any other length does not give a pure
    /// rotation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Quat
    {
        public float x, y, z, w;

        public Quat(UnityEngine.Quaternion q) { x = q.x; y = q.y; z = q.z; w = q.w; }
        public UnityEngine.Quaternion Convert() { return new UnityEngine.Quaternion(x, y, z, w); }

        public static Matrix ToMatrix(Quat q)
        {
            // http://en.wikipedia.org/wiki/Rotation_matrix#Quaternion
            float x2 = q.x + q.x;
            float y2 = q.y + q.y;
            float z2 = q.z + q.z;
            // These locals hold doubled products under shifted names: xx is 2wx, xy is 2wy, xz is
            // 2wz, yy is 2x², yz is 2xy, yx is 2xz, zy is 2y², zz is 2yz and zx is 2z².
            float xx = q.w * x2;
            float xy = q.w * y2;
            float xz = q.w * z2;
            float yy = q.x * x2;
            float yz = q.x * y2;
            float yx = q.x * z2;
            float zy = q.y * y2;
            float zz = q.y * z2;
            float zx = q.z * z2;
            // Each basis vector is one column of the rotation matrix. Example: q = (0, 0, 0.7071,
            // 0.7071), a quarter turn about z, gives zx = 1 and xz = 1, so basis_x = (0, 1, 0) and
            // the x axis turns onto y.
            Matrix m = default(Matrix);
            m.basis_x.x = 1.0f - (zy + zx);
            m.basis_y.x = yz - xz;
            m.basis_z.x = yx + xy;
            m.basis_x.y = yz + xz;
            m.basis_y.y = 1.0f - (yy + zx);
            m.basis_z.y = zz - xx;
            m.basis_x.z = yx - xy;
            m.basis_y.z = zz + xx;
            m.basis_z.z = 1.0f - (yy + zy);
            return m;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Point2D
    {
        public float x, y;


        public Point2D(float _x, float _y) { x = _x; y = _y; }

        /// <summary>
        /// JsonIgnore keeps these computed properties out of Newtonsoft.Json output, so only the x
        /// and y fields are written.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public float length { get { return Util.Length(this); } }
        [Newtonsoft.Json.JsonIgnore] public Point2D normalized { get { return Util.Normalize(this); } }
        /// <summary>
        /// Example: (0, 1).right is (1, 0), and (1, 0).left is (0, 1).
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public Point2D right { get { return Util.TurnRight(this); } }// 90 degrees clockwise aka turn right
        [Newtonsoft.Json.JsonIgnore] public Point2D left { get { return Util.TurnLeft(this); } } // 90 degrees counter clockwise aka turn left

        /// <summary>
        /// The 2D y becomes the 3D z and the argument becomes the height, so (2, 5).As3D(1) is (2,
        /// 1, 5); the parameter hides the field, hence this.y.
        /// </summary>
        public Point3D As3D(float y) { return new Point3D(x, y, this.y); }

        // straights
        public static Point2D Add(Point2D a, Point2D b) { Point2D c; c.x = a.x + b.x; c.y = a.y + b.y; return c; }
        /// <summary>
        /// Computes a + b·s in one step; for example, (1, 1), (2, 0) and s = 0.5 give (2, 1).
        /// </summary>
        public static Point2D AddScaled(Point2D a, Point2D b, float s) { Point2D c; c.x = a.x + b.x * s; c.y = a.y + b.y * s; return c; }
        public static Point2D Sub(Point2D a, Point2D b) { Point2D c; c.x = a.x - b.x; c.y = a.y - b.y; return c; }

        // special
        public static Point2D Interpolate(Point2D a, Point2D b, float t) { Point2D c; c.x = DORNEMEXMath.Interpolate(a.x, b.x, t); c.y = DORNEMEXMath.Interpolate(a.y, b.y, t); return c; }

        public static Point2D operator +(Point2D a, Point2D b) { return Add(a, b); }
        public static Point2D operator -(Point2D a, Point2D b) { return Sub(a, b); }
        /// <summary>
        /// Only vector * scalar is declared, so the scalar must be on the right.
        /// </summary>
        public static Point2D operator *(Point2D a, float t) { return new Point2D(a.x * t, a.y * t); }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Point3D
    {
        public float x, y, z;

        public Point3D(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
        /// <summary>
        /// Copies components one to one, unlike Point2D.As3D, which moves y into z.
        /// </summary>
        public Point3D(UnityEngine.Vector3 v) { x = v.x; y = v.y; z = v.z; }
        public UnityEngine.Vector3 Convert() { return new UnityEngine.Vector3(x, y, z); }

        // straights
        public static Point3D Sub(Point3D a, Point3D b) { Point3D c; c.x = a.x - b.x; c.y = a.y - b.y; c.z = a.z - b.z; return c; }
        public static Point3D Add(Point3D a, Point3D b) { Point3D c; c.x = a.x + b.x; c.y = a.y + b.y; c.z = a.z + b.z; return c; }
        /// <summary>
        /// Max and Min work per component and give the corners of a bounding box: Max((1, 5, 2),
        /// (3, 0, 2)) is (3, 5, 2).
        /// </summary>
        public static Point3D Max(Point3D a, Point3D b) { Point3D c; c.x = DORNEMEXMath.Max(a.x, b.x); c.y = DORNEMEXMath.Max(a.y, b.y); c.z = DORNEMEXMath.Max(a.z, b.z); return c; }
        public static Point3D Min(Point3D a, Point3D b) { Point3D c; c.x = DORNEMEXMath.Min(a.x, b.x); c.y = DORNEMEXMath.Min(a.y, b.y); c.z = DORNEMEXMath.Min(a.z, b.z); return c; }

        // special
        public static Point3D Interpolate(Point3D a, Point3D b, float t) { Point3D c; c.x = DORNEMEXMath.Interpolate(a.x, b.x, t); c.y = DORNEMEXMath.Interpolate(a.y, b.y, t); c.z = DORNEMEXMath.Interpolate(a.z, b.z, t); return c; }

        // operators
        public static Point3D operator *(Point3D a, float t) { return new Point3D(a.x * t, a.y * t, a.z * t); }
        public static Point3D operator +(Point3D a, Point3D b) { return Add(a, b); }
        public static Point3D operator -(Point3D a, Point3D b) { return Sub(a, b); }
    }

    /// <summary>
    /// Rotate2D applies the standard rotation matrix, so (1, 0) rotated by π/2 becomes (0, 1), up
    /// to float rounding.
    /// </summary>
    public class Util
    {
        // vectors rotate counter clockwise
        public static Point2D Rotate2D(Point2D v, float rad_ccw) { float c = DORNEMEXMath.Cos(rad_ccw), s = DORNEMEXMath.Sin(rad_ccw); Point2D r; r.x = v.x * c - v.y * s; r.y = v.x * s + v.y * c; return r; }
        /// <summary>
        /// Turning swaps and negates components without trig, so it is exact;
        /// TurnLeft(TurnRight(v)) gives v back.
        /// </summary>
        public static Point2D TurnRight(Point2D v) { return new Point2D(+v.y, -v.x); } // 90 degrees clockwise aka turn right
        public static Point2D TurnLeft(Point2D v) { return new Point2D(-v.y, +v.x); } // 90 degrees counter clockwise aka turn left

        public static float DotProduct(Point2D a, Point2D b) { return a.x * b.x + a.y * b.y; }
        public static float LengthSqr(Point2D v) { return DotProduct(v, v); }
        /// <summary>
        /// The square root is taken in double and cast back to float; LengthSqr skips the root when
        /// only comparisons are needed.
        /// </summary>
        public static float Length(Point2D v) { return (float)Math.Sqrt((double)DotProduct(v, v)); }
        public static Point2D Scale(Point2D v, float s) { return new Point2D(v.x * s, v.y * s); }
        /// <summary>
        /// Divides by the length, so (3, 4) becomes (0.6, 0.8) and SetLength((3, 4), 10) gives (6,
        /// 8); a zero vector gives an infinite scale and NaN components, and SetLength does the
        /// same.
        /// </summary>
        public static Point2D Normalize(Point2D v) { return Scale(v, 1f / Length(v)); }
        public static Point2D SetLength(Point2D v, float len) { return Scale(Normalize(v), len); }
        public static float DistanceBetween(Point2D a, Point2D b) { return Length(Point2D.Sub(a, b)); }
        /// <summary>
        /// The square root keeps order, so comparing squared distances ranks points the same way as
        /// comparing distances.
        /// </summary>
        public static float DistanceBetweenSqr(Point2D a, Point2D b) { return LengthSqr(Point2D.Sub(a, b)); }

        public static float DotProduct(Point3D a, Point3D b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static float LengthSqr(Point3D v) { return DotProduct(v, v); }
        public static float Length(Point3D v) { return (float)Math.Sqrt((double)DotProduct(v, v)); }
        public static Point3D Scale(Point3D v, float s) { return new Point3D(v.x * s, v.y * s, v.z * s); }
        /// <summary>
        /// Same zero-vector rule as the 2D Normalize: the scale becomes infinite and the components
        /// NaN.
        /// </summary>
        public static Point3D Normalize(Point3D v) { return Scale(v, 1f / Length(v)); }
        public static Point3D SetLength(Point3D v, float len) { return Scale(Normalize(v), len); }
        public static float DistanceBetween(Point3D a, Point3D b) { return Length(Point3D.Sub(a, b)); }
        public static float DistanceBetweenSqr(Point3D a, Point3D b) { return LengthSqr(Point3D.Sub(a, b)); }

        /// <summary>
        /// Right-handed: (1, 0, 0) × (0, 1, 0) = (0, 0, 1). Swapping the arguments negates the
        /// result, and parallel vectors give zero.
        /// </summary>
        public static Point3D Cross(Point3D v1, Point3D v2)
        {
            return new Point3D((v1.y * v2.z) - (v1.z * v2.y), (v1.z * v2.x) - (v1.x * v2.z), (v1.x * v2.y) - (v1.y * v2.x));
        }
    }
}

/// <summary>
/// Scene lookups for the race objects a track scene holds.
/// </summary>
public static class DORNEMEXUtil
{
    /// <summary>
    /// QUIET makes FindObjectComponent return null silently; VERBOSE also writes a log line.
    /// </summary>
    public enum FindObjectComponentVerbosity
    {
        QUIET,
        VERBOSE
    }

    /// <summary>
    /// The first T on a child of t, searching the whole tree below t; null when t is null or holds
    /// none.
    /// </summary>
    public static T GetChildComponent<T>(UnityEngine.Transform t) where T : class
    {
        if (t == null)
        {
            return null;
        }
        // GetComponentsInChildren returns t's own components too, and with true it also returns
        // those on inactive objects; the transform check below drops the ones on t itself. The
        // cast expects each T found to be a Component.
        T[] found = t.GetComponentsInChildren<T>(true);
        for (int i = 0; i < found.Length; ++i)
        {
            if (!ReferenceEquals((found[i] as UnityEngine.Component).transform, t))
            {
                return found[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Every T on the children of t, in tree order; an empty list when t is null.
    /// </summary>
    public static System.Collections.Generic.List<T> GetChildComponents<T>(UnityEngine.Transform t) where T : class
    {
        System.Collections.Generic.List<T> l = new System.Collections.Generic.List<T>();
        if (t == null)
        {
            return l;
        }
        // Same filter as GetChildComponent: components on t itself are left out.
        foreach (T c in t.GetComponentsInChildren<T>(true))
        {
            if (!ReferenceEquals((c as UnityEngine.Component).transform, t))
            {
                l.Add(c);
            }
        }
        return l;
    }

    /// <summary>
    /// The T on the active object with this name, or null. VERBOSE logs when it is missing.
    /// </summary>
    public static T FindObjectComponent<T>(string name, FindObjectComponentVerbosity v) where T : class
    {
        // GameObject.Find searches active objects by name; when it finds none, g is null and
        // GetComponent is not called.
        UnityEngine.GameObject g = UnityEngine.GameObject.Find(name);
        T c = g == null ? null : g.GetComponent<T>();
        if (c == null && v == FindObjectComponentVerbosity.VERBOSE)
        {
            // The message names both the component type and the object name that was searched for.
            UnityEngine.Debug.Log("Can't find " + typeof(T).Name + " on " + name);
        }
        return c;
    }
}

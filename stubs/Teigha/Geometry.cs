// Stand-in for the geometry types of the Teigha CAD library (not served): points, vectors and
// matrices with the arithmetic the project calls.
using System;
using System.Collections.Generic;

namespace Teigha.Geometry
{
    public class Tolerance
    {
        public Tolerance(double equalVector, double equalPoint) { EqualVector = equalVector; EqualPoint = equalPoint; }
        public double EqualVector { get; }
        public double EqualPoint { get; }
        public static Tolerance Global { get; } = new Tolerance(1e-10, 1e-10);
    }

    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Point2d Origin => new Point2d(0, 0);
        public double GetDistanceTo(Point2d p) => Math.Sqrt((p.X - X) * (p.X - X) + (p.Y - Y) * (p.Y - Y));
        public Vector2d GetVectorTo(Point2d p) => new Vector2d(p.X - X, p.Y - Y);
        public Point2d Add(Vector2d v) => new Point2d(X + v.X, Y + v.Y);
        public Vector2d GetAsVector() => new Vector2d(X, Y);
        public static Point2d operator +(Point2d p, Vector2d v) => p.Add(v);
        public static Point2d operator -(Point2d p, Vector2d v) => new Point2d(p.X - v.X, p.Y - v.Y);
        public static Vector2d operator -(Point2d a, Point2d b) => b.GetVectorTo(a);
        public static bool operator ==(Point2d a, Point2d b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Point2d a, Point2d b) => !(a == b);
        public override bool Equals(object o) => o is Point2d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
        public override string ToString() => $"({X},{Y})";
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public double Length => Math.Sqrt(X * X + Y * Y);
        public double Angle => Math.Atan2(Y, X) < 0 ? Math.Atan2(Y, X) + 2 * Math.PI : Math.Atan2(Y, X);
        public Vector2d GetNormal() => new Vector2d(X / Length, Y / Length);
        public static Vector2d operator *(Vector2d v, double f) => new Vector2d(v.X * f, v.Y * f);
        public static Vector2d operator *(double f, Vector2d v) => v * f;
        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.X + b.X, a.Y + b.Y);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public static Point3d Origin => new Point3d(0, 0, 0);
        public double DistanceTo(Point3d p) => GetVectorTo(p).Length;
        public Vector3d GetVectorTo(Point3d p) => new Vector3d(p.X - X, p.Y - Y, p.Z - Z);
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point3d Add(Vector3d v) => new Point3d(X + v.X, Y + v.Y, Z + v.Z);
        public Point3d Subtract(Vector3d v) => new Point3d(X - v.X, Y - v.Y, Z - v.Z);
        public Point3d MultiplyBy(double f) => new Point3d(X * f, Y * f, Z * f);
        public Point3d DivideBy(double f) => new Point3d(X / f, Y / f, Z / f);
        public Point3d TransformBy(Matrix3d m) => m.Transform(this);
        public Point3d RotateBy(double winkel, Vector3d achse, Point3d mitte) => TransformBy(Matrix3d.Rotation(winkel, achse, mitte));
        /// <summary>
        /// The plane argument is ignored in this stub, so the result is always the point's own X
        /// and Y. The library's Convert2d instead gives the point's coordinates within the given
        /// plane's own coordinate system.
        /// </summary>
        public Point2d Convert2d(Plane ebene) => new Point2d(X, Y);
        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance t) => DistanceTo(p) <= t.EqualPoint;
        public static Point3d operator +(Point3d p, Vector3d v) => p.Add(v);
        public static Point3d operator /(Point3d p, double f) => new Point3d(p.X / f, p.Y / f, p.Z / f);
        public Point3d OrthoProject(Plane ebene) => this - ebene.Normal.GetNormal() * (this - ebene.PointOnPlane).DotProduct(ebene.Normal.GetNormal());
        public static Point3d operator -(Point3d p, Vector3d v) => p.Subtract(v);
        public static Vector3d operator -(Point3d a, Point3d b) => b.GetVectorTo(a);
        public static Point3d operator *(Point3d p, double f) => p.MultiplyBy(f);
        public static Point3d operator *(Matrix3d m, Point3d p) => m.Transform(p);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public override bool Equals(object o) => o is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public double[] ToArray() => new[] { X, Y, Z };
        public override string ToString() => $"({X},{Y},{Z})";
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double Length => Math.Sqrt(LengthSqrd);
        public double LengthSqrd => X * X + Y * Y + Z * Z;
        public Vector3d GetNormal() => Length == 0 ? this : this / Length;
        public Vector3d Negate() => this * -1;
        public Vector3d MultiplyBy(double f) => this * f;
        public Vector3d DivideBy(double f) => this / f;
        public Vector3d Add(Vector3d v) => this + v;
        public Vector3d Subtract(Vector3d v) => this - v;
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        /// <summary>
        /// The plane argument is ignored in this stub, so the angle is always measured from the X
        /// axis around the Z axis, in the range 0 to 2π. The library's AngleOnPlane instead
        /// projects the vector onto the given plane and measures the angle within that plane.
        /// </summary>
        public double AngleOnPlane(Plane ebene) => Math.Atan2(Y, X) < 0 ? Math.Atan2(Y, X) + 2 * Math.PI : Math.Atan2(Y, X);
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public double GetAngleTo(Vector3d v) => Math.Atan2(CrossProduct(v).Length, DotProduct(v));
        /// <summary>Winkel gegen den Uhrzeigersinn um die Bezugsachse, 0 bis 2π.</summary>
        public double GetAngleTo(Vector3d v, Vector3d bezug)
        {
            double w = GetAngleTo(v);
            return CrossProduct(v).DotProduct(bezug) < 0 ? 2 * Math.PI - w : w;
        }
        public Vector3d GetPerpendicularVector() => Math.Abs(X) < Math.Abs(Z) ? new Vector3d(0, -Z, Y) : new Vector3d(-Y, X, 0);
        public bool IsParallelTo(Vector3d v) => CrossProduct(v).Length <= 1e-10 * Length * v.Length;
        public bool IsPerpendicularTo(Vector3d v) => Math.Abs(DotProduct(v)) <= 1e-10 * Length * v.Length;
        public bool IsZeroLength() => Length <= 1e-10;
        public bool IsEqualTo(Vector3d v) => (this - v).Length <= Tolerance.Global.EqualVector;
        public Vector3d TransformBy(Matrix3d m) => m.Transform(this);
        public Vector3d RotateBy(double winkel, Vector3d achse) => TransformBy(Matrix3d.Rotation(winkel, achse, Point3d.Origin));
        public Point3d ToPoint3d() => new Point3d(X, Y, Z);
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => a.Negate();
        public static Vector3d operator *(Vector3d v, double f) => new Vector3d(v.X * f, v.Y * f, v.Z * f);
        public static Vector3d operator *(double f, Vector3d v) => v * f;
        public static Vector3d operator /(Vector3d v, double f) => new Vector3d(v.X / f, v.Y / f, v.Z / f);
        public static Vector3d operator *(Matrix3d m, Vector3d v) => m.Transform(v);
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public override bool Equals(object o) => o is Vector3d v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => $"({X},{Y},{Z})";
    }

    public struct Scale3d
    {
        public Scale3d(double f) : this(f, f, f) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    /// <summary>Affine 4×4-Matrix, Zeilen mal Spalten; Punkte werden als Spalten multipliziert.</summary>
    public struct Matrix3d
    {
        private double[] _w;
        private Matrix3d(double[] w) { _w = w; }
        private double[] W => _w ?? (_w = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
        public double this[int zeile, int spalte] => W[zeile * 4 + spalte];
        public double GetScale() => new Vector3d(W[0], W[4], W[8]).Length;
        public static Matrix3d Identity => new Matrix3d(null);
        public Vector3d Translation => new Vector3d(W[3], W[7], W[11]);
        public static Matrix3d Displacement(Vector3d v) => new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });
        public static Matrix3d Scaling(double f, Point3d mitte) =>
            Displacement(mitte.GetAsVector()) * new Matrix3d(new double[] { f, 0, 0, 0, 0, f, 0, 0, 0, 0, f, 0, 0, 0, 0, 1 }) * Displacement(-mitte.GetAsVector());
        public static Matrix3d Rotation(double winkel, Vector3d achse, Point3d mitte)
        {
            var a = achse.GetNormal();
            double c = Math.Cos(winkel), s = Math.Sin(winkel), t = 1 - c;
            var r = new Matrix3d(new double[]
            {
                t * a.X * a.X + c, t * a.X * a.Y - s * a.Z, t * a.X * a.Z + s * a.Y, 0,
                t * a.X * a.Y + s * a.Z, t * a.Y * a.Y + c, t * a.Y * a.Z - s * a.X, 0,
                t * a.X * a.Z - s * a.Y, t * a.Y * a.Z + s * a.X, t * a.Z * a.Z + c, 0,
                0, 0, 0, 1
            });
            return Displacement(mitte.GetAsVector()) * r * Displacement(-mitte.GetAsVector());
        }
        public static Matrix3d AlignCoordinateSystem(Point3d u1, Vector3d x1, Vector3d y1, Vector3d z1, Point3d u2, Vector3d x2, Vector3d y2, Vector3d z2) =>
            Basis(u2, x2, y2, z2) * Basis(u1, x1, y1, z1).Inverse();
        private static Matrix3d Basis(Point3d u, Vector3d x, Vector3d y, Vector3d z) =>
            new Matrix3d(new double[] { x.X, y.X, z.X, u.X, x.Y, y.Y, z.Y, u.Y, x.Z, y.Z, z.Z, u.Z, 0, 0, 0, 1 });
        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            var w = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        w[i * 4 + j] += a.W[i * 4 + k] * b.W[k * 4 + j];
            return new Matrix3d(w);
        }
        public Matrix3d PostMultiplyBy(Matrix3d m) => this * m;
        public Matrix3d PreMultiplyBy(Matrix3d m) => m * this;
        public Point3d Transform(Point3d p) =>
            new Point3d(W[0] * p.X + W[1] * p.Y + W[2] * p.Z + W[3], W[4] * p.X + W[5] * p.Y + W[6] * p.Z + W[7], W[8] * p.X + W[9] * p.Y + W[10] * p.Z + W[11]);
        public Vector3d Transform(Vector3d v) =>
            new Vector3d(W[0] * v.X + W[1] * v.Y + W[2] * v.Z, W[4] * v.X + W[5] * v.Y + W[6] * v.Z, W[8] * v.X + W[9] * v.Y + W[10] * v.Z);
        /// <summary>Inverse über Gauß-Jordan-Elimination.</summary>
        public Matrix3d Inverse()
        {
            var a = (double[])W.Clone();
            var inv = Identity.W.Clone() as double[];
            for (int s = 0; s < 4; s++)
            {
                int p = s;
                for (int z = s + 1; z < 4; z++)
                    if (Math.Abs(a[z * 4 + s]) > Math.Abs(a[p * 4 + s])) p = z;
                for (int k = 0; k < 4; k++)
                {
                    (a[s * 4 + k], a[p * 4 + k]) = (a[p * 4 + k], a[s * 4 + k]);
                    (inv[s * 4 + k], inv[p * 4 + k]) = (inv[p * 4 + k], inv[s * 4 + k]);
                }
                double d = a[s * 4 + s];
                for (int k = 0; k < 4; k++) { a[s * 4 + k] /= d; inv[s * 4 + k] /= d; }
                for (int z = 0; z < 4; z++)
                {
                    if (z == s) continue;
                    double f = a[z * 4 + s];
                    for (int k = 0; k < 4; k++) { a[z * 4 + k] -= f * a[s * 4 + k]; inv[z * 4 + k] -= f * inv[s * 4 + k]; }
                }
            }
            return new Matrix3d(inv);
        }
    }

    public class Plane
    {
        public Plane() : this(Point3d.Origin, Vector3d.ZAxis) { }
        public Plane(Point3d ursprung, Vector3d normale) { PointOnPlane = ursprung; Normal = normale; }
        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
    }

    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; }
        public Point3d MinPoint { get; private set; }
        public Point3d MaxPoint { get; private set; }
        public void AddPoint(Point3d p)
        {
            MinPoint = new Point3d(Math.Min(MinPoint.X, p.X), Math.Min(MinPoint.Y, p.Y), Math.Min(MinPoint.Z, p.Z));
            MaxPoint = new Point3d(Math.Max(MaxPoint.X, p.X), Math.Max(MaxPoint.Y, p.Y), Math.Max(MaxPoint.Z, p.Z));
        }
        public void AddExtents(Extents3d e) { AddPoint(e.MinPoint); AddPoint(e.MaxPoint); }
        public void TransformBy(Matrix3d m) { var a = MinPoint.TransformBy(m); var b = MaxPoint.TransformBy(m); MinPoint = a; MaxPoint = a; AddPoint(b); }
    }

    public class BoundBlock3d
    {
        public BoundBlock3d() { }
        public BoundBlock3d(Point3d min, Point3d max) { Set(min, max); }
        public Point3d GetMinimumPoint() => _min;
        public Point3d GetMaximumPoint() => _max;
        public BoundBlock3d Set(Point3d min, Point3d max) { _min = min; _max = max; return this; }
        public BoundBlock3d TransformBy(Matrix3d m) => Set(_min.TransformBy(m), _max.TransformBy(m));
        private Point3d _min, _max;
    }

    public class LineSegment3d
    {
        public LineSegment3d(Point3d start, Point3d ende) { StartPoint = start; EndPoint = ende; }
        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
        public double Length => StartPoint.DistanceTo(EndPoint);
        public Point3d MidPoint => StartPoint + (EndPoint - StartPoint) / 2;
        public Vector3d Direction => (EndPoint - StartPoint).GetNormal();
    }

    public class Point3dCollection : List<Point3d>
    {
        public Point3dCollection() { }
        public Point3dCollection(Point3d[] punkte) : base(punkte) { }
    }

    public class Point2dCollection : List<Point2d>
    {
        public Point2dCollection() { }
        public Point2dCollection(Point2d[] punkte) : base(punkte) { }
    }

    public class IntegerCollection : List<int>
    {
        public IntegerCollection() { }
        public IntegerCollection(int[] werte) : base(werte) { }
    }

    public class DoubleCollection : List<double> { }
}

// Stand-in for the entities of the Teigha CAD library (not served): geometry, properties and
// grips as the project calls them; extents and transformations are computed for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    /// <summary>
    /// Only the gripsToBeDeleted alias exists here; the status values otherwise follow the
    /// library's enum.
    /// </summary>
    public enum GripStatus { GripsDone, GripsToBeDeleted, GripAborted, GripStart, GripEnd, DimFocusChanged, kGripsToBeDeleted = GripsToBeDeleted }

    [Flags]
    public enum GetGripPointsFlags { GripPointsOnly = 1, kGripPointsOnly = 1, CyclableGripsOnly = 2, DynamicDimMode = 4 }

    [Flags]
    public enum MoveGripPointsFlags { Polar = 1, OriginalEntity = 2, StretchAsRubberBand = 8, kOriginalEntity = 2, kStretchAsRubberBand = 8 }

    public enum DragStatus { DragStart, DragEnd, DragAbort, kDragStart = DragStart, kDragEnd = DragEnd, kDragAbort = DragAbort }

    public enum SubentityType { Null, Face, Edge, Vertex }

    public struct SubentityId
    {
        public SubentityId(SubentityType art, IntPtr index) { Type = art; IndexPtr = index; }
        public static SubentityId Null => default;
        public SubentityType Type { get; }
        public IntPtr IndexPtr { get; }
        public int Index => IndexPtr.ToInt32();
    }

    public struct FullSubentityPath
    {
        public FullSubentityPath(ObjectId[] ids, SubentityId sub) { _ids = ids; SubentId = sub; }
        private readonly ObjectId[] _ids;
        public ObjectId[] GetObjectIds() => _ids ?? new ObjectId[0];
        public SubentityId SubentId { get; }
        public static FullSubentityPath Null => default;
        public static bool operator ==(FullSubentityPath a, FullSubentityPath b) => a.SubentId.Type == b.SubentId.Type && a.SubentId.IndexPtr == b.SubentId.IndexPtr && a.GetObjectIds().SequenceEqual(b.GetObjectIds());
        public static bool operator !=(FullSubentityPath a, FullSubentityPath b) => !(a == b);
        public override bool Equals(object o) => o is FullSubentityPath p && p == this;
        public override int GetHashCode() => GetObjectIds().Length;
    }

    public class GripData
    {
        public enum DrawType { WarmGrip, HoverGrip, HotGrip, DragImageGrip, kDragImageGrip = DragImageGrip }
        public Point3d GripPoint { get; set; }
        public bool DrawAtDragImageGripPoint { get; set; }
        public IntPtr AppData { get; set; }
        public bool GizmosEnabled { get; set; }
        public bool SkipWhenShared { get; set; }
    }

    public class GripDataCollection : List<GripData> { }

    /// <summary>Eine Ableitung ersetzt die Griffe einer Elementart; registriert wird sie im Stand-in nicht.</summary>
    public abstract class Overrule : RXObject
    {
        public static bool Overruling { get; set; }
        public static void AddOverrule(RXClass klasse, Overrule regel, bool zuletzt) { }
        public static void RemoveOverrule(RXClass klasse, Overrule regel) { }
    }

    public class GripOverrule : Overrule
    {
        public virtual void GetGripPoints(Entity e, Point3dCollection griffe, IntegerCollection fangModi, IntegerCollection geometrie) => e.GetGripPoints(griffe, fangModi, geometrie);
        public virtual void MoveGripPointsAt(Entity e, IntegerCollection indizes, Vector3d versatz) => e.MoveGripPointsAt(indizes, versatz);
        public virtual void GetStretchPoints(Entity e, Point3dCollection punkte) => e.GetStretchPoints(punkte);
        public virtual void MoveStretchPointsAt(Entity e, IntegerCollection indizes, Vector3d versatz) => e.MoveStretchPointsAt(indizes, versatz);
    }

    public abstract class Entity : DBObject
    {
        private Color _farbe = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        public Color Color { get => _farbe; set { _farbe = value; Geändert(); } }
        public short ColorIndex { get => Color.ColorIndex; set => Color = Color.FromColorIndex(ColorMethod.ByAci, value); }
        public EntityColor EntityColor => Color.EntityColor;
        public ObjectId LayerId { get; set; }
        public string Layer
        {
            get => (LayerId.Objekt as SymbolTableRecord)?.Name ?? "0";
            set => LayerId = ((SymbolTable)Database0.LayerTableId.Objekt)[value];
        }
        public ObjectId LinetypeId { get; set; }
        public string Linetype
        {
            get => (LinetypeId.Objekt as SymbolTableRecord)?.Name ?? "ByLayer";
            set => LinetypeId = ((SymbolTable)Database0.LinetypeTableId.Objekt)[value];
        }
        public double LinetypeScale { get; set; } = 1;
        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;
        public Transparency Transparency { get; set; } = new Transparency(255);
        public bool Visible { get; set; } = true;
        public ObjectId BlockId => OwnerId;
        public string BlockName => (OwnerId.Objekt as SymbolTableRecord)?.Name;
        public ObjectId MaterialId { get; set; }
        public bool IsHighlighted { get; private set; }
        private Database Database0 => Database ?? HostApplicationServices.WorkingDatabase;

        public void SetDatabaseDefaults() => SetDatabaseDefaults(HostApplicationServices.WorkingDatabase);

        public void SetDatabaseDefaults(Database db)
        {
            if (db == null)
                return;
            LayerId = db.Clayer;
            LinetypeId = ((SymbolTable)db.LinetypeTableId.Objekt).Has("ByLayer") ? ((SymbolTable)db.LinetypeTableId.Objekt)["ByLayer"] : ObjectId.Null;
            _farbe = db.Cecolor;
            LineWeight = db.Celweight;
        }

        public void SetPropertiesFrom(Entity e)
        {
            _farbe = e.Color; LayerId = e.LayerId; LinetypeId = e.LinetypeId; LineWeight = e.LineWeight; Transparency = e.Transparency; LinetypeScale = e.LinetypeScale;
        }

        /// <summary>Die Punkte, die das Element bestimmen; aus ihnen folgen Ausdehnung und Griffe.</summary>
        protected internal virtual IEnumerable<Point3d> Punkte() => Enumerable.Empty<Point3d>();

        public virtual Extents3d GeometricExtents
        {
            get
            {
                var p = Punkte().ToList();
                if (p.Count == 0)
                    throw new Runtime.Exception(ErrorStatus.InvalidInput);
                var e = new Extents3d(p[0], p[0]);
                foreach (var q in p)
                    e.AddPoint(q);
                return e;
            }
        }

        /// <summary>
        /// For a Circle the extents come from Center and Radius, but whether there are any extents
        /// at all still depends on Punkte() being non-empty.
        /// </summary>
        public override Extents3d? Bounds => Punkte().Any() ? GeometricExtents : (Extents3d?)null;

        /// <summary>Bewegt, dreht oder skaliert das Element.</summary>
        public virtual void TransformBy(Matrix3d m) { Geändert(); }

        public Entity GetTransformedCopy(Matrix3d m)
        {
            var kopie = (Entity)Clone();
            kopie.TransformBy(m);
            return kopie;
        }

        public void Highlight() => IsHighlighted = true;
        public void Highlight(FullSubentityPath pfad, bool hervorheben) => IsHighlighted = true;
        public void Unhighlight() => IsHighlighted = false;
        public void Unhighlight(FullSubentityPath pfad, bool hervorheben) => IsHighlighted = false;

        /// <summary>
        /// The base body is empty, so exploding an entity type without its own override adds
        /// nothing to the collection. The library instead splits entities into their parts or
        /// reports that they cannot be exploded.
        /// </summary>
        public virtual void Explode(DBObjectCollection teile) { }

        public void ExplodeToOwnerSpace()
        {
            var teile = new DBObjectCollection();
            Explode(teile);
            foreach (Entity e in teile)
                ((BlockTableRecord)OwnerId.Objekt).AppendEntity(e);
        }

        /// <summary>
        /// The snap-mode and geometry collections are left untouched. The grips are simply the
        /// points from Punkte(), so a Circle yields its center plus four quadrant points.
        /// </summary>
        public void GetGripPoints(Point3dCollection griffe, IntegerCollection fangModi, IntegerCollection geometrie) => griffe.AddRange(Punkte());

        public bool GetGripPoints(GripDataCollection griffe, double einheit, int größe, Vector3d richtung, GetGripPointsFlags art)
        {
            // Each grip's AppData holds its index in Punkte(), which the IntPtr[] overload of
            // MoveGripPointsAt reads back. The return value is fixed at false.
            griffe.AddRange(Punkte().Select((p, i) => new GripData { GripPoint = p, AppData = new IntPtr(i) }));
            return false;
        }

        public void GetGripPointsAtSubentityPath(FullSubentityPath pfad, GripDataCollection griffe, double einheit, int größe, Vector3d richtung, GetGripPointsFlags art) =>
            GetGripPoints(griffe, einheit, größe, richtung, art);

        public void GetStretchPoints(Point3dCollection punkte) => punkte.AddRange(Punkte());

        /// <summary>Verschiebt die Griffe mit den Indizes; Elemente mit einem Griff je Punkt tun das in <see cref="SetzePunkt"/>.</summary>
        public void MoveGripPointsAt(IntegerCollection indizes, Vector3d versatz)
        {
            var p = Punkte().ToList();
            foreach (int i in indizes)
                if (i < p.Count)
                    SetzePunkt(i, p[i] + versatz);
            Geändert();
        }

        public void MoveGripPointsAt(GripDataCollection griffe, Vector3d versatz, MoveGripPointsFlags art)
        {
            var p = Punkte().ToList();
            MoveGripPointsAt(new IntegerCollection(griffe.Select(g => p.IndexOf(g.GripPoint)).Where(i => i >= 0).ToArray()), versatz);
        }

        /// <summary>Die Griffe tragen ihre Nummer als AppData.</summary>
        public void MoveGripPointsAt(IntPtr[] griffe, Vector3d versatz, MoveGripPointsFlags art) =>
            MoveGripPointsAt(new IntegerCollection(griffe.Select(g => g.ToInt32()).ToArray()), versatz);
        public void MoveGripPointsAtSubentityPaths(FullSubentityPath[] pfade, IntPtr[] griffe, Vector3d versatz, MoveGripPointsFlags art) =>
            MoveGripPointsAt(griffe, versatz, art);
        public void MoveGripPointsAtSubentityPaths(FullSubentityPath[] pfade, GripDataCollection griffe, Vector3d versatz, MoveGripPointsFlags art) =>
            MoveGripPointsAt(griffe, versatz, art);

        public void MoveStretchPointsAt(IntegerCollection indizes, Vector3d versatz) => MoveGripPointsAt(indizes, versatz);

        /// <summary>
        /// The base body is empty, so grip and stretch moves on entity types without an override
        /// (Arc, Ellipse, Face, Solid3d and others) change nothing except raising Geändert().
        /// </summary>
        protected virtual void SetzePunkt(int index, Point3d p) { }

        /// <summary>
        /// These grip and drag notifications do nothing here, and CloneMeForDragging is fixed at
        /// true.
        /// </summary>
        public void SetGripStatus(GripStatus status) { }
        public void SetSubentityGripStatus(GripStatus status, FullSubentityPath pfad) { }
        public void GripStatus(GripStatus status) { }
        public bool CloneMeForDragging => true;
        public void DisableUndoRecording(bool aus) { }
        public void SetDragStatus(DragStatus status) { }
    }

    public abstract class Curve : Entity
    {
        public virtual Point3d StartPoint { get; set; }
        public virtual Point3d EndPoint { get; set; }
        public virtual bool Closed { get; set; }
        public virtual Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public virtual double Area => 0;
        public virtual double Length => StartPoint.DistanceTo(EndPoint);
        /// <summary>
        /// The parameter here always runs from 0 to 1 (see EndParam). So for a Line of length 10,
        /// parameter 0.5 gives distance 5. In the library, the parameter range depends on the curve
        /// type: a polyline's parameter is its vertex index, for example.
        /// </summary>
        public double GetDistanceAtParameter(double p) => Length * p;
        public Point3d GetClosestPointTo(Point3d p, bool verlängern)
        {
            var q = Punkte().ToList();
            // The result is the nearest of the Punkte() points, not the nearest point on the curve
            // itself. For a circle it is therefore the center or a quadrant point. The extend flag
            // is ignored. The library projects onto the actual curve instead.
            return q.Count == 0 ? p : q.OrderBy(x => x.DistanceTo(p)).First();
        }

        // Der Parameter läuft von 0 bis 1 entlang des Streckenzugs der Punkte.
        private List<Point3d> Zug() { var q = Punkte().ToList(); if (Closed && q.Count > 1) q.Add(q[0]); return q; }
        private double ZugLänge => Zug().Zip(Zug().Skip(1), (a, b) => a.DistanceTo(b)).Sum();
        /// <summary>
        /// This is fixed at 1 for every curve type, whereas in the library the end parameter varies
        /// by type.
        /// </summary>
        public double EndParam => 1;
        public bool IsPlanar => Punkte().All(q => Math.Abs((q - StartPoint).DotProduct(Normal.GetNormal())) < 1e-9);
        public Plane GetPlane() => new Plane(StartPoint, Normal);
        public Point3d GetPointAtParameter(double t)
        {
            var q = Zug();
            // t is clamped to 0..1 and scaled by the chain length. Example: for a chain
            // (0,0)-(4,0)-(4,3) and t = 0.5, rest = 3.5, which falls on the first segment at
            // (3.5,0).
            double rest = Math.Max(0, Math.Min(1, t)) * ZugLänge;
            for (int i = 1; i < q.Count; i++)
            {
                double l = q[i - 1].DistanceTo(q[i]);
                if (rest <= l && l > 0) return q[i - 1] + (q[i] - q[i - 1]) * (rest / l);
                rest -= l;
            }
            // This is reached when rest lies beyond every segment or all segments have zero
            // length; it returns the last chain point, or StartPoint when there are no points.
            return q.Count > 0 ? q[q.Count - 1] : StartPoint;
        }
        public double GetParameterAtPoint(Point3d p)
        {
            var q = Zug();
            double bisher = 0, besterAbstand = double.MaxValue, bester = 0;
            for (int i = 1; i < q.Count; i++)
            {
                var v = q[i] - q[i - 1];
                // The point is projected onto the segment, and the projection is clamped to the
                // segment's length.
                double l = v.Length, t = l > 0 ? Math.Max(0, Math.Min(l, (p - q[i - 1]).DotProduct(v / l))) : 0;
                double abstand = (q[i - 1] + (l > 0 ? v / l * t : v)).DistanceTo(p);
                if (abstand < besterAbstand) { besterAbstand = abstand; bester = bisher + t; }
                bisher += l;
            }
            // The nearest arc length is divided by the total chain length, so the result is 0..1.
            // It is 0 when the chain has no length.
            return bisher > 0 ? bester / bisher : 0;
        }
        /// <summary>
        /// This is a numerical central difference over ±1e-4 in the 0..1 parameter. Near the ends
        /// the clamping in GetPointAtParameter shortens the effective step.
        /// </summary>
        public Vector3d GetFirstDerivative(double t) => (GetPointAtParameter(t + 1e-4) - GetPointAtParameter(t - 1e-4)) / 2e-4;
        public Vector3d GetSecondDerivative(double t) => (GetFirstDerivative(t + 1e-3) - GetFirstDerivative(t - 1e-3)) / 2e-3;
        public void GetObjectSnapPoints(ObjectSnapModes modus, int marker, Point3d pick, Point3d letzter, Matrix3d ansicht, Point3dCollection punkte, IntegerCollection ids)
        {
            // Only the end and midpoint snap modes produce points. All other modes, the marker and
            // the view matrix are ignored.
            if (modus == ObjectSnapModes.ModeEnd) { punkte.Add(StartPoint); punkte.Add(EndPoint); }
            else if (modus == ObjectSnapModes.ModeMid) punkte.Add(GetPointAtParameter(0.5));
        }
        /// <summary>Schnittpunkte der Streckenzüge in der XY-Ebene, ohne Verlängerung.</summary>
        public void IntersectWith(Entity anderes, Intersect art, Point3dCollection punkte, long marker1, long marker2)
        {
            var a = Zug();
            var b = (anderes as Curve)?.Zug() ?? new List<Point3d>();
            for (int i = 1; i < a.Count; i++)
                for (int j = 1; j < b.Count; j++)
                {
                    Vector3d r = a[i] - a[i - 1], s = b[j] - b[j - 1], d = b[j - 1] - a[i - 1];
                    double n = r.X * s.Y - r.Y * s.X;
                    // Parallel or collinear segments are skipped, so overlapping collinear pieces
                    // yield no point.
                    if (Math.Abs(n) < 1e-12) continue;
                    double t = (d.X * s.Y - d.Y * s.X) / n, u = (d.X * r.Y - d.Y * r.X) / n;
                    if (t >= 0 && t <= 1 && u >= 0 && u <= 1) punkte.Add(a[i - 1] + r * t);
                }
        }
    }

    public class Line : Curve
    {
        public Line() { }
        public Line(Point3d start, Point3d ende) { StartPoint = start; EndPoint = ende; }
        public Vector3d Delta => EndPoint - StartPoint;
        public double Angle => new Vector2d(Delta.X, Delta.Y).Angle;
        public double Thickness { get; set; }
        protected internal override IEnumerable<Point3d> Punkte() => new[] { StartPoint, EndPoint };
        protected override void SetzePunkt(int i, Point3d p) { if (i == 0) StartPoint = p; else EndPoint = p; }
        public override void TransformBy(Matrix3d m) { StartPoint = StartPoint.TransformBy(m); EndPoint = EndPoint.TransformBy(m); base.TransformBy(m); }
    }

    public class Circle : Curve
    {
        public Circle() { }
        public Circle(Point3d mitte, Vector3d normale, double radius) { Center = mitte; Normal = normale; Radius = radius; }
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public double Diameter => 2 * Radius;
        public double Thickness { get; set; }
        public double Circumference => 2 * Math.PI * Radius;
        public override double Area => Math.PI * Radius * Radius;
        public override double Length => Circumference;
        public override Point3d StartPoint => Center + new Vector3d(Radius, 0, 0);
        public override Point3d EndPoint => StartPoint;
        public override Extents3d GeometricExtents => new Extents3d(Center - new Vector3d(Radius, Radius, 0), Center + new Vector3d(Radius, Radius, 0));
        protected internal override IEnumerable<Point3d> Punkte() => new[] { Center, Center + new Vector3d(Radius, 0, 0), Center + new Vector3d(0, Radius, 0), Center - new Vector3d(Radius, 0, 0), Center - new Vector3d(0, Radius, 0) };
        /// <summary>
        /// Index 0 moves the center; any other grip sets the radius to the distance from the center
        /// to the new point.
        /// </summary>
        protected override void SetzePunkt(int i, Point3d p) { if (i == 0) Center = p; else Radius = Center.DistanceTo(p); }
        public override void TransformBy(Matrix3d m)
        {
            var rand = (Center + new Vector3d(Radius, 0, 0)).TransformBy(m);
            Center = Center.TransformBy(m);
            // Under non-uniform scaling the radius is taken along the transformed X direction
            // only, and Normal is left unchanged.
            Radius = Center.DistanceTo(rand);
            base.TransformBy(m);
        }
    }

    public class Arc : Curve
    {
        public Arc() { }
        public Arc(Point3d mitte, double radius, double start, double ende) { Center = mitte; Radius = radius; StartAngle = start; EndAngle = ende; }
        public Arc(Point3d mitte, Vector3d normale, double radius, double start, double ende) : this(mitte, radius, start, ende) { Normal = normale; }
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public double TotalAngle => ((EndAngle - StartAngle) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
        public override double Length => Radius * TotalAngle;
        private Point3d Bei(double w) => Center + new Vector3d(Radius * Math.Cos(w), Radius * Math.Sin(w), 0);
        public override Point3d StartPoint => Bei(StartAngle);
        public override Point3d EndPoint => Bei(EndAngle);
        /// <summary>
        /// The middle grip sits at half the swept angle. Arcs have no SetzePunkt override, so
        /// moving their grips has no effect.
        /// </summary>
        protected internal override IEnumerable<Point3d> Punkte() => new[] { StartPoint, Bei(StartAngle + TotalAngle / 2), EndPoint };
        public override void TransformBy(Matrix3d m)
        {
            var s = StartPoint.TransformBy(m); var e = EndPoint.TransformBy(m);
            Center = Center.TransformBy(m);
            StartAngle = Math.Atan2(s.Y - Center.Y, s.X - Center.X); EndAngle = Math.Atan2(e.Y - Center.Y, e.X - Center.X);
            Radius = Center.DistanceTo(s);
            base.TransformBy(m);
        }
    }

    public class Ellipse : Curve
    {
        public Ellipse() { }
        public Ellipse(Point3d mitte, Vector3d normale, Vector3d hauptachse, double verhältnis, double start, double ende)
        {
            Center = mitte; Normal = normale; MajorAxis = hauptachse; RadiusRatio = verhältnis; StartAngle = start; EndAngle = ende;
        }
        public Point3d Center { get; set; }
        public Vector3d MajorAxis { get; set; }
        public Vector3d MinorAxis => Normal.CrossProduct(MajorAxis).GetNormal() * MinorRadius;
        public double RadiusRatio { get; set; } = 1;
        public double MajorRadius => MajorAxis.Length;
        public double MinorRadius => MajorRadius * RadiusRatio;
        public double StartAngle { get; set; }
        public double EndAngle { get; set; } = 2 * Math.PI;
        public override Point3d StartPoint => Center + MajorAxis * Math.Cos(StartAngle) + MinorAxis * Math.Sin(StartAngle);
        public override Point3d EndPoint => Center + MajorAxis * Math.Cos(EndAngle) + MinorAxis * Math.Sin(EndAngle);
        public override double Area => Math.PI * MajorRadius * MinorRadius;
        protected internal override IEnumerable<Point3d> Punkte() => new[] { Center, Center + MajorAxis, Center + MinorAxis, Center - MajorAxis, Center - MinorAxis };
        public void Set(Point3d mitte, Vector3d normale, Vector3d hauptachse, double verhältnis, double start, double ende)
        {
            Center = mitte; Normal = normale; MajorAxis = hauptachse; RadiusRatio = verhältnis; StartAngle = start; EndAngle = ende;
        }
        /// <summary>
        /// Normal and RadiusRatio are not transformed; only the major axis and center are.
        /// </summary>
        public override void TransformBy(Matrix3d m) { MajorAxis = MajorAxis.TransformBy(m); Center = Center.TransformBy(m); base.TransformBy(m); }
    }

    /// <summary>Eine ebene Polylinie aus Scheitelpunkten mit Ausbuchtung und Breiten.</summary>
    public class Polyline : Curve
    {
        private readonly List<(Point2d Punkt, double Ausbuchtung, double Anfang, double Ende)> _scheitel = new List<(Point2d, double, double, double)>();
        public Polyline() { }
        /// <summary>
        /// The vertex count argument is not used.
        /// </summary>
        public Polyline(int anzahl) { }
        public int NumberOfVertices => _scheitel.Count;
        public double Elevation { get; set; }
        public double ConstantWidth { get; set; }
        public double Thickness { get; set; }
        public bool HasBulges => _scheitel.Any(s => s.Ausbuchtung != 0);
        public void AddVertexAt(int i, Point2d p, double ausbuchtung, double anfang, double ende) { _scheitel.Insert(i, (p, ausbuchtung, anfang, ende)); Geändert(); }
        public void RemoveVertexAt(int i) { _scheitel.RemoveAt(i); Geändert(); }
        public Point2d GetPoint2dAt(int i) => _scheitel[i].Punkt;
        public Point3d GetPoint3dAt(int i) => new Point3d(_scheitel[i].Punkt.X, _scheitel[i].Punkt.Y, Elevation);
        public void SetPointAt(int i, Point2d p) { var s = _scheitel[i]; _scheitel[i] = (p, s.Ausbuchtung, s.Anfang, s.Ende); Geändert(); }
        public double GetBulgeAt(int i) => _scheitel[i].Ausbuchtung;
        /// <summary>
        /// Unlike SetPointAt, this does not call Geändert().
        /// </summary>
        public void SetBulgeAt(int i, double b) { var s = _scheitel[i]; _scheitel[i] = (s.Punkt, b, s.Anfang, s.Ende); }
        public double GetStartWidthAt(int i) => _scheitel[i].Anfang;
        public double GetEndWidthAt(int i) => _scheitel[i].Ende;
        public override Point3d StartPoint => NumberOfVertices > 0 ? GetPoint3dAt(0) : Point3d.Origin;
        public override Point3d EndPoint => NumberOfVertices > 0 ? GetPoint3dAt(Closed ? 0 : NumberOfVertices - 1) : Point3d.Origin;
        /// <summary>
        /// Bulges are ignored, so arc segments are measured as straight chords, unlike the library.
        /// The closing segment is only added when there are at least three vertices.
        /// </summary>
        public override double Length
        {
            get
            {
                double l = 0;
                for (int i = 1; i < NumberOfVertices; i++)
                    l += GetPoint2dAt(i - 1).GetDistanceTo(GetPoint2dAt(i));
                if (Closed && NumberOfVertices > 2)
                    l += GetPoint2dAt(NumberOfVertices - 1).GetDistanceTo(GetPoint2dAt(0));
                return l;
            }
        }
        /// <summary>Fläche nach der Gaußschen Trapezformel über die Scheitelpunkte.</summary>
        public override double Area
        {
            get
            {
                double a = 0;
                for (int i = 0; i < NumberOfVertices; i++)
                {
                    // The modulo wraps the last vertex to the first. Example: a square of side 2
                    // gives a = 8, and 8 / 2 = 4. Bulges are ignored, and the area is computed the
                    // same way whether or not Closed is set.
                    var p = GetPoint2dAt(i); var q = GetPoint2dAt((i + 1) % NumberOfVertices);
                    a += p.X * q.Y - q.X * p.Y;
                }
                return Math.Abs(a) / 2;
            }
        }
        protected internal override IEnumerable<Point3d> Punkte() => Enumerable.Range(0, NumberOfVertices).Select(GetPoint3dAt);
        protected override void SetzePunkt(int i, Point3d p) => SetPointAt(i, new Point2d(p.X, p.Y));
        public override void TransformBy(Matrix3d m)
        {
            for (int i = 0; i < NumberOfVertices; i++)
            {
                var p = GetPoint3dAt(i).TransformBy(m);
                SetPointAt(i, new Point2d(p.X, p.Y));
            }
            base.TransformBy(m);
        }
        /// <summary>
        /// Every segment becomes a Line, including bulged ones, which the library would explode
        /// into arcs.
        /// </summary>
        public override void Explode(DBObjectCollection teile)
        {
            for (int i = 1; i < NumberOfVertices; i++)
                teile.Add(new Line(GetPoint3dAt(i - 1), GetPoint3dAt(i)));
            if (Closed && NumberOfVertices > 2)
                teile.Add(new Line(GetPoint3dAt(NumberOfVertices - 1), GetPoint3dAt(0)));
        }
    }

    public class PolylineVertex3d : Entity
    {
        public PolylineVertex3d() { }
        public PolylineVertex3d(Point3d p) { Position = p; }
        public Point3d Position { get; set; }
        protected internal override IEnumerable<Point3d> Punkte() => new[] { Position };
        public override void TransformBy(Matrix3d m) { Position = Position.TransformBy(m); }
    }

    public class Polyline3d : Curve, IEnumerable
    {
        private readonly List<PolylineVertex3d> _scheitel = new List<PolylineVertex3d>();
        public Polyline3d() { }
        public Polyline3d(Poly3dType art, Point3dCollection punkte, bool geschlossen)
        {
            PolyType = art; Closed = geschlossen;
            foreach (var p in punkte) _scheitel.Add(new PolylineVertex3d(p));
        }
        public Poly3dType PolyType { get; set; }
        public void InsertVertexAt(ObjectId nach, PolylineVertex3d v)
        {
            // If nach is not found, FindIndex gives -1 and the vertex is inserted at the front.
            _scheitel.Insert(_scheitel.FindIndex(s => s.ObjectId == nach) + 1, v);
            if (Database != null) { Database.Registriere(v); v.OwnerId = ObjectId; }
        }
        public ObjectId AppendVertex(PolylineVertex3d v)
        {
            _scheitel.Add(v);
            if (Database != null) { Database.Registriere(v); v.OwnerId = ObjectId; }
            return v.ObjectId;
        }
        public override Point3d StartPoint => _scheitel.Count > 0 ? _scheitel[0].Position : Point3d.Origin;
        public override Point3d EndPoint => _scheitel.Count > 0 ? _scheitel[Closed ? 0 : _scheitel.Count - 1].Position : Point3d.Origin;
        protected internal override IEnumerable<Point3d> Punkte() => _scheitel.Select(v => v.Position);
        protected override void SetzePunkt(int i, Point3d p) => _scheitel[i].Position = p;
        public IEnumerator GetEnumerator()
        {
            foreach (var v in _scheitel)
            {
                // Vertices that are not yet registered are registered with the database lazily
                // while the polyline is being enumerated, so their ObjectIds only become valid
                // here.
                if (v.Database == null && Database != null) { Database.Registriere(v); v.OwnerId = ObjectId; }
                yield return v.ObjectId;
            }
        }
        public override void TransformBy(Matrix3d m) { foreach (var v in _scheitel) v.TransformBy(m); base.TransformBy(m); }
    }

    public class DBText : Entity
    {
        public string TextString { get; set; } = "";
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public double Height { get; set; } = 1;
        public double WidthFactor { get; set; } = 1;
        public double Rotation { get; set; }
        public double Oblique { get; set; }
        public ObjectId TextStyleId { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        /// <summary>
        /// The body is empty, so Position is not recomputed from the alignment as the library does;
        /// AlignmentPoint stays as set.
        /// </summary>
        public void AdjustAlignment(Database db) { }
        /// <summary>
        /// This is an estimated box: the baseline is 0.8 × Height × WidthFactor per character, and
        /// one Height is added perpendicular to it. Oblique is ignored.
        /// </summary>
        protected internal override IEnumerable<Point3d> Punkte() =>
            new[] { Position, Position + new Vector3d(Height * WidthFactor * 0.8 * TextString.Length * Math.Cos(Rotation), Height * WidthFactor * 0.8 * TextString.Length * Math.Sin(Rotation), 0) + new Vector3d(-Height * Math.Sin(Rotation), Height * Math.Cos(Rotation), 0) };
        public override void TransformBy(Matrix3d m) { Position = Position.TransformBy(m); AlignmentPoint = AlignmentPoint.TransformBy(m); base.TransformBy(m); }
    }

    public enum TextHorizontalMode { TextLeft, TextCenter, TextRight, TextAlign, TextMid, TextFit }
    public enum TextVerticalMode { TextBase, TextBottom, TextVerticalMid, TextTop }

    /// <summary>Mehrzeiliger Text; die Größe folgt aus Zeichenzahl und Texthöhe.</summary>
    public class MText : Entity
    {
        public string Contents { get; set; } = "";
        public string Text => Contents;
        public Point3d Location { get; set; }
        public double TextHeight { get; set; } = 1;
        public double Width { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public ObjectId TextStyleId { get; set; }
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public Vector3d Direction => new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0);
        private string[] Zeilen => Contents.Split(new[] { "\\P", "\n" }, StringSplitOptions.None);
        /// <summary>
        /// Lines are split at "\P" or newlines, at a spacing of 1.5 × TextHeight. Example: 2 lines
        /// at height 1 give 2.5. Formatting codes in Contents count as characters toward the width.
        /// </summary>
        public double ActualHeight => Zeilen.Length * TextHeight * 1.5 - TextHeight * 0.5;
        public double ActualWidth => Zeilen.Max(z => z.Length) * TextHeight * 0.8;

        /// <summary>Die Ausdehnung ohne Drehung, am Einfügepunkt nach dem Bezugspunkt ausgerichtet.</summary>
        public override Extents3d GeometricExtents
        {
            get
            {
                // AttachmentPoint starts at 1 for TopLeft, so a % 3 picks left/center/right and a
                // / 3 picks top/middle/bottom.
                int a = (int)Attachment - 1;
                double x = Location.X - ActualWidth * (a % 3) / 2, yOben = Location.Y + ActualHeight * (a / 3) / 2;
                return new Extents3d(new Point3d(x, yOben - ActualHeight, Location.Z), new Point3d(x + ActualWidth, yOben, Location.Z));
            }
        }
        protected internal override IEnumerable<Point3d> Punkte() => new[] { Location };
        protected override void SetzePunkt(int i, Point3d p) => Location = p;
        public override void TransformBy(Matrix3d m) { Location = Location.TransformBy(m); base.TransformBy(m); }
    }

    public class Solid : Entity
    {
        private readonly Point3d[] _ecken = new Point3d[4];
        public Solid() { }
        public Solid(Point3d a, Point3d b, Point3d c) : this(a, b, c, c) { }
        public Solid(Point3d a, Point3d b, Point3d c, Point3d d) { _ecken[0] = a; _ecken[1] = b; _ecken[2] = c; _ecken[3] = d; }
        public Point3d GetPointAt(short i) => _ecken[i];
        public void SetPointAt(short i, Point3d p) => _ecken[i] = p;
        public double Thickness { get; set; }
        protected internal override IEnumerable<Point3d> Punkte() => _ecken;
        protected override void SetzePunkt(int i, Point3d p) => _ecken[i] = p;
        public override void TransformBy(Matrix3d m) { for (int i = 0; i < 4; i++) _ecken[i] = _ecken[i].TransformBy(m); base.TransformBy(m); }
    }

    public class Face : Entity
    {
        private readonly Point3d[] _ecken = new Point3d[4];
        public Face() { }
        /// <summary>
        /// The four edge-visibility flags are not stored.
        /// </summary>
        public Face(Point3d a, Point3d b, Point3d c, Point3d d, bool k1, bool k2, bool k3, bool k4) { _ecken[0] = a; _ecken[1] = b; _ecken[2] = c; _ecken[3] = d; }
        public Point3d GetVertexAt(short i) => _ecken[i];
        public void SetVertexAt(short i, Point3d p) => _ecken[i] = p;
        protected internal override IEnumerable<Point3d> Punkte() => _ecken;
        public override void TransformBy(Matrix3d m) { for (int i = 0; i < 4; i++) _ecken[i] = _ecken[i].TransformBy(m); base.TransformBy(m); }
    }

    public class PolyFaceMeshVertex : Entity
    {
        public PolyFaceMeshVertex(Point3d p) { Position = p; }
        public Point3d Position { get; set; }
        protected internal override IEnumerable<Point3d> Punkte() => new[] { Position };
    }

    public class FaceRecord : Entity
    {
        public FaceRecord(short a, short b, short c, short d) { Indizes = new[] { a, b, c, d }; }
        public short[] Indizes { get; }
        public short GetVertexAt(short i) => Indizes[i];
    }

    public class PolyFaceMesh : Entity
    {
        private readonly List<Entity> _teile = new List<Entity>();
        public int NumVertices => _teile.OfType<PolyFaceMeshVertex>().Count();
        public int NumFaces => _teile.OfType<FaceRecord>().Count();
        private ObjectId Anhängen(Entity e)
        {
            _teile.Add(e);
            if (Database != null) { Database.Registriere(e); e.OwnerId = ObjectId; }
            return e.ObjectId;
        }
        public ObjectId AppendVertex(PolyFaceMeshVertex v) => Anhängen(v);
        public ObjectId AppendFaceRecord(FaceRecord f) => Anhängen(f);
        protected internal override IEnumerable<Point3d> Punkte() => _teile.OfType<PolyFaceMeshVertex>().Select(v => v.Position);
        public override void TransformBy(Matrix3d m) { foreach (var v in _teile.OfType<PolyFaceMeshVertex>()) v.Position = v.Position.TransformBy(m); base.TransformBy(m); }
    }

    /// <summary>Ein Körper; der Stand-in kennt nur seinen umschließenden Quader.</summary>
    public class Solid3d : Entity
    {
        private Point3d _min, _max;
        /// <summary>
        /// Only a box centered at the origin is kept; any other shape is reduced to its bounding
        /// box.
        /// </summary>
        private void Setze(double x, double y, double z) { _min = new Point3d(-x / 2, -y / 2, -z / 2); _max = new Point3d(x / 2, y / 2, z / 2); Geändert(); }
        public void CreateBox(double x, double y, double z) => Setze(x, y, z);
        public void CreateSphere(double r) => Setze(2 * r, 2 * r, 2 * r);
        public void CreateFrustum(double höhe, double rx, double ry, double rOben) => Setze(2 * Math.Max(rx, rOben), 2 * Math.Max(ry, rOben), höhe);
        public void CreateWedge(double x, double y, double z) => Setze(x, y, z);
        /// <summary>
        /// The body is empty, so neither solid changes; in the library the boolean operation
        /// modifies this solid.
        /// </summary>
        public void BooleanOperation(BooleanOperationType art, Solid3d anderer) { }
        protected internal override IEnumerable<Point3d> Punkte() => new[] { _min, _max };
        public override void TransformBy(Matrix3d m) { var e = new Extents3d(_min.TransformBy(m), _min.TransformBy(m)); e.AddPoint(_max.TransformBy(m)); _min = e.MinPoint; _max = e.MaxPoint; base.TransformBy(m); }
    }

    public enum BooleanOperationType { BoolUnite, BoolIntersect, BoolSubtract }

    public class Hatch : Entity
    {
        private readonly List<Point2dCollection> _ränder = new List<Point2dCollection>();
        public string PatternName { get; private set; } = "SOLID";
        public HatchPatternType PatternType { get; private set; }
        public double PatternScale { get; set; } = 1;
        public double PatternAngle { get; set; }
        public bool Associative { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Elevation { get; set; }
        public int NumberOfLoops => _ränder.Count;
        public void SetHatchPattern(HatchPatternType art, string name) { PatternType = art; PatternName = name; }
        public void AppendLoop(HatchLoopTypes art, ObjectIdCollection ids)
        {
            var rand = new Point2dCollection();
            foreach (var id in ids)
                if (id.Objekt is Entity e)
                    rand.AddRange(e.Punkte().Select(p => new Point2d(p.X, p.Y)));
            _ränder.Add(rand);
        }
        /// <summary>
        /// The bulges are ignored, and the points are copied into a new collection.
        /// </summary>
        public void AppendLoop(HatchLoopTypes art, Point2dCollection punkte, DoubleCollection ausbuchtungen) { var r = new Point2dCollection(); r.AddRange(punkte); _ränder.Add(r); }
        /// <summary>
        /// The body is empty; no hatch geometry is computed.
        /// </summary>
        public void EvaluateHatch(bool unterdrücken) { }
        public double Area => _ränder.Sum(r => Math.Abs(Enumerable.Range(0, r.Count).Sum(i => r[i].X * r[(i + 1) % r.Count].Y - r[(i + 1) % r.Count].X * r[i].Y)) / 2);
        protected internal override IEnumerable<Point3d> Punkte() => _ränder.SelectMany(r => r).Select(p => new Point3d(p.X, p.Y, Elevation));
        public override void TransformBy(Matrix3d m)
        {
            foreach (var r in _ränder)
                for (int i = 0; i < r.Count; i++) { var p = new Point3d(r[i].X, r[i].Y, Elevation).TransformBy(m); r[i] = new Point2d(p.X, p.Y); }
            base.TransformBy(m);
        }
    }

    /// <summary>Ein Block: eine Liste von Elementen, der Modellbereich ist einer davon.</summary>
    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";
        private readonly List<ObjectId> _elemente = new List<ObjectId>();
        private readonly List<Entity> _neue = new List<Entity>();
        public System.Drawing.Bitmap PreviewIcon { get; set; }
        public Point3d Origin { get; set; }
        public string Comments { get; set; } = "";
        public ObjectId LayoutId { get; set; }
        public bool IsLayout => Name.StartsWith("*Model_Space", StringComparison.OrdinalIgnoreCase) || Name.StartsWith("*Paper_Space", StringComparison.OrdinalIgnoreCase);
        public bool IsAnonymous => Name.StartsWith("*") && !IsLayout;
        public bool IsFromExternalReference { get; set; }
        /// <summary>
        /// This is fixed at false, and GetAnonymousBlockIds always returns an empty collection, so
        /// dynamic-block variants never appear.
        /// </summary>
        public bool IsDynamicBlock => false;
        public bool HasAttributeDefinitions => this.Any(i => i.Objekt is AttributeDefinition);
        public string PathName { get; set; } = "";
        private ObjectId _reihenfolge;
        public ObjectId DrawOrderTableId
        {
            get
            {
                if (_reihenfolge.IsNull && Database != null) { var t = new DrawOrderTable { Reihe = _elemente, OwnerId = ObjectId }; Database.Registriere(t); _reihenfolge = t.ObjectId; }
                return _reihenfolge;
            }
        }
        public UnitsValue Units { get; set; }

        public ObjectId AppendEntity(Entity e)
        {
            if (Database == null)
            {
                _neue.Add(e);
                return ObjectId.Null;
            }
            Database.Registriere(e);
            e.OwnerId = ObjectId;
            if (e.LayerId.IsNull)
                e.SetDatabaseDefaultsFalls(Database);
            _elemente.Add(e.ObjectId);
            Geändert();
            return e.ObjectId;
        }

        /// <summary>
        /// Entities appended before the block had a database are added once this is called.
        /// </summary>
        internal void ÜbernehmeNeue() { foreach (var e in _neue.ToList()) AppendEntity(e); _neue.Clear(); }

        public ObjectIdCollection GetBlockReferenceIds(bool direkt, bool erzwingen) =>
            new ObjectIdCollection(Database.Objekte.Values.OfType<BlockReference>().Where(r => !r.IsErased && r.BlockTableRecord == ObjectId).Select(r => r.ObjectId).ToArray());

        public ObjectIdCollection GetAnonymousBlockIds() => new ObjectIdCollection();

        public IEnumerator<ObjectId> GetEnumerator() => _elemente.Where(i => !i.IsErased).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum UnitsValue { Undefined, Inches, Feet, Miles, Millimeters, Centimeters, Meters }

    internal static class EntityHilfe
    {
        internal static void SetDatabaseDefaultsFalls(this Entity e, Database db)
        {
            var farbe = e.Color; var gewicht = e.LineWeight;
            e.SetDatabaseDefaults(db);
            e.Color = farbe; e.LineWeight = gewicht;
        }
    }

    public class AttributeCollection : IEnumerable<ObjectId>
    {
        internal readonly List<ObjectId> Ids = new List<ObjectId>();
        private readonly BlockReference _besitzer;
        internal AttributeCollection(BlockReference besitzer) { _besitzer = besitzer; }
        public int Count => Ids.Count;
        public ObjectId this[int i] => Ids[i];
        public ObjectId AppendAttribute(AttributeReference a)
        {
            _besitzer.Database?.Registriere(a);
            a.OwnerId = _besitzer.ObjectId;
            Ids.Add(a.ObjectId);
            return a.ObjectId;
        }
        public IEnumerator<ObjectId> GetEnumerator() => Ids.Where(i => !i.IsErased).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId block) { Position = position; BlockTableRecord = block; AttributeCollection = new AttributeCollection(this); }
        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; set; }
        public ObjectId DynamicBlockTableRecord => BlockTableRecord;
        public UnitsValue BlockUnit { get; set; }
        public string Name => (BlockTableRecord.Objekt as SymbolTableRecord)?.Name;
        public double Rotation { get; set; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1);
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        /// <summary>
        /// This is fixed at false, and the property collection below always starts empty.
        /// </summary>
        public bool IsDynamicBlock => false;
        public AttributeCollection AttributeCollection { get; private set; }
        public DynamicBlockReferencePropertyCollection DynamicBlockReferencePropertyCollection { get; } = new DynamicBlockReferencePropertyCollection();

        public Matrix3d BlockTransform =>
            Matrix3d.Displacement(Position.GetAsVector()) * Matrix3d.Rotation(Rotation, Normal, Point3d.Origin) *
            Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, Point3d.Origin,
                new Vector3d(ScaleFactors.X, 0, 0), new Vector3d(0, ScaleFactors.Y, 0), new Vector3d(0, 0, ScaleFactors.Z));

        private IEnumerable<Entity> Teile() =>
            BlockTableRecord.Objekt is BlockTableRecord b ? b.Select(i => i.Objekt).OfType<Entity>().Where(e => !(e is AttributeDefinition)).Select(e => e.GetTransformedCopy(BlockTransform)) : Enumerable.Empty<Entity>();

        /// <summary>
        /// The extents include the insertion point and the corners of each transformed block
        /// entity's extents. Those entities are cloned on every call.
        /// </summary>
        protected internal override IEnumerable<Point3d> Punkte() => new[] { Position }.Concat(Teile().Where(e => e.Punkte().Any()).SelectMany(e => { var x = e.GeometricExtents; return new[] { x.MinPoint, x.MaxPoint }; }));
        protected override void SetzePunkt(int i, Point3d p) { if (i == 0) Position = p; }

        public override void Explode(DBObjectCollection teile) => teile.AddRange(Teile());

        public override void TransformBy(Matrix3d m)
        {
            var x = (Position + Vector3d.XAxis.RotateBy(Rotation, Normal)).TransformBy(m);
            Position = Position.TransformBy(m);
            // Only the angle in the XY plane is recomputed. ScaleFactors and Normal are not
            // changed by the matrix.
            Rotation = Math.Atan2(x.Y - Position.Y, x.X - Position.X);
            foreach (var a in AttributeCollection.Select(i => i.Objekt).OfType<Entity>())
                a.TransformBy(m);
            base.TransformBy(m);
        }

        public override DBObject Clone()
        {
            var kopie = (BlockReference)base.Clone();
            // The clone gets a new, empty attribute collection, so attributes are not carried over
            // to copies.
            kopie.AttributeCollection = new AttributeCollection(kopie);
            return kopie;
        }
    }

    public class DynamicBlockReferencePropertyCollection : List<DynamicBlockReferenceProperty>, IDisposable
    {
        public void Dispose() { }
    }

    public class DynamicBlockReferenceProperty
    {
        public string PropertyName { get; set; }
        public object Value { get; set; }
        public bool ReadOnly { get; set; }
        public object[] GetAllowedValues() => new object[0];
    }

    public class AttributeDefinition : DBText
    {
        public string Tag { get; set; } = "";
        public string Prompt { get; set; } = "";
        public bool Constant { get; set; }
        public bool Invisible { get; set; }
        public bool IsMTextAttributeDefinition => false;
    }

    public class AttributeReference : DBText
    {
        public string Tag { get; set; } = "";
        public bool Invisible { get; set; }
        public bool IsConstant { get; set; }
        public void SetAttributeFromBlock(AttributeDefinition def, Matrix3d transformation)
        {
            Tag = def.Tag; TextString = def.TextString; Height = def.Height; Rotation = def.Rotation; Invisible = def.Invisible;
            Position = def.Position.TransformBy(transformation); AlignmentPoint = def.AlignmentPoint.TransformBy(transformation);
            SetPropertiesFrom(def);
        }
    }

    public enum ImageDisplayOptions { Show = 1, ShowUnAligned = 2, Clip = 4, Transparent = 8 }

    public class RasterImageDef : DBObject
    {
        public string SourceFileName { get; set; } = "";
        public string ActiveFileName => SourceFileName;
        public bool IsLoaded { get; private set; }
        public Vector2d Size { get; private set; }
        public void Load()
        {
            using (var bild = System.Drawing.Image.FromFile(SourceFileName))
                Size = new Vector2d(bild.Width, bild.Height);
            IsLoaded = true;
        }
        public void Unload(bool ändern) => IsLoaded = false;
        public static ObjectId GetImageDictionary(Database db) =>
            ((DBDictionary)db.NamedObjectsDictionaryId.Objekt).Contains("ACAD_IMAGE_DICT") ? ((DBDictionary)db.NamedObjectsDictionaryId.Objekt).GetAt("ACAD_IMAGE_DICT") : ObjectId.Null;
        public static ObjectId CreateImageDictionary(Database db) =>
            GetImageDictionary(db) is ObjectId id && !id.IsNull ? id : ((DBDictionary)db.NamedObjectsDictionaryId.Objekt).SetAt("ACAD_IMAGE_DICT", new DBDictionary());
    }

    public class RasterImage : Entity
    {
        public ObjectId ImageDefId { get; set; }
        public string Name { get; set; } = "";
        public bool ImageTransparency { get; set; }
        public CoordinateSystem3d Orientation { get; set; } = new CoordinateSystem3d(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        public ImageDisplayOptions DisplayOptions { get; set; }
        public bool ShowImage { get; set; } = true;
        public double ImageHeight => Orientation.Yaxis.Length;
        public double ImageWidth => Orientation.Xaxis.Length;
        public Vector2d ImageSize(bool gültig) => (ImageDefId.Objekt as RasterImageDef)?.Size ?? new Vector2d(1, 1);
        public Vector2d Scale => new Vector2d(ImageWidth, ImageHeight);
        public string Path => (ImageDefId.Objekt as RasterImageDef)?.SourceFileName;
        public void AssociateRasterDef(RasterImageDef def) { }
        public static void EnableReactors(bool an) { }
        public void SetDisplayOpt(ImageDisplayOptions opt, bool an) => DisplayOptions = an ? DisplayOptions | opt : DisplayOptions & ~opt;
        protected internal override IEnumerable<Point3d> Punkte() => new[] { Orientation.Origin, Orientation.Origin + Orientation.Xaxis + Orientation.Yaxis };
        protected override void SetzePunkt(int i, Point3d p) { if (i == 0) Orientation = new CoordinateSystem3d(p, Orientation.Xaxis, Orientation.Yaxis); }
        public override void TransformBy(Matrix3d m) { Orientation = new CoordinateSystem3d(Orientation.Origin.TransformBy(m), Orientation.Xaxis.TransformBy(m), Orientation.Yaxis.TransformBy(m)); base.TransformBy(m); }
    }

    public abstract class Dimension : Entity
    {
        public string DimensionText { get; set; } = "";
        public ObjectId DimensionStyle { get; set; }
        public Point3d TextPosition { get; set; }
        public double Measurement => Messen();
        protected abstract double Messen();
    }

    public class AlignedDimension : Dimension
    {
        public AlignedDimension() { }
        public AlignedDimension(Point3d p1, Point3d p2, Point3d linie, string text, ObjectId stil) { XLine1Point = p1; XLine2Point = p2; DimLinePoint = linie; DimensionText = text; DimensionStyle = stil; }
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }
        protected override double Messen() => XLine1Point.DistanceTo(XLine2Point);
        protected internal override IEnumerable<Point3d> Punkte() => new[] { XLine1Point, XLine2Point, DimLinePoint };
        public override void TransformBy(Matrix3d m) { XLine1Point = XLine1Point.TransformBy(m); XLine2Point = XLine2Point.TransformBy(m); DimLinePoint = DimLinePoint.TransformBy(m); base.TransformBy(m); }
    }

    public class RotatedDimension : AlignedDimension
    {
        public double Rotation { get; set; }
        protected override double Messen() => Math.Abs((XLine2Point - XLine1Point).DotProduct(new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0)));
    }

    public class Viewport : Entity
    {
        public Point3d CenterPoint { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public Point3d ViewTarget { get; set; }
        public double ViewHeight { get; set; }
        public bool On { get; set; } = true;
        /// <summary>
        /// This is fixed at 1 for every viewport.
        /// </summary>
        public int Number => 1;
    }

    public class DBPoint : Entity
    {
        public DBPoint() { }
        public DBPoint(Point3d position) { Position = position; }
        public Point3d Position { get; set; }
        protected internal override IEnumerable<Point3d> Punkte() => new[] { Position };
        protected override void SetzePunkt(int i, Point3d p) => Position = p;
    }

    /// <summary>Ein Strahl; für Schnitte reicht er eine Million Einheiten weit.</summary>
    public class Ray : Curve
    {
        public Point3d BasePoint { get; set; }
        public Vector3d UnitDir { get; set; } = Vector3d.XAxis;
        protected internal override IEnumerable<Point3d> Punkte() => new[] { BasePoint, BasePoint + UnitDir.GetNormal() * 1e6 };
    }

    public class Spline : Curve { }

    public enum Poly2dType { SimplePoly, FitCurvePoly, QuadSplinePoly, CubicSplinePoly }

    public class Polyline2d : Curve
    {
        public Poly2dType PolyType { get; set; }
    }

    public class Mline : Entity
    {
        private readonly List<Point3d> _scheitel = new List<Point3d>();
        public ObjectId Style { get; set; }
        public int NumberOfVertices => _scheitel.Count;
        public void AppendSegment(Point3d p) => _scheitel.Add(p);
        protected internal override IEnumerable<Point3d> Punkte() => _scheitel;
        protected override void SetzePunkt(int i, Point3d p) => _scheitel[i] = p;
    }

    public class MlineStyleElement
    {
        public MlineStyleElement(double versatz, Color farbe, ObjectId linientyp) { Offset = versatz; Color = farbe; LinetypeId = linientyp; }
        public double Offset { get; }
        public Color Color { get; }
        public ObjectId LinetypeId { get; }
    }

    public class MlineStyleElementCollection : List<MlineStyleElement>
    {
        public void Add(MlineStyleElement element, bool offsetsErhalten) => Add(element);
    }

    public class MlineStyle : DBObject
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public bool ShowMiters { get; set; }
        public bool StartSquareCap { get; set; }
        public bool EndSquareCap { get; set; }
        public MlineStyleElementCollection Elements { get; } = new MlineStyleElementCollection();
    }

    public class SubDMesh : Entity
    {
        private readonly List<Point3d> _scheitel = new List<Point3d>();
        public Int32Collection FaceArray { get; private set; } = new Int32Collection();
        public void SetSubDMesh(Point3dCollection scheitel, Int32Collection flächen, int glättung) { _scheitel.Clear(); _scheitel.AddRange(scheitel); FaceArray = flächen; }
        protected internal override IEnumerable<Point3d> Punkte() => _scheitel;
    }

    public class Int32Collection : List<int> { }

    /// <summary>Ein Objekt einer Klasse, die das Programm nicht kennt.</summary>
    public class ProxyEntity : Entity
    {
        public string OriginalClassName { get; set; } = "";
    }

    public class AuditInfo
    {
        public int NumEntities { get; internal set; }
        public int NumErrors { get; internal set; }
        public int NumFixes { get; internal set; }
    }

    /// <summary>Die Zeichenreihenfolge eines Blocks: die Reihenfolge seiner Elemente.</summary>
    public class DrawOrderTable : DBObject
    {
        internal List<ObjectId> Reihe { get; set; } = new List<ObjectId>();
        private void Setze(ObjectIdCollection ids, int stelle) { Reihe.RemoveAll(ids.Contains); Reihe.InsertRange(Math.Max(0, Math.Min(stelle, Reihe.Count)), ids); }
        public void MoveToTop(ObjectIdCollection ids) => Setze(ids, int.MaxValue);
        public void MoveToBottom(ObjectIdCollection ids) => Setze(ids, 0);
        /// <summary>
        /// The ids are removed before the target index is looked up. If the target is missing, the
        /// index is -1 + 1 = 0, so the ids go to the bottom.
        /// </summary>
        public void MoveAbove(ObjectIdCollection ids, ObjectId ziel) { Reihe.RemoveAll(ids.Contains); Setze(ids, Reihe.IndexOf(ziel) + 1); }
        public void MoveBelow(ObjectIdCollection ids, ObjectId ziel) { Reihe.RemoveAll(ids.Contains); Setze(ids, Math.Max(0, Reihe.IndexOf(ziel))); }
    }

    public abstract class UnderlayDefinition : DBObject
    {
        public string SourceFileName { get; set; } = "";
        public string ActiveFileName => SourceFileName;
        /// <summary>
        /// Loaded only reports whether the file exists, not whether it was loaded.
        /// </summary>
        public bool Loaded => System.IO.File.Exists(SourceFileName);
        public static string GetDictionaryKey(Type art) => "ACAD_" + art.Name.Replace("Definition", "").ToUpperInvariant() + "DEFINITIONS";
    }

    public class PdfDefinition : UnderlayDefinition { }

}

namespace Teigha.Geometry
{
    public struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d ursprung, Vector3d x, Vector3d y) { Origin = ursprung; Xaxis = x; Yaxis = y; }
        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public Vector3d Zaxis => Xaxis.CrossProduct(Yaxis).GetNormal();
    }
}

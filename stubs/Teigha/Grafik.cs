// Stand-in for the graphics parts of the Teigha CAD library (not served): drawables, traits,
// devices, views and modules are plain shells. Nothing is rendered; views keep their camera
// values so that the project's view code runs.
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.Runtime
{
    public class RxVariant
    {
        public RxVariant(object wert) { Wert = wert; }
        public object Wert { get; }
    }

    public class Dictionary : Dictionary<string, object>, IDisposable
    {
        public void AtPut(string schlüssel, object wert) => this[schlüssel] = wert;
        public bool Contains(string schlüssel) => ContainsKey(schlüssel);
        public RXObject At(string schlüssel) => TryGetValue(schlüssel, out var wert) ? wert as RXObject : null;
        public void Dispose() { }
    }

    public static class SystemObjects
    {
        public static DynamicLinkerKlasse DynamicLinker { get; } = new DynamicLinkerKlasse();
    }

    /// <summary>Lädt keine Module; jedes Grafikmodul ist ein Modul, das nichts zeichnet.</summary>
    public class DynamicLinkerKlasse
    {
        /// <summary>
        /// Any module name gives a GsModule whose devices draw nothing, whereas the library loads
        /// the named module and fails when it cannot find it.
        /// </summary>
        public RXObject LoadModule(string name, bool still, bool dauerhaft) => new GraphicsSystem.GsModule();
        public RXObject LoadApp(string name, bool still, bool dauerhaft) => null;
    }
}

namespace Teigha.GraphicsInterface
{
    public enum FillType { FillAlways = 1, FillNever = 2, kFillNever = FillNever }


    [Flags]
    public enum AttributesFlags { None = 0, DrawableNone = 0, kDrawableNone = 0, DrawableIsAnEntity = 1, DrawableRegenDraw = 0x80, DrawableIsInvisible = 0x200, IsInvisible = 0x200, kDrawableIsInvisible = 0x200 }

    public class FontDescriptor
    {
        public FontDescriptor(string schrift, bool fett, bool kursiv, int zeichensatz, int familie) { TypeFace = schrift; Bold = fett; Italic = kursiv; }
        public string TypeFace { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public string FileName => TypeFace;
    }

    public abstract class Drawable : RXObject
    {
        public virtual ObjectId Id => ObjectId.Null;
        public virtual bool IsPersistent => false;
        public virtual Extents3d? Bounds => null;
        public bool WorldDraw(WorldDraw wd) => SubWorldDraw(wd);
        public void ViewportDraw(ViewportDraw vd) => SubViewportDraw(vd);
        public int SetAttributes(DrawableTraits traits) => SubSetAttributes(traits);
        protected virtual bool SubWorldDraw(WorldDraw wd) => true;
        protected virtual void SubViewportDraw(ViewportDraw vd) { }
        protected virtual int SubSetAttributes(DrawableTraits traits) => 0;
        protected virtual int SubViewportDrawLogicalFlags(ViewportDraw vd) => 0;
    }

    public class DrawableTraits : RXObject
    {
        public short Color { get; set; }
        public Colors.EntityColor TrueColor { get; set; }
        public Colors.Transparency Transparency { get; set; }
        public FillType FillType { get; set; }
        public LineWeight LineWeight { get; set; }
        public ObjectId Layer { get; set; }
        public ObjectId LineType { get; set; }
        public void SetSelectionMarker(IntPtr marker) { }
        public void SetSelectionMarker(long marker) { }
    }

    public class SubEntityTraits : DrawableTraits
    {
        public double LineTypeScale { get; set; } = 1;
        public double Thickness { get; set; }
    }

    public class WorldGeometry
    {
        public bool Polygon(Point3dCollection punkte) => true;
        public bool PolygonEye(Point3dCollection punkte) => true;
        public bool PolylineEye(Point3dCollection punkte) => true;
        public bool Polyline(Point3dCollection punkte, Vector3d normale, IntPtr marker) => true;
        public bool Circle(Point3d mitte, double radius, Vector3d normale) => true;
        public bool Draw(Drawable d) => true;
        public bool Text(Point3d position, Vector3d normal, Vector3d direction, double height, double widthFactor, double oblique, string msg) => true;
        public void PushModelTransform(Matrix3d m) { }
        public void PopModelTransform() { }
    }

    public class Viewport : IDisposable
    {
        public void Dispose() { }
        /// <summary>
        /// This viewport's transforms and camera are fixed values, unlike the library, where they
        /// follow the viewport that is being drawn.
        /// </summary>
        public Matrix3d WorldToEyeTransform => Matrix3d.Identity;
        public Matrix3d EyeToWorldTransform => Matrix3d.Identity;
        public Point3d CameraLocation => new Point3d(0, 0, 1);
        public Point3d CameraTarget => Point3d.Origin;
        public Vector3d CameraUpVector => Vector3d.YAxis;
        public bool IsPerspective => false;
        public Point2d GetNumPixelsInUnitSquare(Point3d p) => new Point2d(1, 1);
        public Vector3d ViewDirection => CameraTarget - CameraLocation;
        public Matrix3d EyeToModelTransform => EyeToWorldTransform;
        public Extents2d DeviceContextViewportCorners => new Extents2d(0, 0, 1, 1);
    }

    public class ViewportGeometry : WorldGeometry, IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>Das Bild eines Geräts; der Stand-in rendert nicht und liefert keines.</summary>
    public abstract class GIRasterImage : RXObject
    {
        public abstract byte[] ScanLines();
    }

    public class WorldDraw : RXObject
    {
        public WorldGeometry Geometry { get; } = new WorldGeometry();
        public SubEntityTraits SubEntityTraits { get; } = new SubEntityTraits();
        public bool RegenAbort => false;
        public bool IsDragging => false;
    }

    public class ViewportDraw : WorldDraw
    {
        public Viewport Viewport { get; } = new Viewport();
        public new ViewportGeometry Geometry { get; } = new ViewportGeometry();
    }

    public class ContextForDbDatabase : RXObject
    {
        public ContextForDbDatabase(Database db) { Database = db; }
        public Database Database { get; }
        public System.Drawing.Color PaletteBackground { get; set; }
        public bool IsPlotGeneration { get; private set; }
        public bool UseGsModel { get; set; }
        public void SetPlotGeneration(bool plot) => IsPlotGeneration = plot;
        public void EnableGsModel(bool an) => UseGsModel = an;
        public void LoadPlotStyleTable(Runtime.FileStreamBuf datei) { }
    }

    public class GraphicsInterfaceContextForDbDatabase : ContextForDbDatabase
    {
        public GraphicsInterfaceContextForDbDatabase(Database db) : base(db) { }
    }
}

namespace Teigha.GraphicsSystem
{
    using Teigha.GraphicsInterface;

    public enum RenderType { Main, Sprite, Direct, HighlightedTop, SpriteSelection, DirectTopmost, Count }

    public enum Projection { Parallel, Perspective }

    public enum SelectionMode { Window, Crossing, Fence, WPoly, CPoly, Point }

    public enum InvalidationHint { kInvalidateAll, kInvalidateIsolines }

    public class GsModule : RXObject
    {
        public Device CreateDevice() => new Device();
        public Device CreateBitmapDevice() => new Device();
    }

    public class Model : RXObject
    {
        public RenderType RenderType { get; set; }
        public void OnAdded(Drawable d, Drawable eltern) { }
        public void OnAdded(Drawable d, ObjectId eltern) { }
        public void OnModified(Drawable d, Drawable eltern) { }
        public void OnErased(Drawable d, Drawable eltern) { }
        public void Invalidate(InvalidationHint hinweis) { }
    }

    /// <summary>Ein Ausgabegerät ohne Ausgabe; es hält nur seine Ansichten und Einstellungen.</summary>
    public class Device : RXObject
    {
        /// <summary>
        /// Every entry in both palettes is the default System.Drawing.Color, whereas the library
        /// fills them with the colours of the colour index palette.
        /// </summary>
        public static readonly System.Drawing.Color[] LightPalette = new System.Drawing.Color[256];
        public static readonly System.Drawing.Color[] DarkPalette = new System.Drawing.Color[256];
        protected readonly List<View> Ansichten = new List<View>();
        public Dictionary Properties { get; } = new Dictionary();
        public System.Drawing.Color BackgroundColor { get; set; }
        public System.Drawing.Rectangle Größe { get; private set; }
        public int NumViews => Ansichten.Count;
        public View ViewAt(int i) => Ansichten[i];
        public View CreateView() => new View(this);
        public Model CreateModel() => new Model();
        public void Add(View v) => Ansichten.Add(v);
        public void EraseView(View v) => Ansichten.Remove(v);
        public void OnSize(System.Drawing.Rectangle r) => Größe = r;
        public void Update() { }
        public void Update(System.Drawing.Rectangle r) { }
        public void Invalidate() { }
        public void Invalidate(System.Drawing.Rectangle r) { }
        public void SetLogicalPalette(System.Drawing.Color[] palette) { }
        public bool IsValid => true;
    }

    public class LayoutHelperDevice : Device
    {
        public View ActiveView => Ansichten.Count > 0 ? Ansichten[0] : null;
        public Model Model { get; } = new Model();
        public ObjectId LayoutId { get; set; }
        public Device UnderlyingDevice { get; private set; }

        /// <summary>Legt ein Hilfsgerät mit einer Ansicht für das aktive Layout an.</summary>
        public static LayoutHelperDevice SetupActiveLayoutViews(Device gerät, ContextForDbDatabase kontext)
        {
            // The context argument is not used, so the helper gets one view with the default
            // camera and LayoutId stays unset; the library builds the views from the active
            // layout's viewports.
            var hilfe = new LayoutHelperDevice { UnderlyingDevice = gerät };
            hilfe.Add(new View(hilfe));
            return hilfe;
        }
    }

    /// <summary>Eine Ansicht: die Kamera und ihr Feld, mit den Bewegungen der Ansichtsbefehle.</summary>
    public class View : RXObject
    {
        private readonly List<Drawable> _inhalt = new List<Drawable>();
        public View(Device gerät) { Device = gerät; }
        public Device Device { get; }
        public RenderMode Mode { get; set; } = RenderMode.Wireframe;
        public Point3d Position { get; private set; } = new Point3d(0, 0, 1);
        public Point3d Target { get; private set; } = Point3d.Origin;
        public Vector3d UpVector { get; private set; } = Vector3d.YAxis;
        public double FieldWidth { get; private set; } = 1;
        public double FieldHeight { get; private set; } = 1;
        public bool IsPerspective { get; private set; }
        public Point3d CameraLocation => Position;
        public Point3d CameraTarget => Target;
        public Vector3d ViewDirection => Position - Target;
        public bool EnableFrontClip { get; set; }
        public bool EnableBackClip { get; set; }
        public double FrontClip { get; set; }
        public double BackClip { get; set; }
        public bool Visible { get; set; } = true;
        public double LineweightToDcScale { get; set; }
        public Extents2d Viewport { get; set; } = new Extents2d(0, 0, 1, 1);

        private Vector3d Rechts => UpVector.CrossProduct(ViewDirection).GetNormal();

        /// <summary>Welt nach Auge: der Blick geht entlang −Z, Y ist oben, das Ziel ist der Ursprung.</summary>
        public Matrix3d ViewingMatrix => Matrix3d.AlignCoordinateSystem(Target, Rechts, UpVector.GetNormal(), ViewDirection.GetNormal(),
            Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis);
        public Matrix3d WorldToEyeTransform => ViewingMatrix;
        public Matrix3d EyeToWorldTransform => ViewingMatrix.Inverse();
        /// <summary>
        /// The projection stays the identity even after SetView with Projection.Perspective,
        /// whereas the library applies a perspective projection to perspective views.
        /// </summary>
        public Matrix3d ProjectionMatrix => Matrix3d.Identity;

        /// <summary>Auge nach Gerät: das Feld füllt die Gerätefläche, Y zeigt nach unten.</summary>
        public Matrix3d ScreenMatrix
        {
            get
            {
                var r = Device?.Größe ?? default;
                double b = Math.Max(r.Width, 1), h = Math.Max(r.Height, 1);
                return Matrix3d.Displacement(new Vector3d(r.Left + b / 2, r.Top + h / 2, 0)) *
                       Matrix3d.Scaling(1, Point3d.Origin) * Skalierung(b / FieldWidth, -h / FieldHeight);
            }
        }

        private static Matrix3d Skalierung(double x, double y) =>
            Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, Point3d.Origin, new Vector3d(x, 0, 0), new Vector3d(0, y, 0), Vector3d.ZAxis);

        public Matrix3d WorldToDeviceMatrix => ScreenMatrix * ViewingMatrix;

        public void SetView(Point3d position, Point3d ziel, Vector3d oben, double breite, double höhe, Projection projektion)
        {
            Position = position; Target = ziel; UpVector = oben; FieldWidth = breite; FieldHeight = höhe; IsPerspective = projektion == Projection.Perspective;
        }

        public void SetView(Point3d position, Point3d ziel, Vector3d oben, double breite, double höhe) => SetView(position, ziel, oben, breite, höhe, Projection.Parallel);

        public void Dolly(Vector3d v)
        {
            var welt = v.TransformBy(EyeToWorldTransform);
            Position += welt; Target += welt;
        }

        public void Dolly(double x, double y, double z) => Dolly(new Vector3d(x, y, z));

        public void Orbit(double x, double y)
        {
            var drehung = Matrix3d.Rotation(x, Rechts, Target) * Matrix3d.Rotation(y, UpVector, Target);
            Position = Position.TransformBy(drehung);
            UpVector = UpVector.TransformBy(drehung);
        }

        public void Zoom(double faktor) { FieldWidth /= faktor; FieldHeight /= faktor; }
        public void Roll(double winkel) => UpVector = UpVector.TransformBy(Matrix3d.Rotation(winkel, ViewDirection, Point3d.Origin));

        public Point2d GetNumPixelsInUnitSquare(Point3d p) => new Point2d(ScreenMatrix[0, 0] / (FieldWidth == 0 ? 1 : 1), Math.Abs(ScreenMatrix[1, 1]));

        public void Add(Drawable d, Model m) => _inhalt.Add(d);
        public void Add(Drawable d) => _inhalt.Add(d);
        public bool Erase(Drawable d) => _inhalt.Remove(d);
        public void EraseAll() => _inhalt.Clear();
        public void Invalidate() { }
        public void Update() { }
        /// <summary>
        /// The reactor is never called, so no drawable is reported as selected; the library reports
        /// each drawable found in the given area or at the given point.
        /// </summary>
        public void Select(Point2dCollection punkte, SelectionReactor reaktor, SelectionMode modus) { }
    }

    public abstract class SelectionReactor
    {
        public virtual bool Selected(DrawableDesc d) => false;
        public virtual SelectionReactorResult Selected(PathNode pfad, GraphicsInterface.Viewport ansicht) => SelectionReactorResult.kNotImplemented;
    }

    public enum SelectionReactorResult { kNotImplemented, kContinue, kBreak, kSelectionMarkers }

    public class DrawableDesc
    {
        public IntPtr PersistId { get; set; }
        public DrawableDesc Parent { get; set; }
        public bool MarkedToSkip { get; set; }
    }

    public class PathNode
    {
        public PathNode Parent { get; set; }
        public IntPtr PersistId { get; set; }
    }

    public class AbstractViewportData : RXObject
    {
        public AbstractViewportData(RXObject viewport) { Objekt = viewport; }
        public RXObject Objekt { get; }
        public View GsView => (Objekt as ViewportTableRecord)?.GsView;
        public void SetView(View v) { if (Objekt is ViewportTableRecord r) r.GsView = v; }
    }
}

namespace Teigha.DatabaseServices
{
    using Teigha.GraphicsSystem;

    public class AbstractViewPE : AbstractViewportData
    {
        public AbstractViewPE(RXObject viewport) : base(viewport) { }
        public AbstractViewPE(View view) : base(null) { _view = view; }
        private readonly View _view;
        private View Ansicht => _view ?? GsView;
        public bool IsPerspective => Ansicht?.IsPerspective ?? false;
        public Matrix3d EyeToWorld => Ansicht?.EyeToWorldTransform ?? Matrix3d.Identity;
        public Matrix3d WorldToEye => Ansicht?.WorldToEyeTransform ?? Matrix3d.Identity;
        /// <summary>
        /// The offset argument is dropped and ViewOffset always reads zero, while the library keeps
        /// the view offset.
        /// </summary>
        public void SetView(Point3d ziel, Vector3d richtung, Vector3d oben, double breite, double höhe, bool perspektivisch, Vector2d verschiebung) =>
            Ansicht?.SetView(ziel + richtung, ziel, oben, breite, höhe, perspektivisch ? Projection.Perspective : Projection.Parallel);
        /// <summary>
        /// The view is left unchanged and true is returned; the library fits the view to the given
        /// extents.
        /// </summary>
        public bool ZoomExtents(Extents3d e) => true;
        public Point3d Target => Ansicht?.Target ?? Point3d.Origin;
        public Vector3d Direction => Ansicht?.ViewDirection ?? Vector3d.ZAxis;
        public Vector3d UpVector => Ansicht?.UpVector ?? Vector3d.YAxis;
        public double FieldWidth => Ansicht?.FieldWidth ?? 1;
        public double FieldHeight => Ansicht?.FieldHeight ?? 1;
        public Vector2d ViewOffset => new Vector2d(0, 0);
        public RenderMode RenderMode { get => Ansicht?.Mode ?? RenderMode.Wireframe; set { if (Ansicht != null) Ansicht.Mode = value; } }
        /// <summary>Der Stand-in zeichnet nichts und kennt daher keine Ausdehnung der Ansicht.</summary>
        public bool GetViewExtents(BoundBlock3d box) => false;
    }
}

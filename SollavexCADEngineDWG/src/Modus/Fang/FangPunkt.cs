/*
 * Draws a snap marker at one drawing point as a transient drawable: two nested square outlines
 * whose size stays constant in screen pixels. FangManager creates it with a point and adds it to
 * the active view. The engine then calls SubSetAttributes for visibility and color and
 * SubViewportDraw for the geometry. Only the end-point mode produces geometry.
 */
using System;

using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Teigha.Geometry;
using Teigha.Runtime;


namespace Sollavex.CAD.EngineDWG.Modus.Fang
{
    class FangPunkt : DrawableImp
    {
        public EntityColor Color { get; set; }
        /// <summary>
        /// Half-width of the first square in pixels; the constructor sets it to 5.
        /// </summary>
        public int Größe { get; set; }
        public bool IstSichtbar { get; set; }
        public ObjectSnapModes Mode { get; set; }
        public Punkt Punkt { get; set; }
        public Teigha.GraphicsSystem.LayoutHelperDevice HelperDevice { get { return CADengineService.GibSingleton().HelperDevice; } }
        protected FangManager FangManager { get { return CADengineService.GibSingleton().FangManager; } }

        public FangPunkt(Punkt punkt)
        {
            Punkt = punkt;
            Mode = ObjectSnapModes.ModeEnd;
            IstSichtbar = true;
            Größe = 5;
        }

        protected override int SubSetAttributes(DrawableTraits traits)
        {
            //Wenn der Fangpunkt aktiv ist, wird er auch angezeigt
            int attributeflags = IstSichtbar ? AttributesFlags.DrawableNone.GetHashCode() : AttributesFlags.DrawableIsInvisible.GetHashCode();

            SubEntityTraits subEntityTraits = traits as SubEntityTraits;
            if (subEntityTraits != null)
            {
                // End and center modes apply Color as the true color; other modes leave the
                // traits' color as it is.
                switch (Mode)
                {
                    case ObjectSnapModes.ModeEnd:
                        subEntityTraits.TrueColor = Color;
                        break;
                    case ObjectSnapModes.ModeCenter:
                        subEntityTraits.TrueColor = Color;
                        break;
                    default:
                        break;
                }
            }
            return attributeflags;
        }

        protected override void SubViewportDraw(ViewportDraw pvpDraw)
        {
            Point3d[] pts = new Point3d[4];
            ViewportGeometry geom = pvpDraw.Geometry;
            Teigha.GraphicsInterface.Viewport pView = pvpDraw.Viewport;

            Matrix3d WorldToEye;

            // build the worldToEye transformation
            WorldToEye = pView.WorldToEyeTransform;

            // get the x/y scaling factor.  ie. the number of pixels in the unit square
            Point2d unit = pView.GetNumPixelsInUnitSquare(pView.CameraTarget);
            // Drawing units per pixel, taken from the X scale; the Y value reuses it so the
            // squares stay square.
            double unitX = 1.0 / unit.X;
            double unitY = unitX;

            // Example: Größe 5 with 2 pixels per unit gives unitX 0.5 and unitSize 2.5 units,
            // which is a half-width of 5 pixels.
            double unitSize = Größe * unitY;
            SubEntityTraits subEntityTraits = pvpDraw.SubEntityTraits;
            // Color index 2, the thinnest line weight and no fill, so only outlines are drawn.
            subEntityTraits.Color = 2;
            subEntityTraits.LineWeight = LineWeight.LineWeight000;
            subEntityTraits.FillType = FillType.FillNever;
            subEntityTraits.SetSelectionMarker(IntPtr.Zero);

            // Convert the snap point to eye coords -- this becomes the center
            // of our squares.
            pts[0] = WorldToEye * Punkt.GibPoint3d();
            // Only ModeEnd draws; with any other mode the marker has no geometry.
            switch (Mode)
            {
                case ObjectSnapModes.ModeEnd:
                    // Corners are built around the eye-space center held in pts[0], which is
                    // overwritten last because the other three corners read it.
                    pts[1] = new Point3d(pts[0].X - unitSize, pts[0].Y + unitSize, 0.0);
                    pts[2] = new Point3d(pts[0].X - unitSize, pts[0].Y - unitSize, 0.0);
                    pts[3] = new Point3d(pts[0].X + unitSize, pts[0].Y - unitSize, 0.0);
                    pts[0] = new Point3d(pts[0].X + unitSize, pts[0].Y + unitSize, 0.0);
                    Point3dCollection square = new Point3dCollection(pts);
                    geom.PolygonEye(square);

                    // Each corner moves one pixel outward diagonally, so the second square forms a
                    // border one pixel outside the first.
                    pts[1] = new Point3d(pts[1].X - unitY, pts[1].Y + unitY, 0.0);
                    pts[2] = new Point3d(pts[2].X - unitY, pts[2].Y - unitY, 0.0);
                    pts[3] = new Point3d(pts[3].X + unitY, pts[3].Y - unitY, 0.0);
                    pts[0] = new Point3d(pts[0].X + unitY, pts[0].Y + unitY, 0.0);
                    Point3dCollection innerSquare = new Point3dCollection(pts);
                    geom.PolygonEye(innerSquare);
                    break;
            }
        }
    }
}

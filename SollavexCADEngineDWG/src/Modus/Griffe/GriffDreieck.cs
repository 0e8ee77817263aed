/*
 * Draws a grip as a filled triangle that keeps the same on-screen size at any zoom, colored by its
 * drag status. SubSetAttributes picks the color from the grip manager's settings for warm, hover,
 * hot and drag-image states. SubViewportDraw then builds the triangle in eye coordinates around
 * the current drag point.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;

using DrawType = Teigha.DatabaseServices.GripData.DrawType;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    internal class GriffDreieck : GripData
    {
        public GriffDreieck(ObjectId id, Point3d pt, GripManagerBasis pGripManager)
            : base(id, pt, pGripManager, GriffInfo.GriffTyp.Dreieck)
        {
        }

        /// <summary>
        /// Returns the invisible flag only when the grip is Invisible. Otherwise it sets the status
        /// color on sub-entity traits and reports no attribute flags. DragImageGrip shares the hot
        /// color, and any other status leaves the color unchanged.
        /// </summary>
        protected override int SubSetAttributes(DrawableTraits traits)
        {
            int flags = (int)AttributesFlags.DrawableNone;

            if (Invisible)
            {
                flags |= (int)AttributesFlags.DrawableIsInvisible;
                return flags;
            }

            if (traits is SubEntityTraits)
            {
                SubEntityTraits pSubEntTraits = (SubEntityTraits)traits;
                switch (Status)
                {
                    case DrawType.WarmGrip: pSubEntTraits.TrueColor = this._gripManager.GRIPCOLOR; break;
                    case DrawType.HoverGrip: pSubEntTraits.TrueColor = this._gripManager.GRIPHOVER; break;
                    case DrawType.HotGrip: pSubEntTraits.TrueColor = this._gripManager.GRIPHOT; break;
                    case DrawType.DragImageGrip: pSubEntTraits.TrueColor = this._gripManager.GRIPHOT; break;
                    default: break;
                }
            }

            return (int)AttributesFlags.DrawableNone;
        }

        protected override void SubViewportDraw(ViewportDraw vd)
        {
            Point3d xWorldDragPoint = new Point3d();
            // ComputeDragPoint fills the world point to draw at; it can differ from Point while
            // the grip is being dragged.
            ComputeDragPoint(ref xWorldDragPoint);

            using (Teigha.GraphicsInterface.Viewport pView = vd.Viewport)
            {
                // Scale for constant display size on 3D view
                double dScale;
                // Pixels per drawing unit, measured at the grip's own Point rather than the drag
                // point.
                Point2d pixelXY = pView.GetNumPixelsInUnitSquare(Point);

                // Runs when there is no model or its render type is below Direct. It moves the
                // point along the view direction by its signed distance from the camera. Example:
                // camera (0,0,10), view (0,0,1), point (1,2,3) gives distance -7, and the point
                // becomes (1,2,10).
                if (_gripManager.Model == null || _gripManager.Model.RenderType < Teigha.GraphicsSystem.RenderType.Direct)
                {
                    // adjust location to be parallel on view direction
                    Vector3d viewDir = pView.ViewDirection; // plane's normal
                    Point3d camera = pView.CameraLocation;
                    Vector3d plane2camera = xWorldDragPoint - camera; // 3D plane to camera
                    double distance = plane2camera.DotProduct(viewDir);
                    xWorldDragPoint = xWorldDragPoint - viewDir * distance; // 3D plane to camera proj?
                }

                // GRIPSIZE is in pixels, and dividing by pixels per unit converts it to drawing
                // units. For example, 5 px at 50 px per unit gives 0.1, and its eye-space length
                // becomes the triangle's half-size.
                Vector3d vDist = new Vector3d(_gripManager.GRIPSIZE / pixelXY.X, 0, 0);
                vDist = vDist.TransformBy(pView.WorldToEyeTransform);
                dScale = vDist.Length;

                Point3d xEyeDragPoint = xWorldDragPoint.TransformBy(pView.WorldToEyeTransform);

                // Set subentity traits
                using (SubEntityTraits pTraits = vd.SubEntityTraits)
                {
                    pTraits.FillType = FillType.FillAlways;
                }

                // The apex is at (x, y-s) and the base corners are at (x±s, y+s), giving a
                // triangle 2s wide and 2s tall. PolygonEye is used because these points are in eye
                // coordinates.
                Point3dCollection pC = new Point3dCollection();
                pC.Add(new Point3d(xEyeDragPoint.X, xEyeDragPoint.Y - dScale, xEyeDragPoint.Z));
                pC.Add(new Point3d(xEyeDragPoint.X + dScale, xEyeDragPoint.Y + dScale, xEyeDragPoint.Z));
                pC.Add(new Point3d(xEyeDragPoint.X - dScale, xEyeDragPoint.Y + dScale, xEyeDragPoint.Z));
                vd.Geometry.PolygonEye(pC);
            } // pView
        }
    } // GriffDreieck
}

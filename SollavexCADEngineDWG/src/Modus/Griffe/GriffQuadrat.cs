using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    /// <summary>
    /// Filled square grip whose color follows its hover, hot or warm state and whose screen size
    /// stays fixed.
    /// </summary>
    class GriffQuadrat : GripData
    {
        public GriffQuadrat(ObjectId id, Point3d pt, GripManagerBasis pGripManager)
            : base(id, pt, pGripManager, GriffInfo.GriffTyp.Quadrat)
        {
        }

        protected override int SubSetAttributes(DrawableTraits traits)
        {
            int attributeflags = AttributesFlags.DrawableNone.GetHashCode();

            // Sets the grip color depending on the grip status:
            //  Set the grip color
            //  Set the grip hover color
            //  Set the grip hot color
            if (Invisible)
            {
                // Returns early so an invisible grip never changes color.
                return AttributesFlags.DrawableIsInvisible.GetHashCode();
            }
            if (traits is SubEntityTraits)
            {
                SubEntityTraits pTraits = (SubEntityTraits)traits;

                switch (Status)
                {
                    case Teigha.DatabaseServices.GripData.DrawType.WarmGrip:
                        pTraits.TrueColor = _gripManager.GRIPCOLOR;
                        break;
                    case Teigha.DatabaseServices.GripData.DrawType.HotGrip:
                    // A dragged grip uses the same color as a hot grip.
                    case Teigha.DatabaseServices.GripData.DrawType.DragImageGrip:
                        pTraits.TrueColor = _gripManager.GRIPHOT;
                        break;
                    case Teigha.DatabaseServices.GripData.DrawType.HoverGrip:
                        pTraits.TrueColor = _gripManager.GRIPHOVER;
                        break;
                    default:
                        break;
                }
            }
            return attributeflags;
        }


        /**********************************************************************/
        /* Description:
        Draws this grip data.
        Arguments:
        vd: Defines the viewport this grip data is drawn in.
        */
        /**********************************************************************/

        protected override void SubViewportDraw(ViewportDraw vd)
        {
            Point3d tmp = new Point3d();
            this.ComputeDragPoint(ref tmp);

            Point3d ptPerspDrag;

            using (Teigha.GraphicsInterface.Viewport pView = vd.Viewport)
            {
                // Need to compute the grip position if it's relative
                if (_gripManager.Model == null || _gripManager.Model.RenderType.GetHashCode() < 2)
                {
                    Vector3d viewDir = pView.ViewDirection;
                    Point3d camera = pView.CameraLocation;

                    Vector3d tempVec = new Vector3d(tmp.X - camera.X, tmp.Y - camera.Y, tmp.Z - camera.Z);
                    double dElevation = tempVec.DotProduct(viewDir);

                    // Removes the component along the view direction, for example a point 3 units
                    // in front of the camera moves 3 units back along viewDir.
                    tmp = tmp - viewDir * dElevation;
                }

                // so that we can scale the grips depending on the resolution of the screen.
                Point2d unit = pView.GetNumPixelsInUnitSquare(Point);
                // One pixel expressed in world units at the grip position.
                double r = 1.0 / unit.X;

                // get the unitx vector for this viewport.
                Vector3d x = new Vector3d(_gripManager.GRIPSIZE * r, 0, 0);
                // The size vector is transformed as well, so unitSize is measured in eye units
                // after any view scaling.
                x = x.TransformBy(pView.WorldToEyeTransform);

                // get the actual device size
                double unitSize = x.Length;

                // transform the point into eye coordinates.
                ptPerspDrag = tmp.TransformBy(pView.WorldToEyeTransform);

                using (SubEntityTraits pSubEnt = vd.SubEntityTraits)
                {
                    // The traits object is disposed at the end of the block, but the fill setting
                    // is applied before the polygon is drawn.
                    pSubEnt.FillType = FillType.FillAlways;
                }

                // Calculate the 4 corners of the square.
                Point3dCollection polygon = new Point3dCollection();
                // Corners run counterclockwise, giving a square of side 2 * unitSize around the
                // drag point.
                polygon.Add(new Point3d(ptPerspDrag.X - unitSize, ptPerspDrag.Y - unitSize, ptPerspDrag.Z));
                polygon.Add(new Point3d(ptPerspDrag.X + unitSize, ptPerspDrag.Y - unitSize, ptPerspDrag.Z));
                polygon.Add(new Point3d(ptPerspDrag.X + unitSize, ptPerspDrag.Y + unitSize, ptPerspDrag.Z));
                polygon.Add(new Point3d(ptPerspDrag.X - unitSize, ptPerspDrag.Y + unitSize, ptPerspDrag.Z));
                vd.Geometry.PolygonEye(polygon);
            }
        }

    }
}

/*
 * Static helpers that grip handling uses to read drawing state from a Teigha database and view:
 * which viewport is current, which plot style table to load into a drawing context, how a screen
 * pixel maps to world coordinates, and the extents covered by the paper space viewports. Each
 * method opens database objects for reading only and keeps no state between calls.
 */
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    class GripAux
    {
        /// <summary>
        /// With the model tab active (TileMode true), the database's current viewport table record
        /// is returned. Otherwise the layout that owns the current space supplies its current
        /// viewport.
        /// </summary>
        public static ObjectId ActiveViewportId(Database database)
        {
            if (database.TileMode == true)
            {
                return (database.CurrentViewportTableRecordId);
            } 
            else
            {
                // In paperspace the current viewport is stored in the layout
                using (BlockTableRecord blockTRec =
                    (BlockTableRecord)database.CurrentSpaceId.GetObject(
                    OpenMode.ForRead))
                {
                    Layout layout =
                        (Layout)blockTRec.LayoutId.GetObject(OpenMode.ForRead);
                    return (layout.CurrentViewportId);
                }
            }
        }

        public static void PreparePlotstyles(Database database, ContextForDbDatabase ctx)
        {
            using (BlockTableRecord record = (BlockTableRecord)database.CurrentSpaceId.GetObject(OpenMode.ForRead))
            using (Layout layout = (Layout)record.LayoutId.GetObject(OpenMode.ForRead))
            {
                // Plot generation checks the layout's plot flag and on-screen display checks its
                // show flag. When the chosen flag is off, no table is loaded.
                if (ctx.IsPlotGeneration ? layout.PlotPlotStyles : layout.ShowPlotStyles)
                {
                    string plotStyles = layout.CurrentStyleSheet;

                    // An empty style sheet name, or a name that FindFile cannot resolve (empty
                    // path), leaves the context without a loaded table.
                    if(plotStyles.Length > 0)
                    {
                        string styleSheetPath = HostApplicationServices.Current.FindFile(plotStyles, database,
                            FindFileHint.kDefault);

                        if(styleSheetPath.Length > 0)
                        {
                            using (FileStreamBuf sb = new FileStreamBuf(styleSheetPath))
                            {
                                ctx.LoadPlotStyleTable(sb);
                            }
                        }
                    }
                }
            }
        }


        public static Point3d ToEyeToWorld(LayoutHelperDevice helperDevice, int x, int y)
        {
            using (View view = helperDevice.ActiveView)
            {
                // Pixel (x, y) goes through the inverse of screen times projection into eye
                // coordinates. Z is then set to 0, so the point lies on the view plane before
                // EyeToWorld maps it into world space.
                Point3d pt = new Point3d(x, y, 0);
                pt = pt.TransformBy((view.ScreenMatrix * view.ProjectionMatrix).Inverse());
                pt = new Point3d(pt.X, pt.Y, 0);

                using (AbstractViewPE ave = new AbstractViewPE(view))
                    return pt.TransformBy(ave.EyeToWorld);
            }
        }


        public static bool get_layout_extents(Database db, View pView, ref BoundBlock3d bbox)
        {
            BlockTableRecord ms = (BlockTableRecord)((BlockTable)db.BlockTableId.
                GetObject(OpenMode.ForRead))[BlockTableRecord.PaperSpace].GetObject(OpenMode.ForRead);
            ObjectId layID = ms.LayoutId;
            Layout lay = (Layout)layID.GetObject(OpenMode.ForRead);
            Extents3d ext = new Extents3d();

            ObjectIdCollection viewports = lay.GetViewports();

            // Don't want to include first port
            if (viewports.Count > 0)
            {
                // The first id from GetViewports, the paper space viewport, is skipped. The rest
                // are unioned and moved into view coordinates. A layout with no viewports falls
                // back to the layout's own extents, untransformed.
                bool first = true;

                foreach (ObjectId vpId in viewports)
                {
                    // Exclude the first viewport, which is Paperspace
                    if (!first)
                    {
                        Teigha.DatabaseServices.Viewport vp = (Teigha.DatabaseServices.Viewport)vpId.GetObject(OpenMode.ForRead);
                        ext.AddExtents(vp.GeometricExtents);
                    }
                    else
                    {
                        first = false;
                    }
                }

                ext.TransformBy(pView.ViewingMatrix);
                bbox.Set(ext.MinPoint, ext.MaxPoint);
            }
            else
            {
                ext = lay.Extents;
            }

            bbox.Set(ext.MinPoint, ext.MaxPoint);

            // The result is false when minimum and maximum coincide, so the box has no size.
            return ext.MinPoint != ext.MaxPoint;
        }

    }
}

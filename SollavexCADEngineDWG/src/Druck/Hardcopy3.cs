/*
 * Renders a drawing database off-screen into a System.Drawing bitmap, and separately computes
 * layout extents from viewports. ImageReader turns the requested scene size into a raster size and
 * loads a bitmap graphics device. It sets up the active layout views on that device and zooms each
 * view to its geometry. Each view borrows its viewing direction and up vector from the view at the
 * same index of the caller's helper device. ImageReader then renders and copies the device's
 * raster image into a 24-bit bitmap. GetLayoutExtents unions the geometric extents of the
 * model-space layout's viewports, or falls back to the layout's own extents, and reports whether
 * the result has any size.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
using Teigha.Runtime;

namespace Sollavex.CAD.EngineDWG.Druck
{
    internal static class Hardcopy3
    {
        /// <summary>
        /// Returns null when the device offers no raster image. Views are matched by index, so the
        /// helper device must have a view at every index the new bitmap device has.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap ImageReader(Database database, LayoutHelperDevice helperDevice, double sceneWidth, double sceneHeight, bool no_need_scalling = false)
        {
            
            Bitmap image;
            image = null;
            UnitsValue iUnits;
            UnitsValue iniUnits;
            double scalingFactor;
            double height;
            double width;
            int pixelHeight;
            int pixelWidth;

            iUnits = database.Insunits;
            iniUnits = UnitsValue.Inches;
            scalingFactor = 1.0;
            if ((iUnits != iniUnits) && (!no_need_scalling)) { scalingFactor = 1.0;}
            height = sceneHeight * scalingFactor;
            width = sceneWidth * scalingFactor;

            double scale;
            double height2;
            double width2;

            // Scales the scene so its longer side is 100 units and keeps the aspect ratio. For
            // example, 300 × 150 gives scale 300 and a size of 100 × 50. If both sizes are 0,
            // scale is 0 and the quotients are NaN.
            scale = Math.Max(width, height);
            height2 = height / (scale / 100.0);
            width2 = width / (scale / 100.0);
            height = height2;
            width = width2;

            // Uses ten pixels per scaled unit, so the longer side comes out at 1000 pixels. For
            // example, 100 × 50 becomes 1000 × 500.
            pixelHeight = (int)((height * 10.0));
            pixelWidth = (int)((width * 10.0));

            // The nested using blocks dispose the helper, context, device and module in reverse
            // order of creation once the bitmap has been copied out.
            using (GsModule module = (GsModule)SystemObjects.DynamicLinker.LoadModule("WinBitmap.txv", false, true))
            {
                using (Device device = module.CreateBitmapDevice())

                {
                    using (Teigha.GraphicsInterface.ContextForDbDatabase database2 = new Teigha.GraphicsInterface.ContextForDbDatabase(database))

                    {
                        using (LayoutHelperDevice device2 = LayoutHelperDevice.SetupActiveLayoutViews(device, database2))
                        {

                            device2.SetLogicalPalette(Device.LightPalette);
                            device2.BackgroundColor = Color.White;
                            // The device raster takes this pixel size. The Bitmap created later
                            // uses the same numbers, so the copied scan lines match its
                            // dimensions.
                            Rectangle clientRect = new Rectangle(0, 0, pixelWidth, pixelHeight);
                            device2.OnSize(clientRect);

                            for (int numViews = device2.NumViews, view = 0; view < numViews; view++)
                            {
                                using (AbstractViewPE ype = new AbstractViewPE(device2.ViewAt(view)))
                                {
                                    BoundBlock3d bbox = new BoundBlock3d();

                                    // Views with no extents keep the view they were set up with.
                                    bool gotExtents = ype.GetViewExtents(bbox);

                                    if (gotExtents)
                                    {
                                        Matrix3d viewingMatrix = ype.EyeToWorld;
                                        Matrix3d worldToEye = ype.WorldToEye;
                                        Point3d center = ype.Target;
                                        double idealHeight = ype.FieldHeight;
                                        double idealWidth = ype.FieldWidth;
                                        // Moves the extents box to world space to find its centre.
                                        // It then goes back to eye space, so width and height are
                                        // measured across the screen rather than along world axes.
                                        bbox.TransformBy(viewingMatrix);
                                        center = (bbox.GetMinimumPoint() + bbox.GetMaximumPoint().GetAsVector()) / 2.0;
                                        bbox.TransformBy(worldToEye);
                                        idealWidth = Math.Abs(bbox.GetMaximumPoint().X - bbox.GetMinimumPoint().X);
                                        idealHeight = Math.Abs(bbox.GetMaximumPoint().Y - bbox.GetMinimumPoint().Y);
                                        // Uses only the direction (position minus target) and up
                                        // vector of the caller's view. Target and field size come
                                        // from the geometry extents computed above.
                                        View view2 = helperDevice.ViewAt(view);
                                        Point3d target = view2.Target;
                                        Vector3d direction = (view2.Position - view2.Target);
                                        Vector3d lens = view2.UpVector;
                                        double fieldWidth = view2.FieldWidth;
                                        double fieldHeight = view2.FieldHeight;
                                        Vector2d viewOffset = new Vector2d(0.0, 0.0);

                                        ype.RenderMode = Teigha.DatabaseServices.RenderMode.GouraudShaded;

                                        target = center;
                                        // Reassigning the parameters does not change the raster
                                        // size, which was fixed before the loop.
                                        sceneWidth = idealWidth;
                                        sceneHeight = idealHeight;
                                        ype.SetView(target, direction, lens, sceneWidth, sceneHeight, false, viewOffset);
                                    }
                                }

                            }


                            // Renders all views into the device's raster.
                            device2.Update();
                            using (Dictionary properties = device.Properties) 

                            {
                                

                                RXObject rXObject = properties.At("RasterImage");

                                // Any other object type leaves image null.
                                if (((object)rXObject) is Teigha.GraphicsInterface.GIRasterImage)
                                {
                                    var rasterImage = ((object)rXObject) as Teigha.GraphicsInterface.GIRasterImage;

                                    image = new Bitmap(pixelWidth, pixelHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                                    byte[] byteBuffer = rasterImage.ScanLines();
                                    System.Drawing.Imaging.BitmapData bmpData = image.LockBits(new Rectangle(0, 0, pixelWidth, pixelHeight), System.Drawing.Imaging.ImageLockMode.ReadWrite, image.PixelFormat);
                                    // Copies byteBuffer.Length bytes straight into the locked
                                    // bitmap. The scan-line buffer must therefore not be larger
                                    // than stride × height of the 24-bit bitmap.
                                    Marshal.Copy(byteBuffer, 0, bmpData.Scan0, byteBuffer.Length);
                                    image.UnlockBits(bmpData);
                                    // Rotate180FlipX is the same as a vertical flip. It reverses
                                    // the row order of the copied scan lines without mirroring the
                                    // columns.
                                    image.RotateFlip(RotateFlipType.Rotate180FlipX);
                                }
                                rXObject.Dispose();
                            }
                        }
                    }

                }
            }

            return image;
        }

        /// <summary>
        /// Fills bbox from the union of the model-space layout's viewport extents, transformed by
        /// pView's viewing matrix. When the layout has no viewports, it uses the layout's own
        /// extents instead. Returns true only when the minimum and maximum points differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetLayoutExtents(Database db, View pView, ref BoundBlock3d bbox)
        {
            BlockTable db2 = db.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;
            if (db2 != null)
            {
                BlockTableRecord db3 = db2[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForRead) as BlockTableRecord;
                if (db3 != null)
                {
                    Layout layout = db3.LayoutId.GetObject(OpenMode.ForRead) as Layout;
                    Extents3d extents3d = default(Extents3d);
                    if (layout != null && layout.GetViewports().Count > 0)
                    {
                        bool bOverall;
                        bOverall = true;
                        bool bFirst = true;
                        foreach (object obj in from object id in layout.GetViewports().Cast<object>()
                             select id)
                        {
                            // Skips the first id, which in a layout's viewport list is the overall
                            // paper-space viewport. If that is the only entry, extents3d stays
                            // default, min equals max, and the method returns false.
                            if (bOverall) { bOverall = false; continue; }
                            Viewport vp = ((ObjectId)obj).GetObject(OpenMode.ForRead) as Viewport;
                            if (vp == null) continue;
                            if (bFirst) { extents3d = vp.GeometricExtents; bFirst = false; }
                            else extents3d.AddExtents(vp.GeometricExtents);
                        }

                        extents3d.TransformBy(pView.ViewingMatrix);
                        bbox.Set(extents3d.MinPoint, extents3d.MaxPoint);
                    }
                    else
                    {
                        extents3d = layout.Extents;
                    }
                    // Runs on both branches, so bbox is set whichever source was used.
                    bbox.Set(extents3d.MinPoint, extents3d.MaxPoint);
                    return extents3d.MinPoint != extents3d.MaxPoint;
                }
            }
            return false;
        }
    }
}

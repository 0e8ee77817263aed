/*
 * Prints or previews the current space's layout through System.Drawing.Printing with a Teigha GDI
 * device. Print and PrintNeu store the database and view in fields, then build a PrintDocument
 * whose paper size and orientation come from the layout or from DruckVorgaben. They create the
 * layout helper device, then print or show a preview, and each page request enters OnPrintPage,
 * which reads those fields. OnPrintPage turns the plot settings (plot type, rotation, margins,
 * scale, fit, centering) into a view target and field size. It then sizes the device to the
 * printable area in printer pixels and renders into the printer's device context. The fields are
 * set before printing and cleared afterwards, so OnPrintPage only draws while Print or PrintNeu is
 * running.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Teigha.Runtime;
using Exception = System.Exception;

namespace Sollavex.CAD.EngineDWG.Druck
{
    internal class Printing
    {
        /// <summary>
        /// Created by Print or PrintNeu, read by every OnPrintPage call, then disposed and set to
        /// null. While it is null, OnPrintPage draws nothing.
        /// </summary>
        private Teigha.GraphicsSystem.LayoutHelperDevice _helperDevice;
        private Database _database;
        private View _view;
        /// <summary>
        /// Set to true by PrintNeu; Print does not change it. When true, OnPrintPage takes plot
        /// type, fit and centering from DruckVorgaben instead of from the layout.
        /// </summary>
        private bool _useDruckVorgaben;
        /// <summary>
        /// Printer, paper, orientation and plot choices. PrintNeu reads them, and so does
        /// OnPrintPage when _useDruckVorgaben is set.
        /// </summary>
        public DruckVorgaben DruckVorgaben;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Printing()
        {
            DruckVorgaben = new DruckVorgaben();
        }

        /// <summary>
        /// Exchanges two values; OnPrintPage chains several calls to rotate the four margins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Swap<T>(ref T a, ref T b)
        {
            var t = a;
            a = b;
            b = t;
        }

        /// <summary>
        /// PrintPage handler: a is the PrintDocument, and b supplies printer resolution, margin
        /// bounds and the Graphics. Does nothing when no helper device exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPrintPage(object a, PrintPageEventArgs b)
        {
            if (_helperDevice != null)
            {
                // Opens the active viewport for write because its GsView is re-aimed below. The
                // finally block disposes it.
                var viewportObject =
                    GripAux.ActiveViewportId(_database).GetObject(OpenMode.ForWrite);
                try
                {
                    using (var avpd = new AbstractViewportData(viewportObject))
                    {
                        View avpdGsView = avpd.GsView;
                        var document = (PrintDocument) a;

                        int xResolution = b.PageSettings.PrinterResolution.X;
                        int yResolution = b.PageSettings.PrinterResolution.Y;

                        // A non-positive Y resolution falls back to the X resolution, giving
                        // square pixels.
                        if (yResolution <= 0)
                        {
                            yResolution = xResolution;
                        }

                        // Dots per inch divided by 25.4 gives device pixels per millimetre; 600
                        // dpi gives about 23.62.
                        double scaleX = xResolution / 25.4;
                        double scaleY = yResolution / 25.4;
                        var debugLayout = (Layout) _helperDevice.LayoutId.GetObject(OpenMode.ForRead);
                        // Preference mode uses Einpassen. Otherwise the layout must use a standard
                        // scale whose type is ScaleToFit.
                        var drawingExtentsFit =
                            _useDruckVorgaben
                                ? DruckVorgaben.Einpassen
                                : debugLayout.UseStandardScale && debugLayout.StdScaleType == StdScaleType.ScaleToFit;
                        var autoCentered = _useDruckVorgaben ? DruckVorgaben.Zentrieren : debugLayout.PlotCentered;
                        // PlotPaperUnits value 0 is inches; any other value is treated as metric.
                        bool paperUnitsMetric = (uint) debugLayout.PlotPaperUnits > 0U;
                        bool printLineweights = debugLayout.PrintLineweights || debugLayout.ShowPlotStyles;


                        Point2d plotOrigin = debugLayout.PlotOrigin;
                        Extents2d plotPaperMargins = debugLayout.PlotPaperMargins;


                        // Layout margins in millimetres: MinPoint holds left and top, MaxPoint
                        // holds right and bottom.
                        double left = plotPaperMargins.MinPoint.X;
                        double right = plotPaperMargins.MaxPoint.X;
                        double top = plotPaperMargins.MinPoint.Y;
                        double bottom = plotPaperMargins.MaxPoint.Y;
                        PlotType plotType = debugLayout.PlotType;

                        PlotRotation plotRotation = debugLayout.PlotRotation;
                        // Exchanges 90 and 270 degrees, while 0 and 180 pass through unchanged.
                        // The cases below therefore handle the layout's 270 under Degrees090 and
                        // its 90 under Degrees270.
                        if (plotRotation == PlotRotation.Degrees090 || plotRotation == PlotRotation.Degrees270)
                        {
                            plotRotation = ((plotRotation == PlotRotation.Degrees090)
                                ? PlotRotation.Degrees270
                                : PlotRotation.Degrees090);
                        }

                        switch (plotRotation)
                        {
                            // Starting from margins T, R, B, L, this yields top T, right L, bottom
                            // R, left B, and negates the origin.
                            case PlotRotation.Degrees090:
                                Swap<double>(ref top, ref right);
                                Swap<double>(ref bottom, ref left);
                                Swap<double>(ref bottom, ref top);
                                Swap<double>(ref top, ref right);
                                plotOrigin = new Point2d(-plotOrigin.X, -plotOrigin.Y);
                                break;
                            // Left and right margins trade places; top and bottom stay.
                            case PlotRotation.Degrees180:
                                Swap<double>(ref right, ref left);
                                plotOrigin = new Point2d(-plotOrigin.X, -plotOrigin.Y);
                                break;
                            // Starting from margins T, R, B, L, this yields top L, right T, bottom
                            // R, left B, and keeps the origin as it is.
                            case PlotRotation.Degrees270:
                                Swap<double>(ref top, ref right);
                                Swap<double>(ref bottom, ref left);
                                Swap<double>(ref bottom, ref top);
                                plotOrigin = new Point2d(plotOrigin.X, plotOrigin.Y);
                                break;
                        }

                        double customScale;
                        if (debugLayout.UseStandardScale)
                        {
                            customScale = debugLayout.StdScale;
                        }
                        else
                        {
                            CustomScale customPrintScale = debugLayout.CustomPrintScale;
                            // A custom scale with numerator 1 and denominator 50 gives 0.02.
                            customScale = customPrintScale.Numerator / customPrintScale.Denominator;
                        }

                        // MarginBounds is in hundredths of an inch, so × 0.254 gives millimetres
                        // (827 → about 210 mm). The layout margins are then applied, and later
                        // code uses max minus min as the printable width and height.
                        double paper_min_x = b.MarginBounds.Left * 0.254 + left;
                        double paper_max_x = b.MarginBounds.Width * 0.254 - left - right;
                        double paper_min_y = b.MarginBounds.Top * 0.254 + top;
                        double paper_max_y = b.MarginBounds.Height * 0.254 - top - bottom;


                        // Display and Layout plots measure the caller's view; other plot types use
                        // the active viewport's view.
                        var avpev = new AbstractViewPE(
                            plotType == PlotType.Display || plotType == PlotType.Layout ? _view : avpdGsView);
                        // Lineweights are in hundredths of a millimetre, so the factor is pixels
                        // per 0.01 mm. At 600 dpi a 0.50 mm line (value 50) is about 11.8 pixels
                        // wide. This is only set in model space.
                        if (printLineweights && _database.TileMode)
                        {
                            _helperDevice.ViewAt(0).LineweightToDcScale = Math.Max(xResolution, yResolution) / 25.4 * 0.01;
                        }

                        Point3d target = avpev.Target;
                        Point3d position = avpev.Target;
                        bool isPerspective = avpev.IsPerspective;
                        double fieldHeight = avpev.FieldHeight;
                        double fieldWidth = avpev.FieldWidth;
                        Vector3d direction = avpev.Direction;
                        Vector3d upVector = avpev.UpVector;
                        Matrix3d eyeToWorld = avpev.EyeToWorld;
                        Matrix3d worldToEye = avpev.WorldToEye;
                        // Only a view looking exactly along +Z counts as a top view. That decides
                        // whether a Limits plot uses the paper area or the drawing extents.
                        bool isTopView = direction.GetNormal().Equals(Vector3d.ZAxis);
                        Point3d viewTarget = target;
                        double idealWidth = fieldWidth;
                        double idealHeight = fieldHeight;
                        // In preference mode, ZeichnungsAusschnitt selects the current display;
                        // otherwise the drawing extents are used.
                        if (_useDruckVorgaben)
                        {
                            plotType = DruckVorgaben.ZeichnungsAusschnitt ? PlotType.Display : PlotType.Extents;
                        }

                        // Display and View plots keep the current target and field size.
                        if (plotType == PlotType.Display)
                        {
                            target = position;
                            idealWidth = fieldWidth;
                            idealHeight = fieldHeight;
                        }
                        else if (plotType == PlotType.Extents ||
                                 (plotType == PlotType.Limits && !isTopView))
                        {
                            var bbox = new BoundBlock3d();
                            // If no extents are found, the current target and field size remain.
                            bool gotExtents = avpev.GetViewExtents(bbox);
                            if (gotExtents)
                            {
                                // Moves the box to world space to locate its centre, then back to
                                // eye space so width and height are measured in the view plane.
                                bbox.TransformBy(eyeToWorld);
                                target = (bbox.GetMinimumPoint() + bbox.GetMaximumPoint().GetAsVector()) / 2.0;
                                bbox.TransformBy(worldToEye);
                                idealWidth = Math.Abs(bbox.GetMaximumPoint().X - bbox.GetMinimumPoint().X);
                                idealHeight = Math.Abs(bbox.GetMaximumPoint().Y - bbox.GetMinimumPoint().Y);
                            }
                        }
                        else if (plotType == PlotType.View)
                        {
                            target = position;
                            idealWidth = fieldWidth;
                            idealHeight = fieldHeight;
                        }
                        else if (plotType == PlotType.Limits)
                        {
                            // The field size is the printable paper area divided by the scale, and
                            // the target is shifted by the plot origin. With 200 × 287 mm, scale 1
                            // and origin 0, the target is (100, 143.5).
                            idealWidth = (paper_max_x - paper_min_x) / customScale;
                            idealHeight = (paper_max_y - paper_min_y) / customScale;

                            target = new Point3d(idealWidth / 2.0 - plotOrigin.X / customScale,
                                idealHeight / 2.0 - plotOrigin.Y / customScale, 0.0);

                            // For a drawing in inches, the millimetre values are divided by 25.4.
                            if (!paperUnitsMetric)
                            {
                                target /= 25.4;
                                idealWidth /= 25.4;
                                idealHeight /= 25.4;
                            }

                            // Limits plots keep their explicit scale and origin, so fit and
                            // centering are switched off.
                            drawingExtentsFit = autoCentered = false;
                        }

                        if (plotType != PlotType.View)
                        {
                            // Moves the target onto the plane through the original target that is
                            // perpendicular to the viewing direction. Only its position within the
                            // view plane changes.
                            target = target.OrthoProject(new Plane(viewTarget, direction));
                        }

                        // The camera sits one direction vector away from the target, and the
                        // view's projection type is kept.
                        avpdGsView.SetView(target + direction, target, upVector, idealWidth, idealHeight,
                            isPerspective ? Projection.Perspective : Projection.Parallel);
                        // Converts the field size back to millimetres so it can be compared with
                        // the paper area.
                        if (!paperUnitsMetric)
                        {
                            idealWidth *= 25.4;
                            idealHeight *= 25.4;
                        }

                        // Fit takes the smaller of the two paper-to-drawing ratios. With 200 × 287
                        // mm paper and a 400 × 300 drawing, this gives min(0.5, 0.957) = 0.5.
                        if (drawingExtentsFit)
                        {
                            customScale = Math.Min((paper_max_x - paper_min_x) / idealWidth,
                                (paper_max_y - paper_min_y) / idealHeight);
                        }

                        // Centering splits the unused paper space equally, which in the example
                        // above is (0, 68.5). The origin is negated for 90 and 180 degrees, as
                        // held after the earlier swap.
                        if (autoCentered)
                        {
                            plotOrigin = new Point2d((paper_max_x - paper_min_x - idealWidth * customScale) / 2.0,
                                (paper_max_y - paper_min_y - idealHeight * customScale) / 2.0);
                            if (plotRotation == PlotRotation.Degrees090 || plotRotation == PlotRotation.Degrees180)
                            {
                                plotOrigin = new Point2d(-plotOrigin.X, -plotOrigin.Y);
                            }
                        }

                        // The view fills the whole device area.
                        avpdGsView.Viewport = new Extents2d(0.0, 0.0, 1.0, 1.0);
                        // Converts the printable area to printer pixels; at 600 dpi, 200 mm
                        // becomes about 4724 pixels.
                        int pixelMinX = (int) (paper_min_x * scaleX);
                        int pixelMaxX = (int) (paper_max_x * scaleX);
                        int pixelMinY = (int) (paper_min_y * scaleY);
                        int pixelMaxY = (int) (paper_max_y * scaleY);
                        var clientRect = new Rectangle(pixelMinX, pixelMinY, pixelMaxX, pixelMaxY);
                        _helperDevice.OnSize(clientRect);
                        IntPtr hdc = IntPtr.Zero;
                        // If the device accepts a DeviceHDC property, the printer's HDC is handed
                        // to it. The Graphics cannot be used until the finally block releases that
                        // HDC.
                        if (_helperDevice.UnderlyingDevice.Properties.Contains("DeviceHDC"))
                        {
                            hdc = b.Graphics.GetHdc();
                            _helperDevice.UnderlyingDevice.Properties.AtPut("DeviceHDC",
                                new RxVariant((int) hdc));
                        }

                        try
                        {
                            _helperDevice.Update();
                        }
                        catch (Exception ex)
                        {
                            // Rendering errors are logged, and the page still completes.
                            Fehler.Info(ex,true);
                        }
                        finally
                        {
                            if (hdc != IntPtr.Zero)
                            {
                                b.Graphics.ReleaseHdc(hdc);
                            }
                        }

                        avpev.Dispose();
                        debugLayout.Dispose();
                        return;
                    }
                }
                finally
                {
                    // Runs even when rendering the page throws.
                    viewportObject?.Dispose();
                }
            }
        }

        /// <summary>
        /// Prints the current space's layout on the default printer using the layout's own plot
        /// settings, or shows a preview when bPreview is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Print(Database db, View pView, bool bPreview = false)
        {
            _database = db;
            _view = pView;
            var blockTableRecord =
                (BlockTableRecord) _database.CurrentSpaceId.GetObject(OpenMode.ForRead, false,
                    false);
            try
            {
                using (var debugLayout = (Layout) blockTableRecord.LayoutId.GetObject(OpenMode.ForRead, false, false))
                {
                    var printDocument = new PrintDocument();
                    // Subscribing before printing routes each page request to OnPrintPage.
                    printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
                    // A new PrintDocument starts with the system default printer, whose name is
                    // copied across.
                    var printDocument2 = new PrintDocument();
                    printDocument.PrinterSettings.PrinterName = printDocument2.PrinterSettings.PrinterName;
                    printDocument2.Dispose();
                    var pageSettings = printDocument.DefaultPageSettings;
                    PlotRotation plotRotation = debugLayout.PlotRotation;
                    // Rotations of 90 and 270 degrees print landscape; 0 and 180 print portrait.
                    if (plotRotation == PlotRotation.Degrees090 || plotRotation == PlotRotation.Degrees270)
                    {
                        pageSettings.Landscape = true;
                    }
                    else
                    {
                        pageSettings.Landscape = false;
                    }

                    Point2d plotPaperSize = debugLayout.PlotPaperSize;
                    // PaperSize takes hundredths of an inch, and × 3.937 (100 / 25.4) converts
                    // layout millimetres to that unit. For example, 210 × 297 mm becomes 826 ×
                    // 1169.
                    var paperSize = new PaperSize(debugLayout.CanonicalMediaName, (int) ((plotPaperSize.X * 3.9370078740157481)), (int) ((plotPaperSize.Y * 3.9370078740157481)));
                    pageSettings.PaperSize = paperSize;
                    // Zero page margins put MarginBounds at the page edges, so only the layout
                    // margins apply in OnPrintPage.
                    pageSettings.Margins.Left = 0;
                    pageSettings.Margins.Right = 0;
                    pageSettings.Margins.Top = 0;
                    pageSettings.Margins.Bottom = 0;
                    printDocument.DefaultPageSettings = pageSettings;
                    // With no valid printer, nothing is printed and the fields stay set.
                    if (printDocument.PrinterSettings.IsValid)
                    {
                        try
                        {
                            using (var module =
                                (GsModule) SystemObjects.DynamicLinker.LoadModule("WinGDI.txv", false, true))
                            {
                                using (Device device = module.CreateDevice())
                                {
                                    using (var contextForDbDatabase = new ContextForDbDatabase(_database))
                                    {
                                        contextForDbDatabase.SetPlotGeneration(true);
                                        contextForDbDatabase.UseGsModel = true;
                                        // The helper device is kept in the field beyond this block
                                        // and is disposed after printing.
                                        _helperDevice =
                                            LayoutHelperDevice.SetupActiveLayoutViews(device,
                                                contextForDbDatabase);
                                        _helperDevice.BackgroundColor = Color.FromArgb(0,255,255,255);
                                        _helperDevice.SetLogicalPalette(Device.LightPalette);
                                        GripAux.PreparePlotstyles(_database, contextForDbDatabase);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Setup errors are logged and printing still runs. If the helper
                            // device was not created, the pages come out empty.
                            Fehler.Info(ex,true);
                        }

                        if (bPreview)
                        {
                            // The preview raises PrintPage while the dialog is open, so the fields
                            // must stay set until ShowDialog returns.
                            using (var pp = new System.Windows.Forms.PrintPreviewDialog())
                            {
                                pp.Document = printDocument;
                                pp.ShowDialog();
                            }
                        }
                        else
                        {
                            printDocument.Print();
                        }

                        // Clears the shared state so a later OnPrintPage call finds no helper
                        // device.
                        _helperDevice?.Dispose();
                        _helperDevice = null;
                        _database = null;
                        _view = null;
                    }

                    printDocument.Dispose();
                    return;
                }
            }
            finally
            {
                // Disposes the record in every case, including when an exception propagates.
                blockTableRecord?.Dispose();
            }
        }

        /// <summary>
        /// Same flow as Print, but printer, orientation and paper name come from DruckVorgaben, and
        /// OnPrintPage is switched to preference mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintNeu(Database db, View pView, bool bPreview = false)
        {
            _database = db;
            _view = pView;


            // Makes OnPrintPage take plot type, fit and centering from DruckVorgaben.
            _useDruckVorgaben = true;

            var blockTableRecord =
                (BlockTableRecord) _database.CurrentSpaceId.GetObject(OpenMode.ForRead, false,
                    false);
            try
            {
                using (var debugLayout = (Layout) blockTableRecord.LayoutId.GetObject(OpenMode.ForRead, false, false))
                {
                    var printDocument = new PrintDocument();
                    printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
                    printDocument.PrinterSettings.PrinterName = DruckVorgaben.StandardDrucker;
                    var pageSettings = printDocument.DefaultPageSettings;
                    pageSettings.Landscape = !DruckVorgaben.HochFormat;
                    Point2d plotPaperSize = debugLayout.PlotPaperSize;
                    // Only the paper name comes from the preferences; the dimensions are still the
                    // layout's.
                    var paperSize = new PaperSize(DruckVorgaben.PapierGröße,
                        (int) ((plotPaperSize.X * 3.9370078740157481)),
                        (int) ((plotPaperSize.Y * 3.9370078740157481)));
                    pageSettings.PaperSize = paperSize;
                    pageSettings.Margins.Left = 0;
                    pageSettings.Margins.Right = 0;
                    pageSettings.Margins.Top = 0;
                    pageSettings.Margins.Bottom = 0;
                    printDocument.DefaultPageSettings = pageSettings;
                    // An invalid StandardDrucker name skips printing entirely.
                    if (printDocument.PrinterSettings.IsValid)
                    {
                        try
                        {
                            using (var module =
                                (GsModule) SystemObjects.DynamicLinker.LoadModule("WinGDI.txv", false, true))
                            {
                                using (Device device = module.CreateDevice())
                                {
                                    using (var contextForDbDatabase = new ContextForDbDatabase(_database))
                                    {
                                        contextForDbDatabase.SetPlotGeneration(true);
                                        contextForDbDatabase.UseGsModel = true;
                                        _helperDevice =
                                            LayoutHelperDevice.SetupActiveLayoutViews(device,
                                                contextForDbDatabase);
                                        _helperDevice.BackgroundColor = Color.FromArgb(0,255,255,255);
                                        //Zeichnungshintergrund weis legen
                                        _helperDevice.SetLogicalPalette(Device.LightPalette);
                                        GripAux.PreparePlotstyles(_database, contextForDbDatabase);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Fehler.Info(ex,true);
                        }

                        if (bPreview)
                        {
                            using (var pp = new System.Windows.Forms.PrintPreviewDialog())
                            {
                                pp.Document = printDocument;
                                pp.ShowDialog();
                            }
                        }
                        else
                        {
                            printDocument.Print();
                        }

                        _helperDevice?.Dispose();
                        _helperDevice = null;
                        _database = null;
                        _view = null;
                    }


                    printDocument.Dispose();
                    return;
                }
            }
            finally
            {
                blockTableRecord?.Dispose();
            }
        }
    }
}

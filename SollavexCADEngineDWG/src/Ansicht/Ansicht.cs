/*
 * Controls the active view of the CAD editor through static helpers, each reaching the engine via
 * the CADengineService singleton. Render modes are translated in both directions between the
 * Teigha RenderMode of the helper device's active view, the RenderModi enum, and plain strings
 * stored in the program settings. Camera changes open a transaction on the working database, wrap
 * the active viewport record in an AbstractViewPE and call SetView, while the clipping methods go
 * through AbstractViewportData and its GsView. Changes end with a redraw call, and values that are
 * not recognised are reported through Fehler.Info instead of being thrown.
 */
using System;
using System.Runtime.CompilerServices;
using static Sollavex.Einstellung.Programm.Einstellungen;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
    /// <summary>
    /// Diese Klasse dient zur Steuerung der Ansicht
    /// </summary>
    public class Ansicht
    {
        #region Getter/Setter

        /// <summary>
        /// Reads the mode of the editor form's HelperDevice.ActiveView and maps each Teigha
        /// RenderMode to the RenderModi member of the same meaning, for example
        /// RenderMode.HiddenLine to VersteckteLinien.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RenderModi RenderModus()
        {
            // Keins is the result for RenderMode.None and also for any mode not listed below,
            // because the default branch only logs and leaves this value in place.
            RenderModi erg = RenderModi.Keins;
            switch (CADengineService.GibSingleton().CADeditorForm.HelperDevice.ActiveView.Mode)
            {
                case RenderMode.BoundingBox:
                    erg = RenderModi.ZeichenRahmen;
                    break;
                case RenderMode.Optimized2D:
                    erg = RenderModi.Optimiert2D;
                    break;
                case RenderMode.Wireframe:
                    erg = RenderModi.Drahtmodel;
                    break;
                case RenderMode.HiddenLine:
                    erg = RenderModi.VersteckteLinien;
                    break;
                case RenderMode.FlatShaded:
                    erg = RenderModi.FlacheSchatten;
                    break;
                case RenderMode.GouraudShaded:
                    erg = RenderModi.GouraudSchatten;
                    break;
                case RenderMode.FlatShadedWithWireframe:
                    erg = RenderModi.FlacheSchattenMitDrahtmodel;
                    break;
                case RenderMode.GouraudShadedWithWireframe:
                    erg = RenderModi.GouraudSchattenMitDrahtmodel;
                    break;
                case RenderMode.None:
                    erg = RenderModi.Keins;
                    break;
                default:
                    Fehler.Info("Nicht erkannt");
                    break;
            }
            return erg;
        }

        /// <summary>
        /// Writes a RenderModi value into the active view of the editor form's HelperDevice and
        /// then does a full redraw with Aktualisiere(true). An undefined enum value, such as
        /// (RenderModi)9, logs "Nicht erkannt" and leaves the mode as it was, but the redraw still
        /// runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RenderModus(RenderModi renderModus)
        {
            var view = CADengineService.GibSingleton().CADeditorForm.HelperDevice;
            switch (renderModus)
            {
                case RenderModi.ZeichenRahmen:
                    view.ActiveView.Mode = RenderMode.BoundingBox;
                    break;
                case RenderModi.FlacheSchatten:
                    view.ActiveView.Mode = RenderMode.FlatShaded;
                    break;
                case RenderModi.FlacheSchattenMitDrahtmodel:
                    view.ActiveView.Mode = RenderMode.FlatShadedWithWireframe;
                    break;
                case RenderModi.GouraudSchatten:
                    view.ActiveView.Mode = RenderMode.GouraudShaded;
                    break;
                case RenderModi.GouraudSchattenMitDrahtmodel:
                    view.ActiveView.Mode = RenderMode.GouraudShadedWithWireframe;
                    break;
                case RenderModi.VersteckteLinien:
                    view.ActiveView.Mode = RenderMode.HiddenLine;
                    break;
                case RenderModi.Keins:
                    view.ActiveView.Mode = RenderMode.None;
                    break;
                case RenderModi.Optimiert2D:
                    view.ActiveView.Mode = RenderMode.Optimized2D;
                    break;
                case RenderModi.Drahtmodel:
                    view.ActiveView.Mode = RenderMode.Wireframe;
                    break;
                default:
                    Fehler.Info("Nicht erkannt");
                    break;
            }
            // The redraw runs after every branch, the default branch included.
            CADengineService.GibSingleton().CADeditorForm.Aktualisiere(true);
        }

        /// <summary>
        /// Returns the current mode as text. Each string is spelled exactly like the case labels in
        /// SetzeRenderModus(string), so a value read here can be stored and applied again later. An
        /// unknown mode logs and yields "Keins".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GibRenderModus()
        {
            string erg = "Keins";
            switch (CADengineService.GibSingleton().CADeditorForm.HelperDevice.ActiveView.Mode)
            {
                case RenderMode.BoundingBox:
                    erg = "ZeichenRahmen";
                    break;
                case RenderMode.Optimized2D:
                    erg = "Optimiert2D";
                    break;
                case RenderMode.Wireframe:
                    erg = "Drahtmodel";
                    break;
                case RenderMode.HiddenLine:
                    erg = "VersteckteLinien";
                    break;
                case RenderMode.FlatShaded:
                    erg = "FlacheSchatten";
                    break;
                case RenderMode.GouraudShaded:
                    erg = "GouraudSchatten";
                    break;
                case RenderMode.FlatShadedWithWireframe:
                    erg = "FlacheSchattenMitDrahtmodel";
                    break;
                case RenderMode.GouraudShadedWithWireframe:
                    erg = "GouraudSchattenMitDrahtmodel";
                    break;
                case RenderMode.None:
                    erg = "Keins";
                    break;
                default:
                    Fehler.Info("Nicht erkannt");
                    break;
            }
            return erg;
        }

        [
        MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetzeRenderModus()
        {
            // Applies the render mode stored in the program settings under
            // Programm.DREICAD_RENDERMODUS. The stored text must be one of the names that
            // SetzeRenderModus(string) handles, or the view keeps its mode.
            SetzeRenderModus(Programm.EigenschaftenListe.EigenschaftenString[Programm.DREICAD_RENDERMODUS]);
        }

        /// <summary>
        /// String version of the render-mode setter, used for saved settings. The switch compares
        /// the exact, case-sensitive text, so "drahtmodel" goes to the default branch. Unlike the
        /// enum overload, it redraws with AktualisiereMinimal and not Aktualisiere(true).
        /// </summary>
        [
        MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetzeRenderModus(string renderModus)
        {
            var view = CADengineService.GibSingleton().CADeditorForm.HelperDevice;
            // Einstellung des Render-Modus

            switch (renderModus)
            {
                case "ZeichenRahmen":
                    view.ActiveView.Mode = RenderMode.BoundingBox;
                    break;
                case "FlacheSchatten":
                    view.ActiveView.Mode = RenderMode.FlatShaded;
                    break;
                case "FlacheSchattenMitDrahtmodel":
                    view.ActiveView.Mode = RenderMode.FlatShadedWithWireframe;
                    break;
                case "GouraudSchatten":
                    view.ActiveView.Mode = RenderMode.GouraudShaded;
                    break;
                case "GouraudSchattenMitDrahtmodel":
                    view.ActiveView.Mode = RenderMode.GouraudShadedWithWireframe;
                    break;
                case "VersteckteLinien":
                    view.ActiveView.Mode = RenderMode.HiddenLine;
                    break;
                case "Keins":
                    view.ActiveView.Mode = RenderMode.None;
                    break;
                case "Optimiert2D":
                    view.ActiveView.Mode = RenderMode.Optimized2D;
                    break;
                case "Drahtmodel":
                    view.ActiveView.Mode = RenderMode.Wireframe;
                    break;
                default:
                    // Unknown text logs and leaves the active view's mode unchanged. The minimal
                    // redraw below still runs.
                    Fehler.Info("Nicht erkannt");
                    break;
            }
            CADengineService.GibSingleton().CADeditorForm.AktualisiereMinimal();
        }

        #region Winkel

        /// <summary>
        /// Converts degrees to radians. For example, 90 gives 90 · π/180 = π/2 ≈ 1.5708, and 180
        /// gives π.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GradNachRadian(double winkelGrad)
        {
            return (winkelGrad * (Math.PI / 180d));
        }

        #endregion Winkel

        #region Kamera

        /// <summary>
        /// Setzt die Position und Blickrichtung der Kamera.
        /// </summary>
        /// <param name="richtung">Die Richtung X Y Z.</param>
        /// <param name="ziel">Das Ziel X Y Z.</param>
        /// <param name="hoch">Der Hochvektor X Y Z.</param>
        /// <param name="verschiebung">Die Verschiebung X Y.</param>
        /// <param name="feldbreite">Die horizontale Sichtweite.</param>
        /// <param name="feldhöhe">Die vertikale Sichtweite.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Setze(Punkt richtung, Punkt ziel, Punkt hoch, Punkt verschiebung, double feldbreite, double feldhöhe)
        {
            // Builds the whole view at once. A transaction on the working database is opened, and
            // the active viewport of the engine's DataBase is read and wrapped in an
            // AbstractViewPE. The Punkt values are converted to Teigha types and passed to
            // SetView. Any exception is logged through Fehler.Info(ex, true), and in that case the
            // transaction is disposed without reaching Commit.
            using (var doc = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForRead))
                    {
                        AbstractViewPE scene = new AbstractViewPE(blockTableRecord);
                        var pz = new Point3d(ziel.X, ziel.Y, ziel.Z);
                        var pr = new Vector3d(richtung.X, richtung.Y, richtung.Z);
                        var ph = new Vector3d(hoch.X, hoch.Y, hoch.Z);
                        var pbr = feldbreite;
                        var pbh = feldhöhe;
                        // The perspective flag is taken from the current scene, so this method
                        // never switches between parallel and perspective projection.
                        var istZentr = scene.IsPerspective;
                        // Only X and Y of verschiebung are used, because the view offset is
                        // two-dimensional. Any Z value is ignored.
                        var verschiebungv = new Vector2d(verschiebung.X, verschiebung.Y);
                        scene.SetView(pz, pr, ph, pbr, pbh, istZentr, verschiebungv);
                        // Commit comes before the redraw so that the refreshed display shows the
                        // view that was just set.
                        doc.Commit();
                        Zeichnung.AktualisiereMinimal();
                        scene.Dispose();
                    }

                }
                catch (Exception ex)
                {
                    Fehler.Info(ex, true);
                }
                finally
                {
                    doc.Dispose();
                }
            }
        }

        /// <summary>
        /// Rotiert eine Kamera um verschiedene Achsen
        /// </summary>
        /// <param name="x">drehung um x Achse in radian</param>
        /// <param name="y"> drehung um y Achse in radian</param>
        /// <param name="z"> drehung um z Achse in radian</param>
        /// <param name="winkel">der drehwinkel in grad</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Rotiere(double x, double y, double z, double winkel)
        {
            // Rotates the graphics view of the service's HelperDevice directly, with no
            // transaction on the database viewport. x, y and z act as factors on the angle after
            // it is converted to radians. For example, winkel = 90, z = 1, x = 0.5 and y = 0 gives
            // Roll(π/2) and then Orbit(π/4, 0). Roll runs before Orbit, and because rotations do
            // not commute, swapping the two calls changes the result.
            var ansicht = CADengineService.GibSingleton().HelperDevice.ActiveView;
            double winkelineinheit = GradNachRadian(winkel);
            ansicht.Roll(winkelineinheit * z);
            ansicht.Orbit(winkelineinheit * x, winkelineinheit * y);
            Zeichnung.AktualisiereMinimal();
        }

        /// <summary>
        /// Richtet die Kamera auf eine neue Blickrichtung aus
        /// </summary>
        /// <param name="richtung">die neue Blickrichtung X Y Z</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Rotiere(Punkt richtung)
        {
            // Changes only the viewing direction and reads target, up vector, field size,
            // perspective flag and offset from the current scene. Errors are handled the same way
            // as in Setze.
            using (var doc = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForRead))
                    {
                        AbstractViewPE scene = new AbstractViewPE(blockTableRecord);
                        var pz = scene.Target;
                        var ph = scene.UpVector;
                        var pbr = scene.FieldWidth;
                        var pbh = scene.FieldHeight;
                        var istZentr = scene.IsPerspective;
                        var verschiebung = scene.ViewOffset;
                        // The view direction is replaced. All other SetView arguments come from
                        // the scene as it was read, except the up vector when it is parallel to
                        // the new direction.
                        var pr = new Vector3d(richtung.X, richtung.Y, richtung.Z);
                        // An up vector parallel to the view direction leaves no defined up
                        // orientation, so a replacement is chosen. The Z axis is used, or the Y
                        // axis when the new direction itself lies along Z. For example, calling
                        // Oben while the up vector is (0,0,1) makes (0,1,0) the up vector.
                        if (pr.IsParallelTo(ph))
                        {
                            ph = pr.IsParallelTo(Vector3d.ZAxis) ? Vector3d.YAxis : Vector3d.ZAxis;
                        }
                        scene.SetView(pz, pr, ph, pbr, pbh, istZentr, verschiebung);
                        doc.Commit();
                        Zeichnung.AktualisiereMinimal();
                        scene.Dispose();
                    }

                }
                catch (Exception ex)
                {
                    Fehler.Info(ex, true);
                }
                finally
                {
                    doc.Dispose();
                }
            }
        }

        /// <summary>
        /// Passes +Z as the view direction, and Unten below passes the opposite −Z. Target, field
        /// size and offset stay as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Oben()
        {
            Rotiere(new Punkt(0, 0, 1));
        }

        /// <summary>
        /// Passes −Z, the opposite of Oben.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Unten()
        {
            Rotiere(new Punkt(0, 0, -1));
        }

        /// <summary>
        /// Passes +X as the direction, and Links below passes −X.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Rechts()
        {
            Rotiere(new Punkt(1, 0, 0));
        }

        /// <summary>
        /// Passes −X, the opposite of Rechts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Links()
        {
            Rotiere(new Punkt(-1, 0, 0));
        }

        /// <summary>
        /// Passes −Y as the direction, and Hinten below passes +Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Vorn()
        {
            Rotiere(new Punkt(0, -1, 0));
        }

        /// <summary>
        /// Passes +Y, the opposite of Vorn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Hinten()
        {
            Rotiere(new Punkt(0, 1, 0));
        }

        #endregion Kamera

        #region Schnitt

        /// <summary>
        /// Reports whether front clipping is on for the active viewport's GsView. The viewport
        /// record is opened ForWrite even though this method only reads. The result is false when
        /// the viewport has no GsView.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstSchnittVornAktiviert()
        {
            bool erg = false;
            using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForWrite))
            {
                AbstractViewportData view = new AbstractViewportData(blockTableRecord);
                var gsView = view.GsView;
                if (gsView != null)
                {
                    erg = gsView.EnableFrontClip;
                }
            }
            return erg;
        }

        /// <summary>
        /// Switches front clipping on or off without touching its distance. When there is no GsView
        /// nothing happens and nothing is logged, unlike SetzeSchnitt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void IstSchnittVornAktiviert(bool aktiviert)
        {
            using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForWrite))
            {
                AbstractViewportData view = new AbstractViewportData(blockTableRecord);
                var gsView = view.GsView;
                if (gsView != null)
                {
                    gsView.EnableFrontClip = aktiviert;
                    Zeichnung.AktualisiereMinimal();
                }
            }
        }

        /// <summary>
        /// Back-clip counterpart of IstSchnittVornAktiviert. The result is false when there is no
        /// GsView.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstSchnittHintenAktiviert()
        {
            bool erg = false;
            using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForWrite))
            {
                AbstractViewportData view = new AbstractViewportData(blockTableRecord);
                var gsView = view.GsView;
                if (gsView != null)
                {
                    erg = gsView.EnableBackClip;
                }
            }
            return erg;
        }

        /// <summary>
        /// Switches back clipping on or off. The redraw only happens when a GsView exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void IstSchnittHintenAktiviert(bool aktiviert)
        {
            using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForWrite))
            {
                AbstractViewportData view = new AbstractViewportData(blockTableRecord);
                var gsView = view.GsView;
                if (gsView != null)
                {
                    gsView.EnableBackClip = aktiviert;
                    Zeichnung.AktualisiereMinimal();
                }
            }
        }

        /// <summary>
        /// Returns the front clip distance of the GsView. When there is no GsView the result is 0,
        /// which cannot be told apart from a real distance of 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double SchnittVorn()
        {
            double erg = 0;
            using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForWrite))
            {
                AbstractViewportData view = new AbstractViewportData(blockTableRecord);
                var gsView = view.GsView;
                if (gsView != null)
                {
                    erg = gsView.FrontClip;
                }
            }
            return erg;
        }

        /// <summary>
        /// Enables front clipping at the given distance. Because the hinten flag is false, the 0
        /// passed for the back distance is ignored and back clipping is left as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SchnittVorn(double schnitt)
        {
            SetzeSchnitt(schnitt, 0, true, false);
        }

        /// <summary>
        /// Returns the back clip distance, or 0 when there is no GsView.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double SchnittHinten()
        {
            double erg = 0;
            using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForWrite))
            {
                AbstractViewportData view = new AbstractViewportData(blockTableRecord);
                var gsView = view.GsView;
                if (gsView != null)
                {
                    erg = gsView.BackClip;
                }
            }
            return erg;
        }

        /// <summary>
        /// Enables back clipping at the given distance. The front plane is left unchanged because
        /// vorn is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SchnittHinten(double schnitt)
        {
            SetzeSchnitt(0, schnitt, false, true);
        }

        /// <summary>
        /// Each flag that is true enables its clip plane and assigns its distance. A false flag
        /// leaves that plane as it was, so this method never turns clipping off. For example,
        /// SetzeSchnitt(5, 20, true, true) turns on both planes, with front at 5 and back at 20.
        /// When there is no GsView, a message is logged instead. The minimal redraw runs in both
        /// cases.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetzeSchnitt(double schnittVorn, double schnittHinten, bool vorn, bool hinten)
        {
            using (var blockTableRecord = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase).GetObject(OpenMode.ForWrite))
            {
                AbstractViewportData view = new AbstractViewportData(blockTableRecord);
                var gsView = view.GsView;
                if (gsView != null)
                {
                    if (vorn)
                    {
                        gsView.EnableFrontClip = true;
                        gsView.FrontClip = schnittVorn;
                    }
                    if (hinten)
                    {
                        gsView.EnableBackClip = true;
                        gsView.BackClip = schnittHinten;
                    }
                    // The changed GsView is written back through SetView on the viewport data.
                    view.SetView(gsView);
                    view.Dispose();
                    blockTableRecord.Dispose();
                }
                else
                {
                    Fehler.Info("Kann in der Kameraposition nichts ändern");
                }
                Zeichnung.AktualisiereMinimal();
            }
        }
        #endregion Schnitt
        #endregion Getter/Setter

        /// <summary>
        /// Engine-independent names for the render modes, with explicit values 0 to 8. The member
        /// names are spelled the same as the string literals in GibRenderModus and
        /// SetzeRenderModus(string), but those methods do not use this enum. Adding or renaming a
        /// mode therefore means changing all four switch statements by hand.
        /// </summary>
        internal enum RenderModi : int
        {
            Keins = 0,
            ZeichenRahmen = 1,
            Optimiert2D = 2,
            Drahtmodel = 3,
            VersteckteLinien = 4,
            FlacheSchatten = 5,
            FlacheSchattenMitDrahtmodel = 6,
            GouraudSchatten = 7,
            GouraudSchattenMitDrahtmodel = 8,
        }
    }
}

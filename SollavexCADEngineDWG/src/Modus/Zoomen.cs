/*
 * Interactive and programmatic zooming for the active CAD view, built on the Teigha view and
 * viewport APIs. Every zoom path ends in _zoomen, which turns two world corners into a dolly to
 * their midpoint and a zoom that fits the window. Alles first collects the extents of the current
 * space, and Objekt first pads an entity's extents. The mouse handlers run a rubber-band window: a
 * left press starts the band, dragging stretches it, and releasing zooms to it. Escape clears an
 * active band first and ends the mode on a second press.
 */
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;
using Teigha.DatabaseServices.Filters;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Colors;
using Teigha.GraphicsSystem;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.Gemeinsam.Basis;
using System.Windows.Forms;
using System;
using Sollavex.CAD.EngineDWG.Properties;

namespace Sollavex.CAD.EngineDWG.Modus
{
    internal partial class Zoomen : ModusBasis
    {
        /// <summary>
        /// Screen corner of the rubber band, stored in world coordinates by OnMouseDown and read by
        /// OnMouseUp as the first zoom corner.
        /// </summary>
        public Punkt StartEckpunkt { get; set; }

        public Zoomen()
        {
            ModusTyp = ModusTyp.Zoomen;
            // The mouse cursor is built from the zoom-window image in the resources.
            Cursor = KonvertiereMausCursor(Resources.ZoomFenster);
        }

        protected override void BeiAktivierung()
        {
            // The band flag is set on activation, but no band object exists until the first left
            // press creates one.
            GummibandAktiv = true;
        }

        protected override void BeiDeaktivierung()
        {
            LöscheGummiband();
        }

        /// <summary>
        /// Both corners are converted to eye coordinates so the width and height are measured in
        /// the view plane.
        /// </summary>
        private static void _zoomen(Point3d anfang, Point3d ende)
        {
            if (!CADeditorBasis.IstCADeditorInitialisiert())
                return;

            var view = CADengineService.GibSingleton().HelperDevice.ActiveView;
            using (var currentWorldToEye = new AbstractViewPE(view))
            {
                anfang = anfang.TransformBy(currentWorldToEye.WorldToEye);
                ende = ende.TransformBy(currentWorldToEye.WorldToEye);
                Vector3d vector3d = ende - anfang;
                // The view changes only if the window is wider than 1e-10 in both X and Y, so a
                // click without a drag or a line-shaped window leaves it as it is.
                if ((vector3d.X < -1e-10 || vector3d.X > 1e-10) && (vector3d.Y < -1e-10 || vector3d.Y > 1e-10))
                {
                    var point3d = anfang + vector3d / 2.0;
                    // The view is dollied by the window midpoint's eye-coordinate vector, which
                    // moves the window's centre to the middle of the view.
                    view.Dolly(point3d.GetAsVector());
                    var zw = view.FieldWidth / Math.Abs(vector3d.X);
                    var zh = view.FieldHeight / Math.Abs(vector3d.Y);
                    // The smaller ratio is used so the whole window stays visible. Example: a
                    // field of 100 by 50 and a window of 20 by 20 give zw 5 and zh 2.5, so the
                    // zoom is 2.5 and the height fills the view.
                    view.Zoom(zw < zh ? zw : zh);
                }
            }

            Zeichnung.AktualisiereMinimal();
        }

        /// <summary>
        /// Zoomt die Ansicht auf die Ausdehnung der Elemente des aktuellen Bereichs.
        /// </summary>
        private static void ZoomExtents(Teigha.GraphicsSystem.View ansicht, DBObject ansichtsfenster)
        {
            Extents3d? ausdehnung = null;
            var db = CADengineService.GibSingleton().DataBase;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                // Walks every object in the current model or paper space record.
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead))
                {
                    // Only entities that report bounds count, and entities whose Bounds is null
                    // are skipped.
                    if (tr.GetObject(id, OpenMode.ForRead) is Entity element && element.Bounds is Extents3d grenzen)
                    {
                        // The first entity's bounds start the running total, and later bounds are
                        // merged into it.
                        var gesamt = ausdehnung ?? grenzen;
                        gesamt.AddExtents(grenzen);
                        ausdehnung = gesamt;
                    }
                }
                tr.Commit();
            }
            // If the space has no bounded entities, ausdehnung stays null and the view is not
            // changed.
            if (ausdehnung is Extents3d e)
                _zoomen(e.MinPoint, e.MaxPoint);
        }

        /// <summary>
        /// Zeigt alle Zeichnungsobjekte an
        /// </summary>
        public static void Alles()
        {
            if (!CADeditorBasis.IstCADeditorInitialisiert())
                return;

            // The active viewport is opened for write so that SetView can store the new view in
            // it.
            DBObject oActiveViewPort = GripAux.ActiveViewportId(CADengineService.GibSingleton().DataBase)
                .GetObject(OpenMode.ForWrite);
            AbstractViewportData vpa = null;
            try
            {
                vpa = new AbstractViewportData(oActiveViewPort);
                var pView = vpa.GsView;
                if (pView != null)
                {
                    ZoomExtents(pView, oActiveViewPort);
                    // Writes the zoomed graphics view back into the viewport's saved view data.
                    vpa.SetView(pView);
                    vpa.Dispose();
                    oActiveViewPort.Dispose();
                }
                else
                {
                    // Without a graphics view nothing is zoomed and only a log entry is written.
                    Gemeinsam.Logbuch.Fehler.Info(CC.S("View is NULL"));
                }

                Zeichnung.AktualisiereMinimal();
            }
            finally // Sicherheit
            {
                vpa?.Dispose();
                oActiveViewPort?.Dispose();
            }
        }

        public static void ZoomVergrößern()
        {
            if (!CADeditorBasis.IstCADeditorInitialisiert())
                return;

            // Factor 1.5 enlarges the view. Because 1.5 times 0.8 is 1.2, one step in followed by
            // one step out leaves the view 1.2 times larger than before.
            CADengineService.GibSingleton().HelperDevice.ActiveView.Zoom(1.5);
            Zeichnung.AktualisiereMinimal();
        }

        public static void ZoomVerkleinern()
        {
            if (!CADeditorBasis.IstCADeditorInitialisiert())
                return;

            CADengineService.GibSingleton().HelperDevice.ActiveView.Zoom(0.8);
            Zeichnung.AktualisiereMinimal();
        }

        public void ZoomObject(string objectId)
        {
            // The string is turned into an ObjektID by that type's explicit conversion, and the
            // zoom is never animated.
            _ZoomObjekt((ObjektID) objectId);
        }

        /// <summary>
        /// Zoomt ein einzelnes Objekt
        /// </summary>
        /// <param name="objectId">Objekt-ID des zu zeigenden Bereichs</param>
        private static void _ZoomObjekt(ObjektID objectId)
        {
            if (!CADeditorBasis.IstCADeditorInitialisiert())
                return;

            Objekt(objectId, false);
            Zeichnung.AktualisiereMinimal();
        }

        public static void ZoomFenster(Punkt punkt1, Punkt punkt2)
        {
            if (!CADeditorBasis.IstCADeditorInitialisiert())
                return;

            _zoomen(punkt1.GibPoint3d(), punkt2.GibPoint3d());
            Zeichnung.AktualisiereMinimal();
        }


        public static void ZoomFenster(Int32 oben, Int32 unten, Int32 links, Int32 rechts)
        {
            if (!CADeditorBasis.IstCADeditorInitialisiert())
                return;

            // Left and bottom make the first corner, right and top the second. _zoomen takes
            // absolute sizes, so the order of the corners does not matter.
            var punkt1 = Punkt.GibWCS(links, unten);
            var punkt2 = Punkt.GibWCS(rechts, oben);
            _zoomen(punkt1.GibPoint3d(), punkt2.GibPoint3d());
            Zeichnung.AktualisiereMinimal();
        }

        /// <summary>
        /// Zoomt ein Objekt (Block, Line, Polyline, Circle, Ellipse, ...)
        /// </summary>
        /// <param name="objectId">Objekt-ID der zu zeigenden Entität</param>
        /// <param name="istAnimierterZoom">True = Zoom animiert ausführen (verzögert)</param>
        public static bool Objekt(ObjektID objectId, bool istAnimierterZoom, out string meldung)
        {
            // The result becomes true only after at least one zoom step has run, so it reports
            // whether the view moved, not only whether the object was found.
            var istZoomUsserdemInitialisierungErfolgt = false;
            meldung = "";
            if (!CADeditorBasis.IstCADeditorInitialisiert())
            {
                meldung = "Zoomen wurde noch nicht auf Benuetzereingabe initialisiert" + General.Utils.NewLine +
                          "Wegen z.B. \"Zoomen.ZoomObjekt(1);\" wird wohl i.O.iPlanCreator explizit die Zeichnung angezeigt, "
                          + General.Utils.NewLine +
                          "und danach kann ein spezieller Schritt \"Zoome dich auf eine Begrenzung\" kontrolliert werden";
                return istZoomUsserdemInitialisierungErfolgt;
            }

            using (var myTrans = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // An ID that no longer exists throws a Teigha exception, which is caught
                    // below.
                    var entity = myTrans.GetObject(objectId.GibObjectID(), OpenMode.ForRead);

                    if (entity != null && entity.IsReadEnabled)
                    {
                        Extents3d extent;
                        var klasseName = entity.GetType().Name;
                        // Polylines, block references and all other types each take
                        // GeometricExtents. An object that is not an Entity fails the cast and
                        // lands in the general catch.
                        if (klasseName == "Polyline" || klasseName == "Polyline2d" || klasseName == "Polyline3d")
                        {
                            extent = ((Entity) entity).GeometricExtents;
                        }
                        else if (klasseName == "BlockReference")
                        {
                            extent = ((BlockReference) entity).GeometricExtents;
                        }
                        else
                        {
                            extent = ((Entity) entity).GeometricExtents;
                        }

                        if (istAnimierterZoom)
                        {
                            // The animation runs n from 16 down to 2 in steps of 2, which is eight
                            // zooms whose margins shrink from 3.2 to 0.4 percent. Each step sleeps
                            // 10 ms, so the view closes in on the object.
                            for (double n = 16; n > 1; n -= 2)
                            {
                                _zoomObjekt(extent, n);
                                istZoomUsserdemInitialisierungErfolgt = true;
                            }
                        }
                        else
                        {
                            // A single zoom with prozentPlus 1 leaves a margin of 0.2 percent of
                            // each coordinate.
                            _zoomObjekt(extent, 1);
                            istZoomUsserdemInitialisierungErfolgt = true;
                        }

                        meldung =
                            "Zoomen.Objekt: erfolgreich durchgeführt im Rahmen einer Transaktion (ab Version \"2019.4\")" +
                            General.Utils.NewLine +
                            "Meldung, warum dann doch nicht angezeigt wird, z.B.: Animierter Zoom läuft nicht in_CAD, sondern nur im CAM!"
                            ;
                        myTrans.Commit();
                    }
                    else
                    {
                        meldung = "not found!";
                    }
                }
                catch (Teigha.Runtime.Exception exr)
                {
                    // A missing key gets its own message. Other Teigha errors keep the current
                    // message text and are only logged.
                    if (exr.ErrorStatus == ErrorStatus.KeyNotFound)
                        meldung = "Zoomen.Objekt: gefundenes Objekt wurde durch einen anderen Nutzer gelöscht.";

                    Gemeinsam.Logbuch.Fehler.Info(exr, true);
                    // The transaction is aborted so that nothing read under it is committed after
                    // a failure.
                    myTrans.Abort();
                }
                catch (System.Exception ex)
                {
                    meldung = "Zoomen.Objekt: konnte ggf. nicht durchgeführt werden, da Zeichnung noch nicht initialisiert wurde.";
                    Gemeinsam.Logbuch.Fehler.Info(ex, true);
                    myTrans.Abort();
                }
            }

            return istZoomUsserdemInitialisierungErfolgt;
        }

        public static void Objekt(ObjektID objectId, bool istAnimierterZoom)
        {
            var dummyText = "";
            // Discards both the result and the message, so callers of this overload cannot tell
            // whether the zoom happened.
            _ = Objekt(objectId, istAnimierterZoom, out dummyText);
        }

        private static void _zoomObjekt(Extents3d box, double prozentPlus)
        {
            // The margin is 0.2 * prozentPlus percent of each coordinate's own absolute value, not
            // of the box size. Example: with prozentPlus 16 the margin is 3.2 percent, so
            // MinPoint.X 100 becomes 96.8 and MaxPoint.X 200 becomes 206.4.
            var xMin = box.MinPoint.X - Math.Abs(box.MinPoint.X) / 100.0 * (0.2 * prozentPlus);
            var yMin = box.MinPoint.Y - Math.Abs(box.MinPoint.Y) / 100.0 * (0.2 * prozentPlus);
            var xMax = box.MaxPoint.X + Math.Abs(box.MaxPoint.X) / 100.0 * (0.2 * prozentPlus);
            var yMax = box.MaxPoint.Y + Math.Abs(box.MaxPoint.Y) / 100.0 * (0.2 * prozentPlus);

            // The padded box is flattened to Z 0 before it goes to _zoomen.
            _zoomen(new Point3d(xMin, yMin, 0), new Point3d(xMax, yMax, 0));
            // The short pause lets each animation step show before the next zoom.
            System.Threading.Thread.Sleep(10);
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            var mouseButton = e.Button;
            if (mouseButton == MouseButtons.Left)
            {
                using (var view = CADengineService.GibSingleton().HelperDevice.ActiveView)
                {
                    // A new band is anchored at the click point and added to the view so that it
                    // is drawn.
                    Gummiband = new Sollavex.CAD.EngineDWG.Auswahl.Gummiband(Punkt.GibWCS(e.X, e.Y).GibPoint3d());
                    view.Add(Gummiband);
                    StartEckpunkt = Punkt.GibWCS(e.X, e.Y);
                    Zeichnung.AktualisiereMinimal();
                    GummibandAktiv = true;
                }
            }
            else
            {
                // Any button other than the left one ends the zoom mode.
                BeendeModus();
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // The band is stretched only while the left button is held and a band exists, so
            // moving the mouse without a press does nothing.
            if (e.Button == MouseButtons.Left && GummibandAktiv && Gummiband != null)
            {
                Gummiband.SetValue(Punkt.GibWCS(e.X, e.Y).GibPoint3d());
                Zeichnung.AktualisiereMinimal();
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && GummibandAktiv)
            {
                // Zooms from the stored start corner to the release point, then removes the band.
                // A release without a drag is rejected by the size check in _zoomen.
                _zoomen(StartEckpunkt.GibPoint3d(), Punkt.GibWCS(e.X, e.Y).GibPoint3d());
                LöscheGummiband();
            }
        }

        public override void
            OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs
                e)
        {
            var keys = e.KeyCode;
            if (keys == Keys.Escape)
                e.IsInputKey = true;
        }

        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            var keys = e.KeyCode;
            if (keys == Keys.Escape)
            {
                // The first Escape clears an active band and keeps the mode, and a second Escape
                // ends the mode.
                if (GummibandAktiv)
                    LöscheGummiband();
                else
                    BeendeModus();
                e.Handled = true;
            }
        }
    }
}

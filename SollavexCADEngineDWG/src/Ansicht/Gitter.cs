using System;
using System.Collections.Generic;
using System.Windows;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Point = System.Drawing.Point;
using str = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
    /// <summary>
    ///  Darstellung der aktuellen .dwg-Zeichnung (/Modell) obere Linke Ecke ist  Weltkoordinatn PUNKT_WCS_MAX
    /// </summary>
    class Gitter : CADeditorBasis, IDisposable
    {
        #region EIGENSCHAFTEN

        /// <summary>
        /// Größe des Rasters
        /// </summary>
        /// <value>
        /// The abstand.
        /// </value>
        public int Abstand { get; set; }

        /// <summary>
        /// Anzahl der Reihen
        /// </summary>
        /// <value>
        /// The anzahl reihen.
        /// </value>
        public int AnzahlReihenSpalten { get; set; }

        /// <summary>
        /// Farbe des Gitters
        /// </summary>
        /// <value>
        /// The farbe.
        /// </value>
        public Color Farbe { get; set; }

        /// <summary>
        /// Gets or sets the layer identifier.
        /// </summary>
        /// <value>
        /// The layer identifier.
        /// </value>
        public ObjectId LayerId { get; set; }

        /// <summary>
        /// Gets or sets the name of the layer.
        /// </summary>
        /// <value>
        /// The name of the layer.
        /// </value>
        protected string LayerName { get; set; }

        #region INTERN

        private bool IstObjekteErstellt => Objekte != null && Objekte.Count > 0;

        /// <summary>
        /// Gets or sets the objekte.
        /// </summary>
        /// <value>
        /// The objekte.
        /// </value>
        private List<Line> Objekte { get; set; }

        #endregion INTERN

        #endregion EIGENSCHAFTEN

        /// <summary>
        /// Initializes a new instance of the <see cref="Gitter"/> class.
        /// </summary>
        public Gitter()
        {
            //Definiere Zeichnungswertebereich 325000x325000
            IAdmEigenschaft.Singleton.DefiniereZeichnungswertebereich();

            Abstand = 10; //die kleinste DWG-Gitter-Einheit
            AnzahlReihenSpalten = 1000; //Anzahl Spalten bzw. Reihen
            Farbe = Color.FromRgb(200, 200, 200);
            LayerName = str.ol99ukmDA(38016); //DWG-Layer
            Objekte = new List<Line>();
        }

        /// <summary>
        /// Zerstört diese Instanz.
        /// </summary>
        public void Dispose()
        {
            // The lines are disposed and the list is emptied. Lines still in the view are not
            // erased, so call Lösche first.
            foreach (var line in Objekte)
            {
                line.Dispose();
            }

            Objekte.Clear();
        }

        /// <summary>
        /// Aktiviert das Raster
        /// </summary>
        public void Aktiviere()
        {
            ZeigeAn(true);
        }

        /// <summary>
        /// Deaktiviert das Raster
        /// </summary>
        public void Deaktiviere()
        {
            ZeigeAn(false);
        }

        /// <summary>
        /// Initialisiere wird nach dem laden der DWG-Zeichnung aufgerufen. 
        /// </summary>
        public void Initialisiere()
        {
            // After a drawing is loaded, the grid is shown or hidden to match the grid setting
            // stored in that drawing.
            ZeigeAn(IstZeichnungsVariableAktiv());
        }

        /// <summary>
        /// Löscht das Gitter
        /// </summary>
        public void Lösche()
        {
            // Does nothing when no lines exist, so the drawing's grid setting is left as it is.
            if (IstObjekteErstellt)
            {
                // The lines must be taken out of the view before the list is cleared. Once the
                // references are gone, nothing could erase them any more.
                ZeigeAn(false);
                Objekte.Clear();
            }
        }

        /// <summary>
        /// aktiviert / deaktiviert das Raster
        /// </summary>
        /// <param name="istSichtbar">
        /// Wenn <c>true</c> wird das Raster angezeigt sonst ausgeblendet
        /// </param>
        public void ZeigeAn(bool istSichtbar)
        {
            // Without an initialised editor there is no view to draw into, so the call does
            // nothing. The drawing variable is not changed either.
            if (!IstCADeditorInitialisiert())
            {
                return;
            }

            try
            {
                // Once the lines exist they are only added to or erased from the view, never drawn
                // again. Changes to Abstand, AnzahlReihenSpalten or Farbe take effect only after
                // Lösche has emptied the list.
                if (IstObjekteErstellt)
                {
                    foreach (var line in Objekte)
                    {
                        if (istSichtbar)
                        {
                            CADengineService.GibSingleton()
                                .HelperDevice.ActiveView.Add(line);
                        }
                        else
                        {
                            CADengineService.GibSingleton()
                                .HelperDevice.ActiveView.Erase(line);
                        }
                    }
                }
                else if (istSichtbar)
                {
                    Zeichne();
                }

                // The drawing's grid setting is switched even when no lines were added or erased,
                // so the stored grid state always follows the last request.
                AktiviereZeichnungsVariable(istSichtbar);
                Zeichnung.Aktualisiere(false);
            }
            catch (Exception exception)
            {
                // Errors are logged and not rethrown, so a failed show or hide leaves the grid
                // only partly added or erased.
                Fehler.Info(exception, true);
            }
        }

        /// <summary>
        /// Gibt an, ob das Gitter in AutoCAD aktiviert ist
        /// </summary>
        /// <returns>
        /// true ist aktiv  sonst false
        /// </returns>
        public static bool IstZeichnungsVariableAktiv()
        {
            var result = false;

            var currentDatabase = HostApplicationServices.WorkingDatabase;
            using (var transaction = currentDatabase.TransactionManager.StartTransaction())
            {
                // Only the viewport record with the given name is read. If no record matches, the
                // result stays false.
                if (transaction.GetObject(currentDatabase.ViewportTableId, OpenMode.ForRead) is ViewportTable viewPortTable)
                {
                    foreach (ObjectId objectId in viewPortTable)
                    {
                        if (transaction.GetObject(objectId, OpenMode.ForRead) is ViewportTableRecord viewPortTableRecord
                        )
                        {
                            if (viewPortTableRecord.Name == str.ol99ukmDA(37998))
                            {
                                result = viewPortTableRecord.GridEnabled;
                            }

                            // Each record is disposed as soon as it has been read, so no record
                            // objects build up across the loop.
                            viewPortTableRecord.Dispose();
                        }
                    }
                }

                // The commit is only needed to end the transaction cleanly, since nothing here was
                // opened for writing.
                transaction.Commit();
            }

            return result;
        }

        /// <summary>
        /// Aktiviere/Deaktiviere die AutoCAD-Gitter-Variable
        /// </summary>
        /// <param name="enable">
        /// <c>TRUE</c> Aktiviere FALSE deaktiviert
        /// </param>
        /// <seealso cref="IstZeichnungsVariableAktiv"/>
        public static void AktiviereZeichnungsVariable(bool enable)
        {
            try
            {
                var layoutHelper = CADengineService.GibSingleton()
                    .HelperDevice;
                // With no helper device, the viewport settings are left unchanged.
                if (layoutHelper != null)
                {
                    var currentDatabase = HostApplicationServices.WorkingDatabase;
                    using (var transaction = currentDatabase.TransactionManager.StartTransaction())
                    {
                        if (transaction.GetObject(currentDatabase.ViewportTableId, OpenMode.ForRead) is
                                ViewportTable viewPortTable
                        )
                        {
                            foreach (ObjectId objectId in viewPortTable)
                            {
                                // Every record is opened for write, but only the one with the
                                // matching name is changed.
                                if (transaction.GetObject(objectId, OpenMode.ForWrite) is ViewportTableRecord
                                        viewPortTableRecord)
                                {
                                    if (viewPortTableRecord.Name == str.ol99ukmDA(37998))
                                    {
                                        viewPortTableRecord.GridEnabled = enable;
                                        // Grid and snap spacing are fixed at 10, the same as the
                                        // default Abstand, and do not follow later changes to it.
                                        viewPortTableRecord.GridIncrements = new Teigha.Geometry.Point2d(10, 10);
                                        // Snap is switched on whether the grid is being enabled or
                                        // disabled.
                                        viewPortTableRecord.SnapEnabled = true;
                                        viewPortTableRecord.SnapIncrements = new Teigha.Geometry.Point2d(10, 10);
                                        viewPortTableRecord.SnapBase = new Teigha.Geometry.Point2d(1, 1);
                                    }
                                }
                            }
                        }

                        transaction.Commit();
                    }

                    // The helper device is redrawn so the changed viewport settings show at once.
                    layoutHelper.Invalidate();
                }
            }
            catch (Exception e)
            {
                // Errors here are shown in a message box rather than logged, unlike in ZeigeAn.
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Zeichnet die entsprechenden Linien.
        /// </summary>
        public void Zeichne()
        {
            if (!IstCADeditorInitialisiert())
            {
                return;
            }

            var view = CADengineService.GibSingleton()
                .HelperDevice.ActiveView;

            // Side length of the square grid in drawing units. With the defaults, 1000 * 10 gives
            // 10000. The product is int, so large values for both properties can overflow.
            var breite = AnzahlReihenSpalten * Abstand;

            // One Point is reused for every line and overwritten on each pass. Only its X and Y
            // are read, so no line keeps a reference to it.
            var leereReihe = new Point {X = 0, Y = 0};
            var endReihe = new Point {X = 0, Y = 0};

            var anfangsPunktR = new Point {X = 0, Y = 0};
            var endPunktR = new Point {X = 0, Y = 0};

            // Draws AnzahlReihenSpalten - 1 vertical and as many horizontal lines, skipping 0 and
            // breite, so the outer border is never drawn. With the defaults that is 999 of each,
            // 1998 lines in total.
            for (var iReihe = 1; iReihe < AnzahlReihenSpalten; iReihe++)
            {
                leereReihe.X = iReihe * Abstand;
                leereReihe.Y = 0;

                endReihe.X = iReihe * Abstand;
                endReihe.Y = breite;

                var line = new Line();
                // Grid coordinates are mapped through Punkt.GibWCS before they become line ends,
                // so the grid lies wherever that mapping puts it, not necessarily at the origin.
                line.StartPoint = Punkt.GibWCS(leereReihe.X, leereReihe.Y)
                    .GibPoint3d();
                line.EndPoint = Punkt.GibWCS(endReihe.X, endReihe.Y)
                    .GibPoint3d();
                line.Color = Farbe;
                line.LayerId = LayerId;
                line.LineWeight = LineWeight.LineWeight000;

                // The lines go straight into the active view and are only kept in Objekte. They
                // are never added to the database, so they are not saved with the drawing.
                view.Add(line);
                Objekte.Add(line);

                anfangsPunktR.X = 0;
                anfangsPunktR.Y = iReihe * Abstand;

                endPunktR.X = breite;
                endPunktR.Y = iReihe * Abstand;


                var lineR = new Line();
                lineR.StartPoint = Punkt.GibWCS(anfangsPunktR.X, anfangsPunktR.Y)
                    .GibPoint3d();
                lineR.EndPoint = Punkt.GibWCS(endPunktR.X, endPunktR.Y)
                    .GibPoint3d();
                lineR.Color = Farbe;
                lineR.LayerId = LayerId;
                lineR.LineWeight = LineWeight.LineWeight000;

                view.Add(lineR);
                Objekte.Add(lineR);
            }
        }
    }
}

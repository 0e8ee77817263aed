/*
 * Draws an ellipse from three left clicks, tracked by the private ZustandEllipse state. The first
 * click stores one point in EllipsePunkte. The second stores a second point twice, so the list
 * holds three entries. The third draws the final ellipse. Until then, each mouse move erases and
 * redraws the preview. Zeichne(punktAlt, punkt) inserts a line while waiting for the second point;
 * after that, it replaces the third list entry with the cursor point and inserts an ellipse from
 * the three points. LöscheEllipse deletes the object held in EllipseID inside its own database
 * transaction.
 */
using Sollavex.CAD.EngineDWG.Modus.Vorschau;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    internal class Ellipse : ZeichnenBasis
    {
        #region Zeichen-Zustand

        /// <summary>
        /// States in click order. Each left click moves one step forward, and continuous mode
        /// returns from Fertig to PunktErsten.
        /// </summary>
        private enum ZustandEllipse
        {
            /// <summary>
            /// Warten auf ersten Punkt
            /// </summary>
            PunktErsten,
            /// <summary>
            /// Warten auf erste Achse
            /// </summary>
            ErsteAchse,
            /// <summary>
            /// Warten auf Radius
            /// </summary>
            Radius,
            /// <summary>
            /// Fertig
            /// </summary>
            Fertig
        }

        #endregion

        /// <summary>
        /// Zustand
        /// </summary>
        private ZustandEllipse Zustand;

        /// <summary>
        /// Punkt
        /// </summary>
        protected Point Punkt;

        /// <summary>
        /// Ellipse ID
        /// </summary>
        protected Elemente.ObjektID EllipseID { get; set; }

        /// <summary>
        /// Ellipse Punkte
        /// </summary>
        protected List<CAD.EngineDWG.Elemente.Punkt> EllipsePunkte { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Ellipse()
            : base()
        {
            // Zustand
            Zustand = ZustandEllipse.PunktErsten;
            // Ellipse
            EllipsePunkte = new List<CAD.EngineDWG.Elemente.Punkt>();
        }

        /// <summary>
        /// Zeichne
        /// </summary>
        /// <param name="punktAlt">Punkt.</param>
        /// <param name="punkt">Punkt.</param>
        /// <returns>Objekt.</returns>
        protected override Elemente.ObjektID Zeichne(Point punktAlt, Point punkt)
        {
            // Ergebnis
            Elemente.ObjektID id = null;
            // Only one point is fixed so far, so a line is inserted between the previous and the
            // current screen point, both converted to WCS.
            if (Zustand == ZustandEllipse.ErsteAchse)
            {
                Elemente.Punkt punktAltW = CAD.EngineDWG.Elemente.Punkt.GibWCS(punktAlt.X, punktAlt.Y);
                Elemente.Punkt punktW = CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punkt.Y);
                id = CAD.EngineDWG.Elemente.Linie.FügeEin(punktAltW, punktW, LayerId, Farbe);
            }
            else if (Zustand == ZustandEllipse.Radius || Zustand == ZustandEllipse.Fertig)
            {
                // Requires three entries, since List.RemoveAt throws otherwise. Index 2 is the
                // placeholder added by the second click. Removing it and appending the cursor
                // point keeps exactly three points, with the newest last.
                EllipsePunkte.RemoveAt(2);
                EllipsePunkte.Add(CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punkt.Y));
                id = CAD.EngineDWG.Elemente.Ellipse.FügeEin(EllipsePunkte, LayerId, Farbe);
            }
            return id;
        }

        /// <summary>
        /// Lösche Ellipse
        /// </summary>
        public void LöscheEllipse()
        {
            // Nothing is deleted when no id is held or the id is a null id.
            if (EllipseID != null && !EllipseID.IstNull)
            {
                // Deletion and view refresh run in one transaction, so they are committed
                // together.
                using (Transaction tr = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // Lösche Ellipse
                        CAD.EngineDWG.Elemente.Objekt.Lösche(EllipseID);
                        // Aktualisiere
                        Elemente.Zeichnung.Aktualisiere(false);
                        // Transaktion besiegeln
                        tr.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        // The exception is reported through Fehler.Info and the transaction is
                        // aborted, so the deletion is not committed.
                        Fehler.Info(ex, true);
                        // Transaktion abbrechen
                        tr.Abort();
                    }
                }
            }
        }

        #region Events

        #region OnMouseDown

        /// <summary>
        /// On Mouse Down
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:

                    if (Zustand == ZustandEllipse.PunktErsten)
                    {
                        // Zustand
                        Zustand = ZustandEllipse.ErsteAchse;
                        // Punkt
                        Punkt = new Point(e.X, e.Y);
                        // Ellipse
                        EllipsePunkte.Add(CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y));
                    }
                    else if (Zustand == ZustandEllipse.ErsteAchse)
                    {
                        // Zustand
                        Zustand = ZustandEllipse.Radius;
                        // Punkt
                        Punkt = new Point(e.X, e.Y);
                        // Ellipse
                        EllipsePunkte.Add(CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y));
                        // The second point is added twice. The copy at index 2 is the slot Zeichne
                        // overwrites with the cursor position for each preview and for the final
                        // click.
                        EllipsePunkte.Add(CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y));
                    }
                    else if (Zustand == ZustandEllipse.Radius)
                    {
                        // Zustand
                        Zustand = ZustandEllipse.Fertig;
                        // Punkt
                        Punkt = new Point(e.X, e.Y);
                        // Element zeichnen
                        Zeichne(Punkt);
                        // The ellipse is drawn first. Then the mode either ends, or state and
                        // points are reset so the next click starts a new ellipse.
                        if (!IstKontinuierlich)
                            BeendeModus();
                        else
                        {
                            // Ready for the next ellipse
                            Zustand = ZustandEllipse.PunktErsten;
                            EllipsePunkte.Clear();
                        }
                    }
                    // Set after every left click, so PunktAlt is always the last clicked screen
                    // point.
                    PunktAlt = Punkt;
                    break;
                case MouseButtons.Right:
                    BeendeModus();
                    break;
                case MouseButtons.Middle:
                    break;
            }
        }

        #endregion

        #region OnMouseMove

        /// <summary>
        /// On Mouse Move
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // No preview before the first click. Each move removes the old preview before drawing
            // one at the cursor.
            if (Aktiv && Zustand != ZustandEllipse.PunktErsten)
            {
                Punkt = new Point(e.X, e.Y);

                LöscheVorschau();
                ZeichneVorschau(Punkt);
            }
        }
        #endregion

        #endregion
    }
}

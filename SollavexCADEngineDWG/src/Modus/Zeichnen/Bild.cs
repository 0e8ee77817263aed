/*
 * Lets the user place a raster image by dragging out a rectangle with two left clicks on the view.
 * The first click records a corner. Mouse moves update the opposite corner and redraw the preview
 * through the inherited preview methods. The second click turns both screen corners into four
 * world points and inserts the image file on the current layer. The end corner of each image
 * becomes the next start corner, the mode ends after one image unless it is continuous, and a
 * right click ends it at any time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teigha.Geometry;
using Sollavex.CAD.EngineDWG.Elemente;
using BildApi = Sollavex.CAD.EngineDWG.Elemente.Bild;
using PunktApi = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    class Bild : Rechteck_ALT
    {
        #region Properties

        public string DateiPfadUndName { get; set; }

        public Point3d Skalierung { get; set; }

        #endregion

        #region Fields

        protected System.Drawing.Point MausPunkt;

        #endregion

        #region Constructor

        public Bild(string dateiPfadUndName)
        {
            this.DateiPfadUndName = dateiPfadUndName;
            Skalierung = new Point3d(1, 1, 1);
        }

        public Bild(string dateiPfadUndName, Point3d skalierung)
        {
            this.DateiPfadUndName = dateiPfadUndName;
            this.Skalierung = new Point3d(skalierung.X, skalierung.Y, skalierung.Z);
        }

        #endregion

        #region Methods

        protected ObjektID ZeichneBild(System.Drawing.Point punktAlt, System.Drawing.Point punkt)
        {
            ObjektID id = new ObjektID();

            try
            {

                // The corners go around the rectangle: the start corner, the corner with the new X
                // and old Y, the opposite corner, then the corner with the old X and new Y. Clicks
                // at (10,20) and (50,80) give (10,20), (50,20), (50,80), (10,80) before conversion
                // to world coordinates.
                PunktApi p1 = PunktApi.GibWCS(punktAlt.X, punktAlt.Y);
                PunktApi p2 = PunktApi.GibWCS(punkt.X, punktAlt.Y);
                PunktApi p3 = PunktApi.GibWCS(punkt.X, punkt.Y);
                PunktApi p4 = PunktApi.GibWCS(punktAlt.X, punkt.Y);

                BildApi.FügeEin(DateiPfadUndName, Layer.GibAktuellen(), p1, p2, p3, p4);
            }
            catch (Exception ex)
            {
                // Errors are logged through Fehler.Info and do not propagate, so a failed insert
                // leaves the mode running.
                Fehler.Info(ex, true);
            }
            return id;
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (IstErsterPunkt)
                    {
                        IstErsterPunkt = false;
                        Punkt = new System.Drawing.Point(e.X, e.Y);
                    }
                    else
                    {
                        ZeichneBild(PunktAlt, Punkt);

                        if (!IstKontinuierlich)
                        {
                            BeendeModus();
                        }
                    }

                    // This runs after both branches. On the first click it stores the start
                    // corner, and after a draw it makes the last corner the start of the next
                    // rectangle.
                    PunktAlt = Punkt;
                    break;
                case MouseButtons.Right:
                    BeendeModus();
                    break;

            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Aktiv)
            {
                if (!IstErsterPunkt)
                {
                    Punkt = new System.Drawing.Point(e.X, e.Y);

                    if (IstRechtwinklig)
                    {
                        // Orthogonal mode keeps only the larger axis of movement. From (100,100),
                        // a cursor at (103,150) has |dx| 3 < |dy| 50, so X is locked and Punkt
                        // becomes (100,150).
                        if (Math.Abs(PunktAlt.X - e.X) < Math.Abs(PunktAlt.Y - e.Y))
                        {
                            Punkt.X = PunktAlt.X;
                        }
                        else
                        {
                            Punkt.Y = PunktAlt.Y;
                        }
                    }

                    LöscheVorschau();
                    ZeichneVorschau(Punkt);
                }
            }
        }
        #endregion
    }
}

/*
 * Draws a straight line between two left clicks, tracked by the IstErsterPunkt flag. The first
 * click only stores the screen point. Later clicks call Zeichne(Punkt), and the override inserts a
 * line between the two given screen points converted to WCS. PunktAlt is set to the clicked point
 * after every left click, and OnMouseMove uses it as the anchor for the orthogonal snap and the
 * preview.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    internal class Linie_ALT : ZeichnenBasis
    {
        #region Eigenschaften

        protected Point Punkt;

        #endregion

        #region Zeichnen

        /// <summary>
        /// Both screen points are converted to WCS, and the line is inserted with the mode's layer
        /// and colour.
        /// </summary>
        protected override Elemente.ObjektID Zeichne(Point punktAlt, Point punkt)
        {
            Elemente.Punkt altWCS = CAD.EngineDWG.Elemente.Punkt.GibWCS(punktAlt.X, punktAlt.Y);
            Elemente.Punkt aktWCS = CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punkt.Y);
            return CAD.EngineDWG.Elemente.Linie.FügeEin(altWCS, aktWCS, LayerId, Farbe);
        }

        #endregion

        #region Events

        #region OnMouseDown

        /// <summary>
        /// On Mouse Down
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public override void OnMouseDown(Object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // The first click draws nothing; it only records the start point and clears
                    // the flag.
                    if (IstErsterPunkt)
                    {
                        IstErsterPunkt = false;
                        Punkt = new Point(e.X, e.Y);
                    }
                    else
                    {
                        // Outside continuous mode the mode ends after this segment.
                        Zeichne(Punkt);
                        if (!IstKontinuierlich)
                            BeendeModus();
                    }
                    // Stored after every left click, so the next preview and orthogonal snap are
                    // anchored here.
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
        public override void OnMouseMove(Object sender, MouseEventArgs e)
        {
            // Vorschau
            if (Aktiv && !IstErsterPunkt)
            {
                Punkt = new Point(e.X, e.Y);

                // Rechtwinkligkeit
                if (IstRechtwinklig)
                {
                    // Orthogonal mode flattens the smaller axis difference. From PunktAlt (10,10)
                    // to cursor (15,90), |dx| 5 < |dy| 80, so X becomes 10 and the point is
                    // (10,90).
                    if (Math.Abs(PunktAlt.X - e.X) < Math.Abs(PunktAlt.Y - e.Y))
                        Punkt.X = PunktAlt.X;
                    else
                        Punkt.Y = PunktAlt.Y;
                }

                // The previous preview is removed before the new one is drawn at the snapped
                // cursor point.
                LöscheVorschau();
                ZeichneVorschau(Punkt);
            }
        }

        #endregion

        #endregion

        #region Benutzt

        public Linie_ALT()
            : base()
        { }

        #endregion
    }
}

/*
 * Draws a cylinder from two left clicks. The first click stores a screen point in Punkte2D. Mouse
 * moves keep a second, optionally axis-snapped cursor point and redraw the preview. The second
 * click adds the clicked point when no move supplied one, sets Fertig and calls Zeichne.
 * ZeichneObjekt inserts a cylinder at the first point, sized by the WCS distance between the
 * points. In continuous mode, state and points are then reset so the next click starts a new
 * cylinder.
 */
using Sollavex.CAD.EngineDWG.Modus.Vorschau;
using Sollavex.Einstellung.Programm;
using System;
using System.Drawing;
using System.Windows.Forms;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    internal class Zylinder : ZeichnenBasisNEU
    {
        #region Eigenschaften

        protected Point Punkt;

        #endregion

        #region  Konstruktor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Zylinder()
        {
            // The preview is the cylinder preview object wrapped in the KugelHilfslinien helper
            // lines.
            Vorschau = new KugelHilfslinien(new Vorschau.Zylinder());
        }

        #endregion

        #region Zeichnen

        protected override Elemente.ObjektID ZeichneObjekt()
        {
            // Points are converted to WCS before measuring. For example, (0,0,0) and (0,7,0) give
            // a distance of 7.
            Elemente.Punkt punkt1 = Elemente.Punkt.GibWCS(Punkte2D[0].X, Punkte2D[0].Y);
            Elemente.Punkt punkt2 = Elemente.Punkt.GibWCS(Punkte2D[1].X, Punkte2D[1].Y);
            Point3d xPunkt1 = new Point3d(punkt1.X, punkt1.Y, punkt1.Z);
            Point3d xPunkt2 = new Point3d(punkt2.X, punkt2.Y, punkt2.Z);
            Double dist = xPunkt1.GetVectorTo(xPunkt2).Length;
            return CAD.EngineDWG.Elemente.Zylinder.FügeEin(punkt1, dist, LayerId, Farbe);
        }

        #endregion

        #region On-Mouse-Events

        public override void OnMouseDown(Object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (Zustand == ZeichnenZustand.KeinPunkt)
                    {
                        Zustand = ZeichnenZustand.Punkt1;
                        Punkt = new Point(e.X, e.Y);
                        Punkte2D.Add(Punkt);
                    }
                    else
                    {
                        Zustand = ZeichnenZustand.Fertig;
                        // Without a prior mouse move only the first point exists, so the clicked
                        // point becomes index 1.
                        if (Punkte2D.Count == 1)
                            Punkte2D.Add(new Point(e.X, e.Y));
                        Zeichne();
                        if (!IstKontinuierlich)
                            BeendeModus();
                        else
                        {
                            // Resetting to KeinPunkt and clearing Punkte2D makes the next left
                            // click store a fresh first point instead of finishing again.
                            Zustand = ZeichnenZustand.KeinPunkt;
                            Punkte2D.Clear();
                        }
                    }
                    break;
                case MouseButtons.Right:
                    BeendeModus();
                    break;
                case MouseButtons.Middle:
                    break;
            }
        }

        public override void OnMouseMove(Object sender, MouseEventArgs e)
        {
            if (Aktiv)
            {
                if (Zustand != ZeichnenZustand.KeinPunkt)
                {
                    Punkt = new Point(e.X, e.Y);
                    // The previous cursor point is removed so that only one trailing point follows
                    // the cursor.
                    if (Punkte2D.Count == 2)
                        Punkte2D.RemoveAt(1);

                    // The axis with the smaller difference is pinned. Anchor (200,200) and cursor
                    // (205,260) give |dx| 5 < |dy| 60, so X stays 200 and the point becomes
                    // (200,260).
                    if (IstRechtwinklig)
                    {
                        if (Math.Abs(Punkte2D[0].X - e.X) < Math.Abs(Punkte2D[0].Y - e.Y))
                            Punkt.X = Punkte2D[0].X;
                        else
                            Punkt.Y = Punkte2D[0].Y;
                    }
                    Punkte2D.Add(Punkt);
                    Zeichne();
                }
            }
        }

        #endregion
    }
}

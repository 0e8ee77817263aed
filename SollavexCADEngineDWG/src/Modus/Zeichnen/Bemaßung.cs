/*
 * Lets the user place a dimension with three left clicks. The first two clicks set the measured
 * points. The third sets a point whose distance from the midpoint of the first two becomes the
 * dimension's offset. OnMouseDown moves Zustand from KeinPunkt through Punkt1 and Punkt2 to
 * Fertig. Each point comes from the current snap point when the drawing offers snap points, and
 * otherwise from the cursor converted to WCS. OnMouseMove keeps the trailing entry of Punkte under
 * the cursor and redraws. With no button held, it refreshes the snap markers.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;
using System;
using System.Drawing;
using System.Windows.Forms;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    internal class Bemaßung : ZeichnenBasisNEU
    {
        #region Eigenschaften

        /// <summary>
        /// Last cursor position in screen pixels, refreshed on the first click and on every move
        /// after it.
        /// </summary>
        protected Point Punkt;
        #endregion

        #region  Konstruktor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Bemaßung()
        {
            // The preview combines helper lines with a dimension preview object and is kept in the
            // inherited Vorschau.
            Vorschau = new BemaßungHilfslinien(new Vorschau.Bemaßung());
        }

        #endregion

        #region Zeichnen

        protected override Elemente.ObjektID ZeichneObjekt()
        {
            // Reads three entries of Punkte. The offset is the unsigned distance from the midpoint
            // of the first two points to the third. For example, points (0,0) and (10,0) give
            // midpoint (5,0), and a third point at (5,3) gives dist 3.
            LineSegment3d line = new LineSegment3d(Punkte[0].GibPoint3d(), Punkte[1].GibPoint3d());
            Point3d midpoint = line.MidPoint;
            double dist = midpoint.DistanceTo(Punkte[2].GibPoint3d());
            return CAD.EngineDWG.Elemente.Bemaßung.FügeEin(Punkte[0], Punkte[1], dist, LayerId, Farbe);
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
                        // On the first click Punkte receives its index 0 entry.
                        Zustand = ZeichnenZustand.Punkt1;
                        Punkt = new Point(e.X, e.Y);
                        // When the drawing has snap points, the current snap point is taken
                        // instead of the raw cursor position.
                        if (!EnumerableExtensions.IsNullOrEmpty(FangManager.FangPunkteDerZeichnung))
                        {
                            Punkte.Add(FangManager.AktuellerFangPunkt.Punkt);
                        }
                        else
                        {
                            Punkte.Add(Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y));
                        }
                    }
                    else if (Zustand == ZeichnenZustand.Punkt1)
                    {
                        Zustand = ZeichnenZustand.Punkt2;
                        if (!EnumerableExtensions.IsNullOrEmpty(FangManager.FangPunkteDerZeichnung))
                        {
                            // OnMouseMove may already have appended a cursor-following second
                            // point, so that entry is overwritten rather than a new one added.
                            if (Punkte.Count == 1)
                                Punkte.Add(FangManager.AktuellerFangPunkt.Punkt);
                            else
                                Punkte[1] = FangManager.AktuellerFangPunkt.Punkt;
                        }
                        else
                        {
                            Punkte.Add(Elemente.Punkt.GibWCS(e.X, e.Y));
                        }
                    }
                    else if (Zustand == ZeichnenZustand.Punkt2)
                    {
                        Zustand = ZeichnenZustand.Fertig;
                        if (!EnumerableExtensions.IsNullOrEmpty(FangManager.FangPunkteDerZeichnung))
                        {
                            // Same rule for index 2: a preview point added by OnMouseMove is
                            // replaced by the snap point instead of appending a fourth entry.
                            if (Punkte.Count == 2)
                                Punkte.Add(FangManager.AktuellerFangPunkt.Punkt);
                            else
                                Punkte[2] = FangManager.AktuellerFangPunkt.Punkt;
                        }
                        else
                        {
                            Punkte.Add(Elemente.Punkt.GibWCS(e.X, e.Y));
                        }
                        // All three points exist now, so the dimension is inserted; outside
                        // continuous mode the mode ends right after.
                        Zeichne();
                        if (!IstKontinuierlich)
                            BeendeModus();
                    }
                    break;
                case MouseButtons.Right:
                    BeendeModus();
                    break;
                case MouseButtons.Middle:
                    break;
            }
            // The view is refreshed after every button press, including right and middle.
            Zeichnung.AktualisiereMinimal();
        }

        public override void OnMouseMove(Object sender, MouseEventArgs e)
        {
            if (Aktiv)
            {
                // Before the first click there is nothing to preview.
                if (Zustand != ZeichnenZustand.KeinPunkt)
                {
                    Punkt = new Point(e.X, e.Y);
                    if (Zustand == ZeichnenZustand.Punkt1)
                    {
                        // While waiting for the second click, index 1 is appended once and then
                        // replaced on each move, so Punkte holds at most two entries in this
                        // state.
                        if (Punkte.Count == 1)
                            Punkte.Add(Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y));
                        else
                            Punkte[1] = Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y);
                    }
                    else if (Zustand == ZeichnenZustand.Punkt2)
                    {
                        // While waiting for the third click, index 2 follows the cursor the same
                        // way, keeping at most three entries.
                        if (Punkte.Count == 2)
                            Punkte.Add(Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y));
                        else
                            Punkte[2] = Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y);
                    }
                    Zeichne();
                }

            }
            // With no button held, entities under the cursor are searched. If any are hit, their
            // snap points are drawn around the cursor's WCS position; otherwise the markers are
            // cleared.
            if (e.Button == MouseButtons.None)
            {
                FangManager.BerührteElemente = FangManager.FindeSelektierbareUnselektierteObjekteAnPos(e.X, e.Y);
                if (FangManager.BerührteElemente != null && !EnumerableExtensions.IsNullOrEmpty(FangManager.BerührteElemente))
                {
                    Elemente.Punkt screenWCS = Elemente.Punkt.GibWCS(e.X, e.Y);
                    FangManager.ZeichneEntityFangPunkte(screenWCS);
                }
                else
                {
                    FangManager.LöscheEntityFangPunkte();
                }
                Zeichnung.AktualisiereMinimal();
            }
        }
        #endregion

    }
}

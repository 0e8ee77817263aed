/*
 * Draws an arc from three points picked with the mouse. Each left click fixes one point and moves
 * Zustand from Init through Punkt1 and Punkt2 to Fertig. Between clicks, mouse moves keep
 * replacing the last unfixed point so the preview follows the cursor. The arc is inserted via
 * Elemente.Bogen.FügeEin on the mode's layer and colour, and a right click ends the mode at any
 * stage.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;
using Sollavex.Gemeinsam.Logbuch;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using VorschauBogen = Sollavex.CAD.EngineDWG.Modus.Vorschau.Bogen;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    class Bogen : ZeichnenBasisNEU
    {
        /// <summary>
        /// Last mouse position in control pixels; each point is converted to WCS with Punkt.GibWCS
        /// before it goes into Punkte.
        /// </summary>
        protected Point Punkt;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bogen()
        {
            this.Vorschau = new BogenHilfslinien(new VorschauBogen());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        override protected ObjektID ZeichneObjekt()
        {
            return (Elemente.Bogen.FügeEin(Punkte, LayerId, Farbe));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (Zustand == ZeichnenZustand.Init)
                    {
                        Zustand = ZeichnenZustand.Punkt1;
                        this.Punkt = new Point(e.X, e.Y);
                        Punkte.Add(Elemente.Punkt.GibWCS(this.Punkt.X, this.Punkt.Y));
                    }
                    else if (Zustand == ZeichnenZustand.Punkt1)
                    {
                        // Second click: the moving point at index 1 is replaced by the click
                        // point, then a copy is added as index 2 for moves to overwrite. For
                        // example, clicks at (10,10) and (60,30) give [P(10,10), P(60,30),
                        // P(60,30)] if Punkte started empty.
                        Zustand = ZeichnenZustand.Punkt2;
                        this.Punkt = new Point(e.X, e.Y);
                        if (Punkte.Count == 2)
                        {
                            Punkte.RemoveAt(1);
                        }
                        Punkte.Add(Elemente.Punkt.GibWCS(this.Punkt.X, this.Punkt.Y));
                        Punkte.Add(Elemente.Punkt.GibWCS(this.Punkt.X, this.Punkt.Y));
                        Zeichne();
                    }
                    else if (Zustand == ZeichnenZustand.Punkt2)
                    {
                        Zustand = ZeichnenZustand.Fertig;
                        this.Punkt = new Point(e.X, e.Y);
                        // Third click replaces the moving point at index 2 with the final one and
                        // draws. It then ends the mode unless continuous drawing is on.
                        if (Punkte.Count == 3)
                        {
                            Punkte.RemoveAt(2);
                        }
                        Punkte.Add(Elemente.Punkt.GibWCS(this.Punkt.X, this.Punkt.Y));
                        Zeichne();
                        if (IstKontinuierlich == false)
                        {
                            BeendeModus();
                        }
                    }
                    break;
                case MouseButtons.Right:
                    BeendeModus();
                    break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Aktiv == true)
            {
                if (Zustand == ZeichnenZustand.Punkt1)
                {
                    this.Punkt = new Point(e.X, e.Y);
                    // Keeps Punkte at two entries while the second point is chosen. Index 1 is
                    // dropped and re-added at the cursor, so a move to (50,20) after a click at
                    // (10,10) gives [P(10,10), P(50,20)].
                    if (Punkte.Count == 2)
                    {
                        Punkte.RemoveAt(1);
                    }
                    Punkte.Add(Elemente.Punkt.GibWCS(this.Punkt.X, this.Punkt.Y));
                    Zeichne();
                }
                else if (Zustand == ZeichnenZustand.Punkt2)
                {
                    this.Punkt = new Point(e.X, e.Y);
                    // Same for the third point at index 2, with the first two points fixed.
                    if (Punkte.Count == 3)
                    {
                        Punkte.RemoveAt(2);
                    }
                    Punkte.Add(Elemente.Punkt.GibWCS(this.Punkt.X, this.Punkt.Y));
                    Zeichne();
                }
            }
        }
    }
}

/*
 * Freehand red-line drawing mode. While the left button is held, each mouse move adds a straight
 * segment from the previous mouse position to the current one, and the drawing is refreshed after
 * each step. The right button ends the mode. The layer is created on activation, and Zeichne
 * relies on the LayerId set there.
 */
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Drawing;
using System.Windows.Forms;
using static Sollavex.CAD.EngineDWG.Elemente.Linie;
using Zeichn = Sollavex.CAD.EngineDWG.Elemente.Zeichnung;
using ObjektID = Sollavex.CAD.EngineDWG.Elemente.ObjektID;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    class RoteLinie : ZeichnenBasis
    {
        public const String LayerNameVorgabe = "Sollavex_RoteLinien";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RoteLinie()
        {
           ModusTyp = ModusTyp.Zeichnen;
           Cursor = KonvertiereMausCursor(Properties.Resources.Stift);
           Farbe.Setze(255, 0, 0);
           LayerName = Elemente.Objekt.geometrieRot;
           Stärke = Teigha.DatabaseServices.LineWeight.LineWeight005;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void BeiAktivierung()
        {
            base.BeiAktivierung();
            LayerId = Layer.Erzeuge(LayerName);
        }

        /// <summary>
        /// Converts both screen positions to world coordinates and inserts a line from the old
        /// position to the new one, returning its id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override ObjektID Zeichne(Point punkt, Point punktAlt)
        {                  
            Elemente.Punkt pt2 = Elemente.Punkt.GibWCS(punktAlt.X, punktAlt.Y);
            Elemente.Punkt pt1 = Elemente.Punkt.GibWCS(punkt.X, punkt.Y);

            return Elemente.Linie.FügeEin(pt2, pt1, LayerId, Farbe);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // PunktAlt is set to the press position first, so the stroke begins where the
                    // button went down.
                    PunktAlt = new Point(e.X, e.Y);
                    Zeichne(new Point(e.X, e.Y));
                    Zeichn.Aktualisiere(false);
                    break;

                case MouseButtons.Right:
                    BeendeModus();                    
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (Aktiv)
                {
                    Zeichne(new Point(e.X, e.Y));
                    // PunktAlt is updated only after drawing, so Zeichne still sees the previous
                    // position, and the current one becomes the start of the next segment.
                    PunktAlt = new Point(e.X, e.Y);
                    Zeichn.Aktualisiere(false);
                }
            }
        }
    }
}

/*
 * Decorator that first lets the wrapped preview draw, then adds two size labels when helper lines
 * are on. It rebuilds the four corners from the two screen points, the same way Rechteck does. It
 * places the width label near the first corner's horizontal edge and the height label beside the
 * right-hand vertical edge. Label height scales with the current view's field height. Both text
 * IDs join ElementeId, so deleting the decorator removes them along with the wrapped preview's
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Punkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Basis.Attribute;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal class RechteckHilfslinien : VorschauDekoriererBasis
    {
        /// <summary>
        /// Scratch fields reused on every call. They carry no state between calls, because each one
        /// is overwritten before it is read.
        /// </summary>
        private double länge;
        private Punkt textPosition;
        private Punkt punkt1;
        private Punkt punkt2;
        private Punkt punkt4;
        private Punkt punkt3;
        private double x;
        private double y;

        [Obfuscates]
        public RechteckHilfslinien(VorschauBasis vorschau) : base(vorschau)
        {
        }

        [Obfuscates]
        public override void ZeichneVorschau(List<System.Drawing.Point> punkte2D, List<Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            // The wrapped preview draws first, so the labels are added on top of an already
            // inserted rectangle.
            Vorschau.ZeichneVorschau(punkte2D, punkte, zustand, layerId);

            if (HilfslinienAktiv)
            {
                // Füge Hilfslinien hinzu
                double textHöhe = View.FieldHeight * TextHöhenFaktor;

                if (punkte2D.Count == 2)
                {
                    // Corner order matches Rechteck: punkt1 is the first click, punkt3 is the
                    // opposite corner, and punkt2 and punkt4 complete the axis-aligned box.
                    punkt1 = Punkt.GibWCS(punkte2D[0].X, punkte2D[0].Y);
                    punkt2 = Punkt.GibWCS(punkte2D[1].X, punkte2D[0].Y);
                    punkt3 = Punkt.GibWCS(punkte2D[1].X, punkte2D[1].Y);
                    punkt4 = Punkt.GibWCS(punkte2D[0].X, punkte2D[1].Y);

                    // The label sits halfway along the top or bottom edge. With punkt1.X = 0 and
                    // punkt2.X = 40, x = 0 + 40 × 0.5 = 20.
                    x = punkt1.X + (punkt2.X - punkt1.X) * 4.0/8.0;
                    // If the rectangle extends upward from punkt1, the text goes two text heights
                    // below that edge. Otherwise it goes one text height above. Either way it
                    // stays outside the box.
                    if (punkt1.Y < punkt3.Y)
                    {
                        y = punkt1.Y - textHöhe * 2;
                    }
                    else
                    {
                        y = punkt1.Y + textHöhe;
                    }
                    textPosition = new Punkt(x, y, punkt1.Z);
                    // The width is the absolute X difference, rounded to two decimals. For
                    // example, 40.004 becomes 40.
                    länge = Math.Round(Math.Abs(punkt2.X - punkt1.X), 2);
                    ObjektID id1 = Elemente.Text.FügeEin(länge.ToString(), textPosition, punkt2, textHöhe, layerId, Farbe);

                    // Y-Linie
                    y = punkt1.Y + (punkt3.Y - punkt1.Y) / 2;
                    länge = Math.Round(Math.Abs(punkt1.Y - punkt3.Y), 2);
                    // The height label is placed one text height to the right of whichever
                    // vertical edge has the larger X. For punkt1.X = 0 and punkt3.X = 40, that
                    // gives x = 40 + textHöhe.
                    if (punkt1.X < punkt3.X)
                    {
                        x = punkt3.X + textHöhe;
                    }
                    else
                    {
                        x = punkt1.X + textHöhe;
                    }
                    textPosition = new Punkt(x, y, punkt1.Z);
                    ObjektID id2 = Elemente.Text.FügeEin(länge.ToString(CultureInfo.InvariantCulture), textPosition, punkt3, textHöhe, layerId, Farbe);

                    // Hinzufügen 
                    ElementeId.Add(id1);
                    // Both labels are recorded only after both were inserted, so LöscheVorschau
                    // deletes them together.
                    ElementeId.Add(id2);
                }
                else
                {
                    // An unexpected point count is logged as info. No labels are drawn, but the
                    // wrapped preview has already drawn.
                    Fehler.Info($"Die Anzahl der 2D Punkte darf nicht {punkte2D.Count} sein.\nVorschauansicht: Bei Rechteck");
                }
            }
        }
    }
}

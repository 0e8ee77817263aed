/*
 * Decorator that, after the wrapped preview has drawn, annotates the last segment of the point
 * list. It draws a horizontal and a vertical helper line meeting at a corner point, labels the X
 * and Y distances, draws an arc from the X axis to the segment, and labels the angle in degrees.
 * Positions are derived from the last two world points and a text height scaled from the view. All
 * six new IDs are recorded in ElementeId for deletion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Punkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Basis.Attribute;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal class WinkelUndXYDistanz : VorschauDekoriererBasis
    {
        [Obfuscates]
        public WinkelUndXYDistanz(VorschauBasis vorschau) : base(vorschau)
        {
        }

        [Obfuscates]
        public override void ZeichneVorschau(List<System.Drawing.Point> punkte2D, List<Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            Vorschau.ZeichneVorschau(punkte2D, punkte, zustand, layerId);

            // At least two points are required. With fewer, the indexing below throws, even when
            // helper lines are off.
            int anzahlPunkte = punkte.Count;
            Punkt vorletzterPunkt = punkte[anzahlPunkte - 2];
            Punkt letzterPunkt = punkte[anzahlPunkte - 1];

            if (HilfslinienAktiv)
            {
                // Füge Hilfslinien hinzu

                //Vertikale Linie vom vorletzten Punkt zum letzten Punkt
                double textHöhe = View.FieldHeight * TextHöhenFaktor;
                
                // The corner lies at the last point's X and the previous point's Y. From (0,0) to
                // (30,40), it is (30,0). The first line runs horizontally to it, the second
                // vertically up to the last point.
                Punkt zusätzlicherPunkt = new Punkt(letzterPunkt.X, vorletzterPunkt.Y, vorletzterPunkt.Z);
                ObjektID id1 = Elemente.Linie.FügeEin(vorletzterPunkt, zusätzlicherPunkt, layerId: layerId, 
                    farbe: Farbe, linienstärke: Linienstärke, linientypId: LinientypId);
                ObjektID id2 = Elemente.Linie.FügeEin(zusätzlicherPunkt, letzterPunkt, layerId: layerId, farbe: Farbe,
                    linienstärke: Linienstärke, linientypId: LinientypId);

                //Text für die horizonale Linie
                double textX = (vorletzterPunkt.X + (letzterPunkt.X - vorletzterPunkt.X) * 5.0/8.0);
                double textY = 0;
                // As with the rectangle labels, the text goes two heights below the horizontal
                // line when the segment rises, otherwise one height above.
                if (vorletzterPunkt.Y < letzterPunkt.Y)
                {
                    textY = vorletzterPunkt.Y - textHöhe * 2;
                }
                else
                {
                    textY = vorletzterPunkt.Y + textHöhe;
                }
                zusätzlicherPunkt = new Punkt(textX, textY, vorletzterPunkt.Z);
                double deltaX = Math.Round(Math.Abs(letzterPunkt.X - vorletzterPunkt.X), 2);
                ObjektID id3 = Elemente.Text.FügeEin(deltaX.ToString(CultureInfo.InvariantCulture), 
                    zusätzlicherPunkt, letzterPunkt, textHöhe, layerId, Farbe);

                //Text für die vertikale Linie
                textY = vorletzterPunkt.Y + (letzterPunkt.Y - vorletzterPunkt.Y) / 2;
                // deltaX is reused here for the vertical distance: |40 − 0| = 40.
                deltaX = Math.Round(Math.Abs(letzterPunkt.Y - vorletzterPunkt.Y), 2);
                if (vorletzterPunkt.X < letzterPunkt.X)
                {
                    textX = letzterPunkt.X + textHöhe;
                }
                else
                {
                    // Counts the digits before the decimal point: 40 gives floor(1.60 + 1) = 2.
                    // The label is then moved left by 4 text heights so it ends before the
                    // vertical line. Values of 0 or below count as 1 digit.
                    int Kommastellen = deltaX > 0 ? (int)Math.Floor(Math.Log10(deltaX) + 1) : 1;
                    textX = letzterPunkt.X - (Kommastellen + 2) * textHöhe;
                }
                zusätzlicherPunkt = new Punkt(textX, textY, vorletzterPunkt.Z);
                ObjektID id4 = Elemente.Text.FügeEin(deltaX.ToString(CultureInfo.InvariantCulture), zusätzlicherPunkt, 
                    letzterPunkt, textHöhe, layerId, Farbe);

                //Bogen und Text
                Teigha.Geometry.Vector3d vektor1 = new Teigha.Geometry.Vector3d(vorletzterPunkt.X, vorletzterPunkt.Y, vorletzterPunkt.Z);
                Teigha.Geometry.Vector3d vektor2 = new Teigha.Geometry.Vector3d(letzterPunkt.X, letzterPunkt.Y, letzterPunkt.Z) - vektor1;
                Teigha.Geometry.Vector3d xAchse = Teigha.Geometry.Vector3d.XAxis;
                // GetAngleTo gives the unsigned angle between the X axis and the segment, in the
                // range 0 to π. For (30,40) that is about 0.9273 rad.
                double winkelRad = xAchse.GetAngleTo(vektor2);

                // The arc radius is a quarter of the X run, with its sign kept: 30 / 4 = 7.5, so
                // arcEnde is (7.5,0). For a segment running leftward, arcEnde lies to the left.
                double länge = (letzterPunkt.X - vorletzterPunkt.X) / 4.0;
                Punkt arcEnde = new Punkt(vorletzterPunkt.X + länge, vorletzterPunkt.Y, vorletzterPunkt.Z);
                Punkt arcZwischenpunkt = arcEnde;
                // A zero-length segment has no normal. In that case the second arc point stays
                // equal to arcEnde.
                if (!vektor2.IsZeroLength())
                {
                    Teigha.Geometry.Vector3d vektor3 = vektor2.GetNormal();
                    // A point at distance |länge| along the segment: the normal (0.6,0.8) × 7.5 =
                    // (4.5,6), added to (0,0).
                    Teigha.Geometry.Vector3d vektor4 = vektor3.MultiplyBy(Math.Abs(länge));
                    Teigha.Geometry.Vector3d vektor5 = vektor4.Add(vektor1);
                    arcZwischenpunkt = new Punkt(vektor5.X, vektor5.Y, vektor5.Z);
                }

                List<Punkt> arcPunkte = new List<Punkt>();
                bool vonLinksNachRechtsHoch = vorletzterPunkt.X < letzterPunkt.X && vorletzterPunkt.Y < letzterPunkt.Y;
                bool vonRechtsNachLinksTief = vorletzterPunkt.X > letzterPunkt.X && vorletzterPunkt.Y > letzterPunkt.Y;
                // Rising to the right or falling to the left puts the on-segment point first. All
                // other directions put the X-axis point first. The previous point is always in the
                // middle.
                if (vonLinksNachRechtsHoch || vonRechtsNachLinksTief)
                {
                    arcPunkte.Add(arcZwischenpunkt);
                    arcPunkte.Add(vorletzterPunkt);
                    arcPunkte.Add(arcEnde);
                }
                else
                {
                    arcPunkte.Add(arcEnde);
                    arcPunkte.Add(vorletzterPunkt);
                    arcPunkte.Add(arcZwischenpunkt);
                }

                ObjektID id5 = Elemente.Bogen.FügeEin(arcPunkte, layerId, Farbe, Linienstärke, LinientypId);

                // Radians to degrees, rounded to two decimals: 0.9273 rad becomes 53.13.
                double winkel = Math.Round(360 / (2 * Math.PI) * winkelRad, 2);

                // The angle label is raised by 1/8 of the vertical distance: 0 + 40 / 8 = 5.
                textY = vorletzterPunkt.Y + (letzterPunkt.Y - vorletzterPunkt.Y) * 1.0/8.0;
                if (vorletzterPunkt.X < letzterPunkt.X)
                {
                    textX = arcEnde.X + textHöhe;
                }
                else
                {
                    // 53.13 has 2 integer digits, so a leftward label shifts by 5 text heights.
                    // The extra height makes room for the degree sign.
                    int Kommastellen = winkel > 0 ? (int)Math.Floor(Math.Log10(winkel) + 1) : 1;
                    textX = arcEnde.X - (Kommastellen + 3) * textHöhe;
                }
                zusätzlicherPunkt = new Punkt(textX, textY, vorletzterPunkt.Z);
                ObjektID id6 = Elemente.Text.FügeEin(winkel + "°", zusätzlicherPunkt, letzterPunkt, textHöhe, layerId, Farbe);

                // All six entities are recorded, so LöscheVorschau removes the full annotation
                // along with the wrapped preview's elements.
                ElementeId.Add(id1);
                ElementeId.Add(id2);
                ElementeId.Add(id3);
                ElementeId.Add(id4);
                ElementeId.Add(id5);
                ElementeId.Add(id6);
            }
        }
    }
}

/*
 * Wraps another circle preview and draws it first. When helper lines are on, it adds a horizontal
 * line through the first point and a text showing twice the distance between the two points. The
 * helper part needs exactly two screen points; otherwise it only logs an info message.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Punkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    class KreisHilfslinien : VorschauDekoriererBasis
    {
        #region Felder

        /// <summary>
        /// Working values of the latest call. Each is assigned anew on every call before it is
        /// read.
        /// </summary>
        double durchmesser;
        Punkt linksMitte;
        Punkt rechtsMitte;
        double tx;
        double anzStlge;
        double faktor;

        #endregion


        #region Methoden

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KreisHilfslinien(VorschauBasis vorschau)
           : base(vorschau)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZeichneVorschau(
           List<Point> punkte2D,
           List<Elemente.Punkt> punkte,
           ZeichnenZustand zustand,
           ObjektID layerId)
        {
            this.Vorschau.ZeichneVorschau(punkte2D, punkte, zustand, layerId);

            if (HilfslinienAktiv)
            {
                double textGroeße = View.FieldHeight * TextHöhenFaktor;

                if (punkte2D.Count == 2)
                {
                    Elemente.Punkt punkt0Weltkoordinaten = Elemente.Punkt.GibWCS(punkte2D[0].X, punkte2D[0].Y);
                    Elemente.Punkt punkt1Weltkoordinaten = Elemente.Punkt.GibWCS(punkte2D[1].X, punkte2D[1].Y);

                    Point3d welkoordinatenPunktLinks = new Point3d(punkt0Weltkoordinaten.X,
                        punkt0Weltkoordinaten.Y, punkt0Weltkoordinaten.Z);
                    Point3d welkoordinatenPunktRechts = new Point3d(punkt1Weltkoordinaten.X,
                        punkt1Weltkoordinaten.Y, punkt1Weltkoordinaten.Z);

                    double statDurchmesser = welkoordinatenPunktLinks.GetVectorTo(welkoordinatenPunktRechts).Length;

                    // The line runs along X from the first point's X minus d to plus d, at that
                    // point's Y and Z, where d is the point distance. For X = 10 and d = 3 it
                    // spans 7 to 13.
                    linksMitte = new Elemente.Punkt(punkt0Weltkoordinaten.X - statDurchmesser,
                        punkt0Weltkoordinaten.Y, punkt0Weltkoordinaten.Z);
                    rechtsMitte = new Elemente.Punkt(punkt0Weltkoordinaten.X + statDurchmesser,
                        punkt0Weltkoordinaten.Y, punkt0Weltkoordinaten.Z);

                    ObjektID hilfslinieId = Elemente.Linie.FügeEin(linksMitte, rechtsMitte, layerId, Farbe, Linienstärke,
                        LinientypId);

                    durchmesser = Math.Round(2 * statDurchmesser, 2);

                    tx = durchmesser > 0 ? (int)Math.Floor(Math.Log10(durchmesser) + 1) : 1;

                    // Starts the label left of the line's midpoint, which is the first point's X,
                    // by (tx+2)/2 text heights, and one text height above the line. Because tx is
                    // a double, d = 3 gives diameter 6 and tx 1, so the shift is 1.5 text heights.
                    faktor = (linksMitte.X + ((rechtsMitte.X - linksMitte.X) *0.5)) - (((tx + 2) / 2) * textGroeße);

                    anzStlge = linksMitte.Y + textGroeße;

                    Elemente.Punkt einfZeichnPunkt = new Elemente.Punkt(faktor, anzStlge, linksMitte.Z);

                    // Invariant culture keeps a dot as the decimal separator whatever the system
                    // locale, e.g. 4.69.
                    String durchmesserText = durchmesser.ToString(CultureInfo.InvariantCulture);

                    ObjektID durchmesserTextId = Elemente.Text.FügeEin(durchmesserText, einfZeichnPunkt, rechtsMitte,
                        textGroeße, layerId, Farbe);

                    ElementeId.Add(hilfslinieId);
                    ElementeId.Add(durchmesserTextId);
                }
                else
                {
                    Fehler.Info("Hilfslinie Durchmesser kann nicht gezeichnet werden. " +
                       "Es wurden nicht 2 Eingabewerde angegeben.");
                }
            }
        }

        #endregion
    }
}

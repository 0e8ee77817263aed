/*
 * Wraps a sphere preview and draws it first. When helper lines are on, it adds a horizontal line
 * through the first point and a text with twice the distance between the two screen points. Any
 * count other than two gives no helpers, only an info log entry.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Punkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    class KugelHilfslinien : VorschauDekoriererBasis
    {
        #region Felder

        /// <summary>
        /// Hold the values computed in the latest call. Every call overwrites them before use, so
        /// nothing carries over between calls.
        /// </summary>
        double durchmesser;
        Punkt linksMitte;
        Punkt rechtsMitte;
        double tx;
        double anzStlg;
        double faktor;

        #endregion


        #region Methoden

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KugelHilfslinien(VorschauBasis vorschau)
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

                    // The line spans along X from the first point minus d to plus d, keeping its Y
                    // and Z; d = 2 around X = 5 gives 3 to 7.
                    linksMitte = new Elemente.Punkt(punkt0Weltkoordinaten.X - statDurchmesser,
                        punkt0Weltkoordinaten.Y, punkt0Weltkoordinaten.Z);
                    rechtsMitte = new Elemente.Punkt(punkt0Weltkoordinaten.X + statDurchmesser,
                        punkt0Weltkoordinaten.Y, punkt0Weltkoordinaten.Z);

                    ObjektID hilfslinieId = Elemente.Linie.FügeEin(linksMitte, rechtsMitte, layerId, Farbe, Linienstärke,
                        LinientypId);

                    // Rounded to two decimals, so a distance of 1.23456 gives 2.47.
                    durchmesser = Math.Round(2 * statDurchmesser, 2);

                    // tx is the number of digits before the decimal point, for example 123.4 gives
                    // 3. A zero diameter counts as one digit.
                    tx = durchmesser > 0 ? (int)Math.Floor(Math.Log10(durchmesser) + 1) : 1;

                    // Moves the line's midpoint (the first point's X) left by (tx+2)/2 text
                    // heights, so longer numbers start further left; tx is a double, so tx 3
                    // shifts by 2.5. The label sits one text height above the line.
                    faktor = (linksMitte.X + ((rechtsMitte.X - linksMitte.X) *0.5)) - (((tx + 2) / 2) * textGroeße);

                    anzStlg = linksMitte.Y + textGroeße;

                    Elemente.Punkt einfZeichnPunkt = new Elemente.Punkt(faktor, anzStlg, linksMitte.Z);

                    // Invariant culture prints a dot as the decimal separator on every locale.
                    String durchmesserText = durchmesser.ToString(CultureInfo.InvariantCulture);

                    ObjektID durchmesserTextId = Elemente.Text.FügeEin(durchmesserText, einfZeichnPunkt, rechtsMitte, textGroeße, layerId, Farbe);
                    
                    ElementeId.Add(hilfslinieId);
                    ElementeId.Add(durchmesserTextId);
                }
                else
                {
                    Fehler.Info("Hilfslinie Durchmesser kann nicht gezeichnet werden. Es wurden nicht 2 Eingabewerde angegeben.");
                }
            }
        }

        #endregion
    }
}

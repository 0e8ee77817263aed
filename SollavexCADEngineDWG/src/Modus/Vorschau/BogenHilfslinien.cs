/*
 * Wraps another preview and draws it first. When helper lines are on, in state Punkt2 with exactly
 * three points, it adds construction geometry around punkte[1]: a line centred there, a circle, a
 * ray towards punkte[2] and two labels. The distance from punkte[1] to punkte[0] sets the size of
 * every helper.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    class BogenHilfslinien : VorschauDekoriererBasis
    {
        #region Felder

        /// <summary>
        /// Scratch point reused in turn for the end of linie1, the end of linie2 and the angle
        /// label position. Each value is set just before it is used.
        /// </summary>
        private Vector3d punktZwei;

        #endregion


        #region Methoden

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BogenHilfslinien(VorschauBasis vorschau)
           : base(vorschau)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZeichneVorschau(List<Point> punkte2D, List<Elemente.Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            this.Vorschau.ZeichneVorschau(punkte2D, punkte, zustand, layerId); //Originalbogen


            if (HilfslinienAktiv)
            {
                double textGroeße = View.FieldHeight * TextHöhenFaktor;

                if (punkte.Count == 3 && zustand == ZeichnenZustand.Punkt2)
                {
                    Vector3d punkt0T = new Vector3d(punkte[0].X, punkte[0].Y, punkte[0].Z);
                    Vector3d punktEinsT = new Vector3d(punkte[1].X, punkte[1].Y, punkte[1].Z);

                    Vector3d punktZweiT = new Vector3d(punkte[2].X, punkte[2].Y, punkte[2].Z) - punktEinsT;
                    Vector3d punkt0Zu1T = (punkt0T - punktEinsT);
                    Vector3d punkt1ZuPunkt0T = (punktEinsT - punkt0T);

                    // Mirrors punkte[0] through punkte[1], so linie1 is centred on punkte[1]. For
                    // p0 (0,0) and p1 (3,4) the end is (6,8), and the label shows 10, which is the
                    // full length of that line.
                    punktZwei = punkte[1].GibVector3d() + punkt1ZuPunkt0T;
                    ObjektID linie1 = Elemente.Linie.FügeEin(punkte[0], Elemente.Punkt.GibPunkt(punktZwei), layerId, Farbe, Linienstärke, LinientypId);

                    var winkelLinie1 = Math.Round(punkt1ZuPunkt0T.Length * 2, 2);
                    ObjektID winkelLinie1Text = Elemente.Text.FügeEin(winkelLinie1.ToString(), punkte[1], punkte[1], textGroeße, layerId, Farbe);

                    ObjektID bogenHilfskreis = Elemente.Kreis.FügeEin(punkte[1], punkt1ZuPunkt0T.Length, layerId, Farbe, Linienstärke, LinientypId);

                    // Ends linie2 on the circle in the direction of punkte[2]. If punkte[2] equals
                    // punkte[1], punktZwei keeps the mirrored point instead.
                    if (!punktZweiT.IsZeroLength())
                    {
                        punktZwei = punkte[1].GibVector3d() + punktZweiT / punktZweiT.Length * punkt1ZuPunkt0T.Length;
                    }

                    ObjektID linie2 = Elemente.Linie.FügeEin(punkte[1], Elemente.Punkt.GibPunkt(punktZwei), layerId, Farbe, Linienstärke, LinientypId);

                    double winkelBogen0 = 0.0d;
                    double winkelBogen1 = 0.0d;

                    // GetAngleTo returns an unsigned angle, so both branches give π minus the
                    // signed XY angle of the vector. The difference is therefore the
                    // counter-clockwise angle from the ray towards punkte[2] to the ray towards
                    // punkte[0], brought into [0, 2π). Example: p0−p1 = (−1,0) gives 0 and p2−p1 =
                    // (0,1) gives π/2, so the label reads 90°.
                    if (punkte[0].Y - punkte[1].Y < 0.0d)
                    {
                        winkelBogen0 = Math.PI + punkt0Zu1T.GetAngleTo(Vector3d.XAxis);
                    }
                    else
                    {
                        winkelBogen0 = Math.PI - punkt0Zu1T.GetAngleTo(Vector3d.XAxis);
                    }

                    if (punkte[2].Y - punkte[1].Y < 0.0d)
                    {
                        winkelBogen1 = Math.PI + punktZweiT.GetAngleTo(Vector3d.XAxis);
                    }
                    else
                    {
                        winkelBogen1 = Math.PI - punktZweiT.GetAngleTo(Vector3d.XAxis);
                    }

                    double winkelDifferenz = (winkelBogen1 - winkelBogen0);

                    if (winkelDifferenz < 0.0)
                    {
                        winkelDifferenz = 2 * Math.PI + winkelDifferenz;
                    }

                    double winkel = Math.Round(180 * winkelDifferenz / Math.PI, 2);

                    // The angle label sits at 0.6 of the circle radius from punkte[1] (3 for a
                    // radius of 5). It points towards punkte[2], or towards punkte[0] if punkte[2]
                    // coincides with punkte[1].
                    if (!punktZweiT.IsZeroLength())
                    {
                        punktZwei = punkte[1].GibVector3d() + punktZweiT / punktZweiT.Length * punkt1ZuPunkt0T.Length * 0.6;
                    }
                    else
                    {
                        punktZwei = punkte[1].GibVector3d() + punkt0Zu1T / punkt0Zu1T.Length * punkt1ZuPunkt0T.Length * 0.6;
                    }
                    
                    ObjektID winkelBogenText = Elemente.Text.FügeEin(winkel.ToString() + "°", Elemente.Punkt.GibPunkt(punktZwei), Elemente.Punkt.GibPunkt(punktZwei), textGroeße, layerId, Farbe);

                    ElementeId.Add(linie1);

                    if (linie2 != null)
                    {
                        ElementeId.Add(linie2);
                    }

                    ElementeId.Add(bogenHilfskreis);
                    ElementeId.Add(winkelLinie1Text);
                    ElementeId.Add(winkelBogenText);
                }
            }
        }

        #endregion
    }
}

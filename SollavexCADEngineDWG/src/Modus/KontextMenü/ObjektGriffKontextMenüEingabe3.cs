/*
 * Edits a single polyline vertex through its grip as X, Y and Z; this menu is chosen when the grip
 * setting is 3. The three boxes are prefilled with the grip position, rounded to the drawing
 * precision. On Return the vertex given by GriffInfo.Index is moved to the entered point, the
 * polyline's grips are refreshed, the drawing is redrawn, the mode ends and the menu closes.
 * Escape closes the menu without any change.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using btFy13pd5uf4WC4h18;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Modus.Griffe;

namespace Sollavex.CAD.EngineDWG.Modus.KontextMenü
{
    /// <summary>
    /// Objektgrifftyp Polypunkt
    /// </summary>
    internal class ObjektGriffKontextMenüEingabe3 : ObjektGriffKontextMenüEingabe
    {
        /// <summary>
        /// Eigenschafteneingabe
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ZeigeKontextMenü(int x, int y)
        {
            // Three fields for X, Y and Z, created before base shows them.
            KontextMenü = new ListEingabeDouble(3, Zeichnung.Genauigkeit + 3, new List<string> { kgbOBx7BanbFa22Hp9.ol99ukmDA(33118), kgbOBx7BanbFa22Hp9.ol99ukmDA(33124), kgbOBx7BanbFa22Hp9.ol99ukmDA(33130) });

            SetzeWerte();

            return base.ZeigeKontextMenü(x, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetzeWerte()
        {
            // With this setting off, no values are filled in and no handler is attached to any of
            // the three boxes.
            if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool[kgbOBx7BanbFa22Hp9.ol99ukmDA(33010)])
            {
                // Einzelne Werte Ändern
                int genauigkeit = Zeichnung.Genauigkeit;

                var werte = new List<double> {
            System.Math.Round(GriffInfo.Position.X, genauigkeit)
            , System.Math.Round(GriffInfo.Position.Y, genauigkeit)
            , System.Math.Round(GriffInfo.Position.Z, genauigkeit) };
                KontextMenü.Werte = werte;

                // All three boxes share one handler, so Return in any of them commits the full
                // point.
                KontextMenü.wertTextboxen[0].KeyDown += Wert_KeyDown;
                KontextMenü.wertTextboxen[1].KeyDown += Wert_KeyDown;
                KontextMenü.wertTextboxen[2].KeyDown += Wert_KeyDown;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Wert_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                int genauigkeit = Zeichnung.Genauigkeit;
                // Each coordinate is rounded separately; with a precision of 1, the values 2.46,
                // 0.04 and 5.55 become roughly 2.5, 0 and 5.6.
                double x = System.Math.Round(KontextMenü.Werte[0], genauigkeit);
                double y = System.Math.Round(KontextMenü.Werte[1], genauigkeit);
                double z = System.Math.Round(KontextMenü.Werte[2], genauigkeit);

                e.Handled = true;
                // The dictionary holds only GriffInfo.Index, so only that vertex moves. If
                // GibPolylinie returns null, the move is skipped but the grips are still refreshed
                // and the menu closes.
                Polylinie.GibPolylinie(GriffInfo.ObjektID)?.VerschiebePunkte(new Dictionary<int, Punkt> { { GriffInfo.Index, new Sollavex.CAD.EngineDWG.Elemente.Punkt(x, y, z) } });
                // Refreshes the grips of only this object so that its markers follow the moved
                // vertex.
                GripManager.AktualisiereGriffe(new List<ObjektID> { GriffInfo.ObjektID });
                Zeichnung.AktualisiereMinimal();
                ModusBasis.Deaktiviere();
                ModusBasis.Aktiv = false;
                Schliesse();
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                Schliesse();
            }
        }
    }
}

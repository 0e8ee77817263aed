/*
 * Edits an object grip's position as X and Y; this menu is chosen when the grip setting is 2. The
 * two boxes are prefilled with the grip position, rounded to the drawing precision. Return sends
 * the rounded values to the grip manager as the grip's end point, redraws, ends the mode and
 * closes the menu. Escape closes the menu without any change.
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
    /// Objektgrifftyp Punkte
    /// </summary>
    internal class ObjektGriffKontextMenüEingabe2 : ObjektGriffKontextMenüEingabe
    {
        /// <summary>
        /// Eigenschafteneingabe
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ZeigeKontextMenü(int x, int y)
        {
            // Two fields, one for X and one for Y, both created before the base method adds them
            // to the panel.
            KontextMenü = new ListEingabeDouble(2, Zeichnung.Genauigkeit + 3, new List<string> { kgbOBx7BanbFa22Hp9.ol99ukmDA(33118), kgbOBx7BanbFa22Hp9.ol99ukmDA(33124) });

            SetzeWerte();

            return base.ZeigeKontextMenü(x, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetzeWerte()
        {
            // If this setting is off, the boxes are neither prefilled nor given this class's key
            // handler, so Return does nothing here and a click on the panel is the way to close
            // the menu.
            if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool[kgbOBx7BanbFa22Hp9.ol99ukmDA(33010)])
            {
                // Einzelne Werte Ändern
                int genauigkeit = Zeichnung.Genauigkeit;

                var werte = new List<double> {
            System.Math.Round(GriffInfo.Position.X, genauigkeit)
            , System.Math.Round(GriffInfo.Position.Y, genauigkeit) };
                KontextMenü.Werte = werte;

                // Both boxes share one handler, so pressing Return in either box commits both
                // values together.
                KontextMenü.wertTextboxen[0].KeyDown += Wert_KeyDown;
                KontextMenü.wertTextboxen[1].KeyDown += Wert_KeyDown;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Wert_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                int genauigkeit = Zeichnung.Genauigkeit;
                double x = System.Math.Round(KontextMenü.Werte[0], genauigkeit);
                double y = System.Math.Round(KontextMenü.Werte[1], genauigkeit);

                e.Handled = true;
                // Z is always passed as 0.
                GripManager.BearbeiteGriffEnde(x, y, 0);
                // The drawing is redrawn before the mode is ended and the menu closed.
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

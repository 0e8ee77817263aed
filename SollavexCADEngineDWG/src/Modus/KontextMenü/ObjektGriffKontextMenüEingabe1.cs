/*
 * Edits the length of a line through its middle grip. A one-field menu is prefilled with the
 * grip's length, rounded to the drawing precision. On Return the entered length goes to the
 * object-grip manager's SetzeSeitenlänge, after which the mode ends and the menu closes. Escape
 * closes the menu without any change.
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
    /// Objektgrifftyp Linienmitte
    /// </summary>
    internal class ObjektGriffKontextMenüEingabe1 : ObjektGriffKontextMenüEingabe
    {
        /// <summary>
        /// Eigenschafteneingabe
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ZeigeKontextMenü(int x, int y)
        {
            // Builds one field with one label. The base ZeigeKontextMenü needs this control to
            // exist, so it must be created before base is called.
            KontextMenü = new ListEingabeDouble(1, Zeichnung.Genauigkeit + 3, new List<string> { kgbOBx7BanbFa22Hp9.ol99ukmDA(32872) });

            SetzeWerte();

            return base.ZeigeKontextMenü(x, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetzeWerte()
        {
            // This flag decides both whether the box is enabled and whether the Return handler is
            // attached.
            var bearbeitbar = Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool[kgbOBx7BanbFa22Hp9.ol99ukmDA(32878)];
            if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool[kgbOBx7BanbFa22Hp9.ol99ukmDA(33010)])
            {
                // Einzelne Werte Ändern
                int genauigkeit = Zeichnung.Genauigkeit;

                // For example, with a precision of 2, a length of 12.3456 is shown as 12.35.
                var werte = new List<double> { System.Math.Round(GriffInfo.Länge, genauigkeit) };
                KontextMenü.Werte = werte;

                KontextMenü.wertTextboxen[0].Enabled = bearbeitbar;
            }
            // The handler is attached even when prefilling is switched off. In that case the box
            // keeps whatever default ListEingabeDouble gives it.
            if (bearbeitbar)
            {
                KontextMenü.wertTextboxen[0].KeyDown += Wert_KeyDown;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Wert_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                int genauigkeit = Zeichnung.Genauigkeit;
                // Rounds the typed value again so that extra digits are dropped; with a precision
                // of 3, 4.56789 becomes 4.568.
                double länge = System.Math.Round(KontextMenü.Werte[0], genauigkeit);
                e.Handled = true;
                // The null check only catches a missing GripManager, and in that case the length
                // is left unchanged but the menu still closes.
                var gripManager = (GripManagerObjektgriffe)GripManager;
                if (gripManager != null)
                {
                    gripManager.SetzeSeitenlänge(GriffInfo, länge);
                    // Ending the mode after applying the length ends the grip edit once the value
                    // has been set.
                    ModusBasis.Deaktiviere();
                    ModusBasis.Aktiv = false;
                }
                Schliesse();
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                Schliesse();
            }
        }
    }
}

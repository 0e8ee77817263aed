/*
 * Picks, shows and closes a small numeric input menu for a selected grip in the CAD viewer panel.
 * GibEingabemenüFürGriff chooses a subclass from the first grip's type and, for plain object
 * grips, from an integer program setting. Assoziiere must then hand over the mode, grip manager
 * and grip info that the subclasses' key handlers use. ZeigeKontextMenü puts the ListEingabeDouble
 * that a subclass built onto the viewer panel, listens for clicks on that panel so that clicking
 * elsewhere closes the menu, and focuses the first value box. Schliesse removes the click handler,
 * closes the menu and gives focus back to the panel.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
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
    /// Basisklasse für Eingabemenüs
    /// </summary>
    internal class ObjektGriffKontextMenüEingabe : CADeditorBasis
    {
        /// <summary>
        /// Stays null in the base class; each subclass creates it in its ZeigeKontextMenü override
        /// before calling the base version.
        /// </summary>
        private ListEingabeDouble kontextMenü;
        private bool istAktiv;

        /// <summary>
        /// These three are set only by Assoziiere and stay null until then; the subclasses' Return
        /// handlers dereference them.
        /// </summary>
        protected GripManagerBasis GripManager;
        protected ModusBasis ModusBasis;
        protected GriffInfo GriffInfo;

        protected ListEingabeDouble KontextMenü
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => kontextMenü;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => kontextMenü = value;
        }

        /// <summary>
        /// Gibt an, ob the Menü aktiv ist oder nicht
        /// </summary>
        public bool IstAktiv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => istAktiv;
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set => istAktiv = value;
        }

        /// <summary>
        /// Konstruktor Eingabemenü
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ObjektGriffKontextMenüEingabe()
        {
            IstAktiv = false;
        }

        /// <summary>
        /// Besorgt das Eingabemenü für einen bestimmten Griff
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektGriffKontextMenüEingabe GibEingabemenüFürGriff(MouseEventArgs e, List<GriffInfo> griffInfos)
        {
            // Stays null when the grip type matches neither branch or the setting is not
            // recognised; the base class then acts as the fallback.
            ObjektGriffKontextMenüEingabe eingabeMenü = null;
            // Objektgriff _Allgemein
            if (griffInfos[0].Typ == GriffInfo.GriffTyp.Objektgriff)
            {
                // A setting of 2 gives the X/Y point menu and 3 gives the X/Y/Z polyline point
                // menu.
                switch (Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[kgbOBx7BanbFa22Hp9.ol99ukmDA(33136)])
                {
                    case 2:
                    {
                        eingabeMenü = new ObjektGriffKontextMenüEingabe2();
                    } break;
                    case 3:
                    {
                        eingabeMenü = new ObjektGriffKontextMenüEingabe3();
                    } break;

                    default:
                    {
                        // Any other setting value is only logged, with the value appended, and no
                        // subclass is created.
                        Fehler.Info(kgbOBx7BanbFa22Hp9.ol99ukmDA(33256) + Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[kgbOBx7BanbFa22Hp9.ol99ukmDA(33136)]);
                    } break;
                }
            }
            // ObjektgriffMitte _Allgemein
            else if (griffInfos[0].Typ == GriffInfo.GriffTyp.ObjektgriffMitte)
            {
                // A middle grip always gets the length menu, whatever the setting holds.
                eingabeMenü = new ObjektGriffKontextMenüEingabe1();
            }

            // The result is never null; a base menu without a KontextMenü is not shown.
            return eingabeMenü ?? new ObjektGriffKontextMenüEingabe();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Assoziiere(ModusBasis modusBasis, GripManagerBasis gripManagerBasis, GriffInfo griffInfo)
        {
            GripManager = gripManagerBasis;
            ModusBasis = modusBasis;
            GriffInfo = griffInfo;
        }

        /// <summary>
        /// Zeigt dieses Menu und setzt seine Position
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool ZeigeKontextMenü(int x, int y)
        {
            // A base-class menu has no control, so it reports false and nothing is added to the
            // panel.
            if (KontextMenü == null)
            {
                return false;
            }
            KontextMenü.BackColor = Farbe.GibHintergrundFarbe();

            // Adding the control sets its Parent to the viewer panel, and the click subscription
            // on the next line depends on that.
            CADeditorForm.PanelViewer.Controls.Add(KontextMenü);
            // Checken, ob im Panel auf irgend wo anders hingeklickt wird
            KontextMenü.Parent.Click += Parent_Click;

            KontextMenü.Location = new Point(x, y);
            KontextMenü.Show();
            // IstAktiv takes its value from Visible after Show, so the return value tells whether
            // the menu actually appeared.
            IstAktiv = KontextMenü.Visible;

            foreach (var textBox in KontextMenü.wertTextboxen)
            {
                textBox.Visible = true;
            }
            // Index 0 exists because every subclass builds at least one field.
            KontextMenü.wertTextboxen[0].Focus();
            KontextMenü.wertTextboxen[0].SelectAll();

            return IstAktiv;
        }

        /// <summary>
        /// Dieses Menu schließen
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Schliesse()
        {
            IstAktiv = false;
            // Parent is null if the menu was never shown, and the null-conditional calls let
            // Schliesse run on a base menu or a second time.
            if (KontextMenü?.Parent != null)
            {
                KontextMenü.Parent.Click -= Parent_Click;
            }
            KontextMenü?.Schliesse();
            CADengineService.GibSingleton().CADeditorForm.PanelViewer.Focus();
        }

        /// <summary>
        /// Runs on a click on the viewer panel outside the menu. Removing the handler again after
        /// Schliesse has no effect if it is already gone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Parent_Click(object sender, System.EventArgs e)
        {
            Schliesse();
            var panel = (System.Windows.Forms.Panel)sender;
            if (panel != null)
            {
                panel.Click -= Parent_Click;
            }
        }
    }
}

/*
 * Builds and shows a right-click menu for the grip under the cursor and carries out the chosen
 * entry on the grip's object. ZeigeKontextMenü picks a menu kind from the grip type. ErzeugeMenü
 * rebuilds the ContextMenuStrip, fills it with dynamic-block properties, dynamic-block actions or
 * polyline vertex and midpoint edits, attaches it to the viewer panel and opens it.
 * MenüItemAnklicken dispatches on the stored menu kind and the clicked item, using either the
 * position shared by menu items and attributAuswahlen or the item name. When the menu closes,
 * Lösche detaches the handlers, swaps in an empty menu and resets the state.
 */
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.Einstellung.Programm;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Modus.KontextMenü
{
    /// <summary>
    /// Klasse zum erstellen und anzeigen des ContextMenüs für Objektgriffe.
    /// </summary>
    internal class ObjektGriffKontextMenü : CADeditorBasis
    {
        /// <summary>
        /// True from the moment a menu is shown until Lösche runs, which the Closed event triggers.
        /// It is reset to false at once when the grip type has no menu.
        /// </summary>
        public bool IstAktiv { get; private set; }

        /// <summary>
        /// The menu currently shown. It is owned here and is disposed only when ErzeugeMenü
        /// replaces it.
        /// </summary>
        private ContextMenuStrip KontextMenü;

        /// <summary>
        /// Created on the first Lösche and then reused, so the viewer panel keeps an empty
        /// right-click menu instead of the last one.
        /// </summary>
        private ContextMenuStrip leeresKontextMenü;

        /// <summary>
        /// One selectable property value of a dynamic block. NurLesen marks the value the property
        /// already holds, so clicking it writes nothing.
        /// </summary>
        private class AttributAuswahl
        {
            public string Attribut { get; set; }
            public string Wert { get; set; }

            public bool NurLesen { get; set; }
        }

        /// <summary>
        /// Kept parallel to the property items at the top of KontextMenü: entry i describes menu
        /// item i. MenüItemAnklicken relies on this when it indexes by the clicked item's position.
        /// </summary>
        private List<AttributAuswahl> attributAuswahlen;

        private enum MenüTyp
        {
            Dynamischerblock,
            DynamischerblockKurzform,
            DynamischerblockLangform,
            PolylinienKnotenGirp,
            Polylinienmittelgriff
        }

        /// <summary>
        /// The kind of the menu currently built. It decides how a click is interpreted, and Lösche
        /// sets it back to Dynamischerblock.
        /// </summary>
        private MenüTyp menüTyp;

        private GripManagerBasis gripManager;
        private ModusBasis modus;
        /// <summary>
        /// The grip the menu was opened for. Its object ID, index, point indices and position feed
        /// every menu action.
        /// </summary>
        private GriffInfo aktuellerGriff;

        internal ObjektGriffKontextMenü()
        {
            attributAuswahlen = new List<AttributAuswahl>();
            menüTyp = MenüTyp.Dynamischerblock;
            IstAktiv = false;
        }

        /// <summary>
        /// Binds the menu to a mode and a grip manager and forgets any previous grip.
        /// </summary>
        public void Assoziiere(ModusBasis modusBasis, GripManagerBasis gripManagerBasis)
        {
            gripManager = gripManagerBasis;
            modus = modusBasis;
            aktuellerGriff = null;
        }

        /// <summary>
        /// Picks the menu kind from the grip type and opens the menu at x, y in viewer panel
        /// coordinates. For grip types without a menu it returns false and leaves IstAktiv false,
        /// but aktuellerGriff is still replaced.
        /// </summary>
        internal bool ZeigeKontextMenü(GriffInfo griffInfo, int x, int y)
        {
            bool gültig = true;

            aktuellerGriff = griffInfo;
            IstAktiv = true;

            if (griffInfo.Typ == GriffInfo.GriffTyp.Objektgriff)
            {
                ErzeugeMenü(MenüTyp.PolylinienKnotenGirp, x, y);
            }
            else if (griffInfo.Typ == GriffInfo.GriffTyp.ObjektgriffMitte)
            {
                ErzeugeMenü(MenüTyp.Polylinienmittelgriff, x, y);
            }
            else if (griffInfo.Typ == GriffInfo.GriffTyp.Dreieck &&
                griffInfo.Typ == GriffInfo.GriffTyp.Quadrat)
            {
                ErzeugeMenü(MenüTyp.Dynamischerblock, x, y);
            }
            else if (griffInfo.Typ == GriffInfo.GriffTyp.Dreieck)
            {
                ErzeugeMenü(MenüTyp.DynamischerblockKurzform, x, y);
            }
            else if (griffInfo.Typ == GriffInfo.GriffTyp.Quadrat)
            {
                ErzeugeMenü(MenüTyp.DynamischerblockLangform, x, y);
            }
            else
            {
                gültig = false;
                IstAktiv = false;
            }

            return gültig;
        }

        /// <summary>
        /// Detaches the handlers from the previous menu and disposes it before building a fresh
        /// one. attributAuswahlen is also replaced, so its indices restart at 0 together with the
        /// new item list.
        /// </summary>
        private void ErzeugeMenü(MenüTyp typ, int x, int y)
        {
            if (KontextMenü != null)
            {
                KontextMenü.ItemClicked -= MenüItemAnklicken;
                KontextMenü.Closed -= MenüSchließen;
                KontextMenü.Dispose();
            }

            menüTyp = typ;

            KontextMenü = new ContextMenuStrip
            {
                ShowCheckMargin = false,
                ShowImageMargin = false,
                ShowItemToolTips = true,
                DropShadowEnabled = false,
                AllowTransparency = true,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = true
            };
            KontextMenü.ItemClicked += MenüItemAnklicken;
            KontextMenü.Closed += MenüSchließen;

            attributAuswahlen = new List<AttributAuswahl>();
            switch (typ)
            {
                // Unknown kinds are only logged, and the empty menu is still attached and shown.
                default:
                    Sollavex.Gemeinsam.Logbuch.Fehler.Info("Unbekannter Menü Typ");
                    break;
                case MenüTyp.DynamischerblockKurzform:
                    ErzeugeDynamicblockEigenschaften();
                    break;
                case MenüTyp.DynamischerblockLangform:
                    ErzeugeDynamicblockAktionen();
                    break;
                // Combined menu. Property items come first, so their positions still match
                // attributAuswahlen, followed by a separator and the action names.
                case MenüTyp.Dynamischerblock:
                    ErzeugeDynamicblockEigenschaften();
                    KontextMenü.Items.Add(new ToolStripSeparator());
                    ErzeugeDynamicblockAktionen();
                    break;
                case MenüTyp.PolylinienKnotenGirp:
                    ErzeugePolylineKnotenGriff();
                    break;
                case MenüTyp.Polylinienmittelgriff:
                    ErzeugePolylineMittelGriff();
                    break;
            }

            // Setting this property also makes the menu the panel's right-click menu until Lösche
            // swaps in the empty one. x and y are converted from panel coordinates to screen
            // coordinates.
            CADeditorForm.PanelViewer.ContextMenuStrip = KontextMenü;
            KontextMenü?.Show(CADeditorForm.PanelViewer.PointToScreen(new Point(x, y)));
        }

        private void ErzeugeAttributeChecksMenü()
        {
            KontextMenü.Items.Add(new ToolStripSeparator());

            List<AttributAuswahl> attributeChecks = attributAuswahlen;
            attributeChecks.Add(new AttributAuswahl { Attribut = "CADia-Block-akt", Wert = "CADia-Block-akt", NurLesen = false });
        }

        /// <summary>
        /// Adds one menu item per allowed string value of each dynamic property, with a matching
        /// AttributAuswahl in the same order. Non-string allowed values get neither. Example: a
        /// property with allowed values A, B and C and current value B yields three items, with B
        /// checked and read-only and A and C writable.
        /// </summary>
        private void ErzeugeDynamicblockEigenschaften()
        {
            List<Elemente.Wert> eigenschaften = Elemente.Block.GibEigenschaftenDynamisch(aktuellerGriff.ObjektID);

            for (int e = 0; e < eigenschaften.Count; e++)
            {
                Elemente.Wert eigenschaft = eigenschaften[e];
                foreach (object zulässig in eigenschaft.InhaltErlaubt)
                {
                    if (zulässig is string zz)
                    {
                        if (zz == eigenschaft.Inhalt)
                        {
                            KontextMenü.Items.Add(new ToolStripMenuItem(zz)
                            {
                                Name = zz,
                                Checked = true
                            });

                            List<AttributAuswahl> attributeChecks = attributAuswahlen;
                            attributeChecks.Add(new AttributAuswahl { Attribut = eigenschaft.Name, Wert = zz });
                            attributeChecks[attributeChecks.Count - 1].NurLesen = true;
                        }
                        else
                        {
                            KontextMenü.Items.Add(new ToolStripMenuItem(zz)
                            {
                                Name = zz,
                                Checked = false
                            });

                            List<AttributAuswahl> attributeChecks = attributAuswahlen;
                            attributeChecks.Add(new AttributAuswahl { Attribut = eigenschaft.Name, Wert = zz });
                            attributeChecks[attributeChecks.Count - 1].NurLesen = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one unchecked item per dynamic action name. These items have no AttributAuswahl; in
        /// the Langform menu the click handler uses the item name instead.
        /// </summary>
        private void ErzeugeDynamicblockAktionen()
        {
            List<string> funktionsnamen = Elemente.Block.GibFunktionsNamenDynamisch(aktuellerGriff.ObjektID);
            foreach (string funktion in funktionsnamen)
            {
                KontextMenü.Items.Add(new ToolStripMenuItem(funktion)
                {
                    Name = funktion,
                    Checked = false
                });
            }
        }

        /// <summary>
        /// Vertex grip entries appear only while the 2DAllg setting is on and the polyline has more
        /// than two points. Example: an open 4-point polyline with the grip on its first point gets
        /// schliße and lösche, while a grip on the second point gets only lösche.
        /// </summary>
        private void ErzeugePolylineKnotenGriff()
        {
            if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["2DAllg"])
            {
                Elemente.Polylinie dObjektpolylinie = Elemente.Polylinie.GibPolylinie(aktuellerGriff.ObjektID);
                if (dObjektpolylinie != null)
                {
                    List<Elemente.Punkt> dPunkte = dObjektpolylinie.GibPunkte();
                    int dAnzahlPunkte = dPunkte.Count;
                    bool dIstGeschlossen = dObjektpolylinie.IstPolylinieGeschlossen();
                    bool dIstEndpunkt = aktuellerGriff.Position == dPunkte[0] || aktuellerGriff.Position == dPunkte[dPunkte.Count - 1];

                    if (dAnzahlPunkte > 2)
                    {
                        ToolStripMenuItem schließeMenüpunkt;
                        if (!dIstGeschlossen && dIstEndpunkt)
                        {
                            schließeMenüpunkt = new ToolStripMenuItem("schliße") { Name = "schliße", Text = "schliße" };
                            KontextMenü.Items.Add(schließeMenüpunkt);
                        }

                        ToolStripMenuItem löscheMenüpunkt = new ToolStripMenuItem("lösche") { Name = "lösche", Text = "lösche" };
                        KontextMenü.Items.Add(löscheMenüpunkt);
                    }
                }
            }
        }

        /// <summary>
        /// Midpoint grip entries. füge ein depends only on the 2DAllg setting, and eike Komponente
        /// only on the polyline being closed, so either entry can appear alone.
        /// </summary>
        private void ErzeugePolylineMittelGriff()
        {
            if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["2DAllg"])
            {
                ToolStripMenuItem fügePunktMenüpunkt = new ToolStripMenuItem("füge ein") { Name = "füge ein", Text = "füge ein" };
                KontextMenü.Items.Add(fügePunktMenüpunkt);
            }

            Elemente.Polylinie dObjektpolylinie = Elemente.Polylinie.GibPolylinie(aktuellerGriff.ObjektID);
            if (dObjektpolylinie != null && dObjektpolylinie.IstPolylinieGeschlossen())
            {
                ToolStripMenuItem eikeKomponenteMenüpunkt = new ToolStripMenuItem("eike Komponente") { Name = "eike Komponente", Text = "eike Komponente" };
                KontextMenü.Items.Add(eikeKomponenteMenüpunkt);
            }
        }

        /// <summary>
        /// Resets the menu state after the menu closes. The strip is not disposed here; ErzeugeMenü
        /// disposes it when the next menu is built, and its repeated unsubscribe then has no
        /// effect.
        /// </summary>
        internal void Lösche()
        {
            IstAktiv = false;

            if (KontextMenü != null)
            {
                KontextMenü.ItemClicked -= MenüItemAnklicken;
                KontextMenü.Closed -= MenüSchließen;
            }

            CADeditorForm.PanelViewer.ContextMenuStrip = leeresKontextMenü ?? (leeresKontextMenü = new ContextMenuStrip());
            attributAuswahlen.Clear();
            menüTyp = MenüTyp.Dynamischerblock;
        }

        private void MenüItemAnklicken(object sender, ToolStripItemClickedEventArgs e)
        {
            MenüTyp typ = menüTyp;
            switch (typ)
            {
                default:
                    return;
                case MenüTyp.DynamischerblockKurzform:
                    // In the property-only menu, every item has an AttributAuswahl at the same
                    // index.
                    int dFunktionsKurzIndex = KontextMenü.Items.IndexOf(e.ClickedItem);
                    // Clicking the checked current value skips the write but still refreshes the
                    // drawing.
                    if (!attributAuswahlen[dFunktionsKurzIndex].NurLesen)
                    {
                        Elemente.Attribut.SetzeInhalt(aktuellerGriff.ObjektID, attributAuswahlen[dFunktionsKurzIndex].Attribut, attributAuswahlen[dFunktionsKurzIndex].Wert);
                    }
                    Elemente.Zeichnung.AktualisiereMinimal();

                    Elemente.Eigenschaften.EigenschaftMenge kurzEigenschaftenRenderMenge = new Elemente.Eigenschaften.EigenschaftMenge(aktuellerGriff.ObjektID);
                    kurzEigenschaftenRenderMenge.ExportAktuell = 0;
                    break;

                case MenüTyp.DynamischerblockLangform:
                    int dFunktionsLangIndex = KontextMenü.Items.IndexOf(e.ClickedItem);
                    // Runs the dynamic-block action through the console as NativeCADaction,
                    // passing the object ID and the item name separated by a space.
                    Sollavex.Gemeinsam.Allgemein.Dummy.Konsole.FühreAus(new string[] { "NativeCADaction", (string)aktuellerGriff.ObjektID + " " + KontextMenü.Items[dFunktionsLangIndex].Name });
                    break;

                case MenüTyp.Dynamischerblock:
                    int dFunktionIndex = KontextMenü.Items.IndexOf(e.ClickedItem);
                    // Only indices below the number of property entries are property values. The
                    // separator and the action items after them fall into the else branch and are
                    // logged.
                    if (dFunktionIndex < attributAuswahlen.Count)
                    {
                        if (!attributAuswahlen[dFunktionIndex].NurLesen)
                        {
                            Elemente.Attribut.SetzeInhalt(aktuellerGriff.ObjektID, attributAuswahlen[dFunktionIndex].Attribut, attributAuswahlen[dFunktionIndex].Wert);
                        }
                        Elemente.Zeichnung.AktualisiereMinimal();

                        Elemente.Eigenschaften.EigenschaftMenge eigenschaftenRenderMenge = new Elemente.Eigenschaften.EigenschaftMenge(aktuellerGriff.ObjektID);
                        eigenschaftenRenderMenge.ExportAktuell = 0;
                    }
                    else
                    {
                        Sollavex.Gemeinsam.Logbuch.Fehler.Info("Unbekannte Funktion in CreateContextMenu: " + e.ClickedItem.Name);
                    }

                    break;
                case MenüTyp.PolylinienKnotenGirp:
                case MenüTyp.Polylinienmittelgriff:

                    // Saves and clears the selection before the polyline is edited. The saved
                    // objects are selected again afterwards if there were any.
                    Elemente.ObjektID[] dArray = new Elemente.ObjektID[CADeditorForm.Selektion.Selektierte.Count];
                    CADeditorForm.Selektion.Selektierte.CopyTo(dArray);
                    CADeditorForm.Selektion.Lösche();

                    Elemente.Polylinie dAuswahlObjektPolylinie = Elemente.Polylinie.GibPolylinie(aktuellerGriff.ObjektID);
                    if (e.ClickedItem.Name == "lösche")
                    {
                        if (dAuswahlObjektPolylinie != null)
                        {
                            dAuswahlObjektPolylinie.LöschePunkt(aktuellerGriff.Index);
                        }
                    }
                    else if (e.ClickedItem.Name == "füge ein")
                    {
                        if (dAuswahlObjektPolylinie != null)
                        {
                            // Inserts a vertex at the grip position, using the grip's first point
                            // index.
                            dAuswahlObjektPolylinie.FügePunktEin(aktuellerGriff.Punkt1Index, aktuellerGriff.Position);
                        }
                    }
                    else if (e.ClickedItem.Name == "schliße")
                    {
                        if (dAuswahlObjektPolylinie != null)
                        {
                            dAuswahlObjektPolylinie.Schließe(true);
                        }
                    }
                    else if (e.ClickedItem.Name == "eike Komponente")
                    {
                        if (dAuswahlObjektPolylinie != null)
                        {
                            // Opens the closed polyline at the grip's second point index.
                            dAuswahlObjektPolylinie.Öffne(aktuellerGriff.Punkt2Index);
                        }
                    }

                    if (dArray.Length > 0)
                    {
                        List<Elemente.ObjektID> selObject = new List<Elemente.ObjektID>(dArray);
                        CADeditorForm.Selektion.SelektiereObjekte(selObject);
                    }


                    break;
            }
        }

        /// <summary>
        /// Any close of the menu, whether by a click or by dismissal, triggers the reset.
        /// </summary>
        private void MenüSchließen(object sender, ToolStripDropDownClosedEventArgs e)
        {
            Lösche();
        }
    }
}

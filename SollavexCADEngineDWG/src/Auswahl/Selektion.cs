/*
 * Tracks the editor's current selection and a separate set of objects that are only highlighted.
 * It keeps the drawing's highlight state, grips, property panel and edit mode in step with those
 * two lists. Screen-rectangle picks go through the helper device's active view and are converted
 * to ObjektID lists. Those lists are filtered to selectable objects and then fed into the
 * Selektiere methods. Every highlight change runs through AendereHervorhebung, and an object
 * enters or leaves either list only when that call succeeds. Selecting a highlighted object moves
 * it across, and highlighting skips selected objects, so the two lists do not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Einstellung.Programm;
using static Sollavex.Gemeinsam.Basis.Einstellung.Befehl;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Sollavex.CAD.EngineDWG.Auswahl
{
    internal class Selektion : CADeditorBasis
    {
        private readonly string fehlerlaenge;
        /// <summary>
        /// Current selection in insertion order, so index 0 is the object that GibEins and
        /// WaehleEins return. The Contains check in SelektiereObjekt keeps duplicates out.
        /// </summary>
        private List<ObjektID> selektierte;
        /// <summary>
        /// Objects highlighted without being selected. They get no grips and are not shown in the
        /// property panel.
        /// </summary>
        private List<ObjektID> hervorgehobene;

        public enum SelektionsArt
        {
            Nicht,
            GriffeEinfach,
            GriffeRahmen,
            Schraffur
        }

        /// <summary>
        /// Maps the selection-mode string from program settings to SelektionsArt on every read. An
        /// unrecognised value falls back to GriffeEinfach and logs an info message that includes
        /// the bad value, so callers always get a usable mode.
        /// </summary>
        public static SelektionsArt Selektionsart
        {
            get
            {
                SelektionsArt selektionsART;
                switch (Einstellungen.Programm.EigenschaftenListe.EigenschaftenString[IConst.EE_SELEKTIONSART])
                {
                    case Constant.SEL_NICHT_MOEGLICH:
                        selektionsART = SelektionsArt.Nicht;
                        break;

                    case Constant.SEL_EINFACH:
                        selektionsART = SelektionsArt.GriffeEinfach;
                        break;

                    case Constant.SEL_RAHMEN:
                        selektionsART = SelektionsArt.GriffeRahmen;
                        break;

                    case Constant.SEL_EINFACHFANG:
                        selektionsART = SelektionsArt.Schraffur;
                        break;

                    default:
                        selektionsART = SelektionsArt.GriffeEinfach;
                        Fehler.Info(Constant.EEO_SELEKTIONSART_NICHT_ERKANNT + Einstellungen.Programm.EigenschaftenListe.EigenschaftenString[IConst.EE_SELEKTIONSART]);
                        break;
                }
                return selektionsART;
            }
        }

        /// <summary>
        /// Pick tolerance, read from settings on every access. The position-based searches use it
        /// as the half side of a square around the point: x=100, y=50, Toleranz=3 gives the corners
        /// (103,53) and (97,47).
        /// </summary>
        public static int Toleranz
        {
            get
            {
                return Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[IConst.EE_TOLERANZPICKBOX];
            }
        }

        public bool IstSelektiert
        {
            get
            {
                return !Selektierte.IsNullOrEmpty();
            }
        }

        protected static BearbeitungsModus BearbeitungsModus
        {
            get
            {
                return CADeditorForm.BearbeitungsModus;
            }
        }

        public List<ObjektID> Selektierte
        {
            get
            {
                return selektierte;
            }
            private set
            {
                selektierte = value;
            }
        }

        public List<ObjektID> Hervorgehobene
        {
            get
            {
                return hervorgehobene;
            }
            private set
            {
                hervorgehobene = value;
            }
        }

        public Selektion() : base()
        {
            // Both lists start empty and are never replaced, because the setters are private and
            // only used here. The Contains and Count calls elsewhere therefore never see null.
            fehlerlaenge = Einstellungen.Programm.EigenschaftenListe.EigenschaftenString[IConst.EO_FEHLER_LAENGE];
            Selektierte = new List<ObjektID>();
            Hervorgehobene = new List<ObjektID>();
        }

        /// <summary>
        /// Full reset. It closes the grip context menu input if it is open, clears the grip context
        /// menu, and unhighlights every highlighted-only object. It then unhighlights the selected
        /// objects, removes their grips and empties the selection. Both lists end up empty even
        /// when single unhighlights fail.
        /// </summary>
        public void Lösche()
        {
            BearbeitungsModus bearbeitungsmodus = CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus;
            if (bearbeitungsmodus.ObjektGriffKontextMenüEingabe != null)
            {
                bearbeitungsmodus.ObjektGriffKontextMenüEingabe.Schliesse();
            }
            bearbeitungsmodus.ObjektGriffKontextMenü?.Lösche();
            HebeObjekteNichtHervorAlle();
            EntferneSelektierteObjekteAusListe();
        }

        /// <summary>
        /// Refreshes grips for the given objects, invalidates the helper device so its overlay
        /// repaints, then does a minimal redraw. The grip manager and helper device are skipped
        /// while they are not yet created.
        /// </summary>
        public void Aktualisiere(List<ObjektID> selektierte)
        {
            if (CADengineService.GibSingleton().GripManager != null)
            {
                CADengineService.GibSingleton().GripManager.AktualisiereGriffe(selektierte);
            }
            if (CADengineService.GibSingleton().HelperDevice != null)
            {
                CADengineService.GibSingleton().HelperDevice.Invalidate();
            }
            Zeichnung.AktualisiereMinimal();
        }

        /// <summary>
        /// Counterpart of Aktualisiere for deselection: it deletes the grips of the given objects
        /// instead of updating them, then repaints the same way.
        /// </summary>
        public void AktualisiereEntfernteGriffe(List<ObjektID> objekteOhneGriffe)
        {
            if (CADengineService.GibSingleton().GripManager != null)
            {
                CADengineService.GibSingleton().GripManager.LöscheGriffe(objekteOhneGriffe);
            }
            if (CADengineService.GibSingleton().HelperDevice != null)
            {
                CADengineService.GibSingleton().HelperDevice.Invalidate();
            }
            Zeichnung.AktualisiereMinimal();
        }

        public int GibAnzahl()
        {
            return Selektierte.Count;
        }

        /// <summary>
        /// Returns the first selected object only when one or two objects are selected, and turns
        /// an invalid first entry into a null ID. An empty selection also yields a null ID. Three
        /// or more selected objects return the default-constructed ObjektID unchanged.
        /// </summary>
        public ObjektID GibEins()
        {
            ObjektID objektID = new ObjektID();
            if (!Selektierte.IsNullOrEmpty())
            {
                int count = Selektierte.Count;
                if (count == 1 || count == 2)
                {
                    objektID = Selektierte[0];
                    if (!objektID.IstGueltig)
                    {
                        objektID.SetzeNull();
                    }
                }
            }
            else
            {
                objektID.SetzeNull();
            }
            return objektID;
        }

        /// <summary>
        /// Returns the live selection list rather than a copy, so a caller that changes it changes
        /// the selection directly.
        /// </summary>
        public List<ObjektID> GibAlle()
        {
            return Selektierte;
        }

        public List<ObjektID> GibBlöcke()
        {
            return Selektierte.Where(Block.IstBlock).ToList();
        }

        /// <summary>
        /// The loop always ends after one pass, because either the selection is non-empty or flag2
        /// is set. It returns Selektierte[0] when something is selected and the default-constructed
        /// ObjektID otherwise. The type argument and the prompt text do not affect the result.
        /// </summary>
        public ObjektID WaehleEins<T>(string aufforderungsText)
        {
            ObjektID objektID = new ObjektID();
            bool flag = false;
            bool flag2 = false;
            do
            {
                flag = Selektierte.Count > 0;
                if (flag)
                {
                    objektID = Selektierte[0];
                }
                else
                {
                    flag2 = true;
                }
            }
            while (!flag && !flag2);
            return objektID;
        }

        public ObjektID WaehleEinenAttributblock()
        {
            return WaehleEins<BlockReference>(Lokalisierer.GibSingleton().LokalisiereText(Constant.ATTRIBUT_BLOECKE));
        }

        public ObjektID WaehleEineFlaeche()
        {
            return WaehleEins<Curve>(Lokalisierer.GibSingleton().LokalisiereText(Constant.FLAECHE_AUSWAEHLEN));
        }

        /// <summary>
        /// With hervorheben set, the object is only highlighted: it gets no grips and does not join
        /// the selection. Otherwise it is unhighlighted and also deselected, and each of those
        /// steps redraws on its own.
        /// </summary>
        public void WaehleEinElementOhneGriffe(ObjektID objektId, bool hervorheben)
        {
            if (hervorheben)
            {
                HebeObjektHervor(objektId, true);
                return;
            }
            HebeObjektNichtHervor(objektId, true);
            SelektiereObjektNicht(objektId, true);
        }

        public void WaehleEinElement(ObjektID objektId)
        {
            SelektiereObjekt(objektId, true);
        }

        public void WaehleElemente(List<ObjektID> zuWaehlendeObjekteIDs)
        {
            SelektiereObjekte(zuWaehlendeObjekteIDs);
        }

        public void WaehleKeins()
        {
            Lösche();
        }

        /// <summary>
        /// Appends to the two given lists without clearing them. Blocks are tested first, so an
        /// object that is both a block and a surface lands only in the block list. Objects that are
        /// neither are dropped.
        /// </summary>
        public void Trenne(List<ObjektID> selektierteObjekte, ref List<ObjektID> selektierteAttributbloecke, ref List<ObjektID> selektierteFlaechen)
        {
            foreach (ObjektID objektID in selektierteObjekte)
            {
                if (Block.IstBlock(objektID))
                {
                    selektierteAttributbloecke.Add(objektID);
                }
                else if (Flaeche.IstFlaeche(objektID))
                {
                    selektierteFlaechen.Add(objektID);
                }
            }
        }

        /// <summary>
        /// Gate used by every highlight change and by the area searches. It rejects null IDs,
        /// erased objects and objects on locked layers.
        /// </summary>
        public static bool IstSelektierbar(ObjektID objektID)
        {
            return !objektID.IstNull && !objektID.IstGelöscht && !Objekt.IstAufGesperrtemLayer(objektID);
        }

        /// <summary>
        /// A button is a block whose name equals Constant.SCHALTFLAECHE.
        /// </summary>
        public static bool IstSchaltfläche(ObjektID objektID)
        {
            return Block.IstBlock(objektID) && Block.GibName(objektID) == Constant.SCHALTFLAECHE;
        }

        /// <summary>
        /// True only for a button block whose SCHALTFLAECHE_AN attribute exists and has content
        /// equal to Constant.EINS. A missing or empty attribute counts as off.
        /// </summary>
        public static bool IstSchaltflächeAn(ObjektID objektID)
        {
            if (IstSchaltfläche(objektID))
            {
                Wert attribut = Block.GibAttribut(objektID, Constant.SCHALTFLAECHE_AN);
                if (attribut != null && !string.IsNullOrEmpty(attribut.Inhalt) && attribut.Inhalt == Constant.EINS)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enumerable.Reverse enumerates a buffered copy, so removing from the list inside the loop
        /// does not break the enumerator. The static call is needed because List&lt;T&gt;.Reverse
        /// would reverse the list in place and return nothing.
        /// </summary>
        public static void EntferneNichtSelektierbare(ref List<ObjektID> objekte)
        {
            foreach (ObjektID objektID in Enumerable.Reverse(objekte))
            {
                if (!IstSelektierbar(objektID))
                {
                    objekte.Remove(objektID);
                }
            }
        }

        /// <summary>
        /// Same copy-then-remove pattern as EntferneNichtSelektierbare, dropping every entry that
        /// is already in the selection.
        /// </summary>
        public void EntferneSelektierte(ref List<ObjektID> objekte)
        {
            foreach (ObjektID objektID in Enumerable.Reverse(objekte))
            {
                if (Selektierte.Contains(objektID))
                {
                    objekte.Remove(objektID);
                }
            }
        }

        /// <summary>
        /// Whenever Toleranz is positive, x1 is greater than x2 here, so the area search runs in
        /// crossing mode and also catches objects that only touch the pick square.
        /// </summary>
        public List<ObjektID> FindeSelektierbareUnselektierteObjekteAnPos(int x, int y)
        {
            return FindeSelektierbareUnselektierteObjekteInBereich(x + Toleranz, y + Toleranz, x - Toleranz, y - Toleranz);
        }

        public List<ObjektID> FindeSelektierbareUnselektierteObjekteInBereich(int x1, int y1, int x2, int y2)
        {
            List<ObjektID> objektIDs = FindeSelektierbareObjekteInBereich(x1, y1, x2, y2);
            EntferneSelektierte(ref objektIDs);
            return objektIDs;
        }

        /// <summary>
        /// Without tolerance the square is fixed at one unit on each side of the point. Both
        /// branches pass the larger corner first and so pick in crossing mode.
        /// </summary>
        public List<ObjektID> FindeSelektierbareObjekteAnPos(int x, int y, bool tolerant = true)
        {
            if (tolerant)
            {
                return FindeSelektierbareObjekteInBereich(x + Toleranz, y + Toleranz, x - Toleranz, y - Toleranz);
            }
            return FindeSelektierbareObjekteInBereich(x + 1, y + 1, x - 1, y - 1);
        }

        /// <summary>
        /// Picks in the helper device's active view using the rectangle spanned by two corners.
        /// When x1 &lt; x2, window mode is used; otherwise crossing mode. The reactor collects the
        /// hits into objectIdCollection and is given the database's current space ID, and the view
        /// is disposed after the pick. The results are filtered through IstSelektierbar, but
        /// objects that are already selected are kept.
        /// </summary>
        public List<ObjektID> FindeSelektierbareObjekteInBereich(int x1, int y1, int x2, int y2)
        {
            ObjectIdCollection objectIdCollection = new ObjectIdCollection();
            using (View activeView = CADengineService.GibSingleton().HelperDevice.ActiveView)
            {
                activeView.Select(new Point2dCollection(new[]
                {
                    new Point2d(x1, y1),
                    new Point2d(x2, y2)
                }), new SelectionReaktorCollection(objectIdCollection, CADengineService.GibSingleton().DataBase.CurrentSpaceId), (x1 < x2) ? SelectionMode.Window : SelectionMode.Crossing);
            }
            List<ObjektID> objektIDs = ObjektID.Konvertiere(objectIdCollection);
            EntferneNichtSelektierbare(ref objektIDs);
            return objektIDs;
        }

        /// <summary>
        /// Picks around a cursor position and selects every hit. The returned list includes objects
        /// that were already selected.
        /// </summary>
        public List<ObjektID> SelektiereObjekteAnPos(int x, int y)
        {
            return SelektiereObjekteInBereich(x + Toleranz, y + Toleranz, x - Toleranz, y - Toleranz);
        }

        /// <summary>
        /// Adds to the selection rather than replacing it, so previously selected objects remain
        /// selected.
        /// </summary>
        public List<ObjektID> SelektiereObjekteInBereich(int x1, int y1, int x2, int y2)
        {
            List<ObjektID> objektIDs = FindeSelektierbareObjekteInBereich(x1, y1, x2, y2);
            SelektiereObjekte(objektIDs);
            return objektIDs;
        }

        /// <summary>
        /// Selects each object without a redraw per object, then refreshes grips once for the whole
        /// input list. The property panel receives the full selection. Edit mode is notified with
        /// the types and IDs of the input list only, including entries that were already selected
        /// or failed to highlight.
        /// </summary>
        public void SelektiereObjekte(List<ObjektID> objekte)
        {
            foreach (ObjektID objektId in objekte)
            {
                SelektiereObjekt(objektId, false);
            }
            Aktualisiere(objekte);
            CADeditorForm.Eigenschaft.ZeigeAn(Selektierte);
            List<Elementtyp> list = new List<Elementtyp>();
            foreach (ObjektID o in objekte)
            {
                Elementtyp t;
                Objekt.GibTyp(o, out t);
                list.Add(t);
            }
            BearbeitungsModus.AuswahlGeändert(list);
            BearbeitungsModus.AuswahlGeändertIds(objekte);
        }

        /// <summary>
        /// Deselects the given objects only while something is selected. Grip removal, the property
        /// refresh and the edit-mode notification always run, and edit mode gets an empty type list
        /// plus the IDs still selected.
        /// </summary>
        public void SelektiereObjekteNicht(List<ObjektID> objekte)
        {
            if (Selektierte.Count > 0)
            {
                foreach (ObjektID objektId in objekte)
                {
                    SelektiereObjektNicht(objektId, false);
                }
            }
            AktualisiereEntfernteGriffe(objekte);
            CADeditorForm.Eigenschaft.ZeigeAn(Selektierte);
            BearbeitungsModus.AuswahlGeändert(new List<Elementtyp>());
            BearbeitungsModus.AuswahlGeändertIds(Selektierte);
        }

        /// <summary>
        /// Unhighlights every selected object and logs once if any of them failed. It removes their
        /// grips and then clears the list regardless of failures. Grips must be removed before
        /// Clear, because the same list instance is what gets passed to the grip manager.
        /// </summary>
        private void EntferneSelektierteObjekteAusListe()
        {
            if (Selektierte.Count > 0)
            {
                bool flag = true;
                foreach (ObjektID objektId in Selektierte)
                {
                    if (!AendereHervorhebung(objektId, false))
                    {
                        flag = false;
                    }
                }
                if (!flag)
                {
                    Fehler.Info(Constant.NICHT_ALLE_OBJEKTE_ENTFERNT);
                }
                AktualisiereEntfernteGriffe(Selektierte);
                Selektierte.Clear();
                CADeditorForm.Eigenschaft.ZeigeAn(Selektierte);
            }
        }

        /// <summary>
        /// An object that is already highlighted is moved out of Hervorgehobene without calling
        /// highlight again. Any other object must highlight successfully, so unselectable objects
        /// never enter the selection. Redraw and property display run only when
        /// aktualisiereZeichnung is true; SelektiereObjekte turns this off to batch them.
        /// </summary>
        public void SelektiereObjekt(ObjektID objektId, bool aktualisiereZeichnung = true)
        {
            if (!Selektierte.Contains(objektId))
            {
                bool flag = false;
                if (Hervorgehobene.Contains(objektId))
                {
                    Hervorgehobene.Remove(objektId);
                    flag = true;
                }
                else
                {
                    flag = AendereHervorhebung(objektId, true);
                }
                if (flag)
                {
                    Selektierte.Add(objektId);
                    if (aktualisiereZeichnung)
                    {
                        Aktualisiere(new List<ObjektID>
                        {
                            objektId
                        });
                        CADeditorForm.Eigenschaft.ZeigeAn(Selektierte);
                    }
                }
            }
        }

        /// <summary>
        /// The object leaves the selection only when unhighlighting succeeds. If that fails, it
        /// stays in Selektierte.
        /// </summary>
        public void SelektiereObjektNicht(ObjektID objektId, bool aktualisiereZeichnung = true)
        {
            if (Selektierte.Contains(objektId) && AendereHervorhebung(objektId, false))
            {
                Selektierte.Remove(objektId);
                if (aktualisiereZeichnung)
                {
                    AktualisiereEntfernteGriffe(new List<ObjektID>
                    {
                        objektId
                    });
                    CADeditorForm.Eigenschaft.ZeigeAn(Selektierte);
                }
            }
        }

        /// <summary>
        /// Clears the list even when some unhighlights fail, logging one info message for all
        /// failures. It redraws only when there was something to clear.
        /// </summary>
        public void HebeObjekteNichtHervorAlle()
        {
            if (Hervorgehobene.Count > 0)
            {
                bool flag = true;
                foreach (ObjektID objektId in Hervorgehobene)
                {
                    if (!AendereHervorhebung(objektId, false))
                    {
                        flag = false;
                    }
                }
                if (!flag)
                {
                    Fehler.Info(Constant.NICHT_ALLE_OBJEKTE_ENTFERNT);
                }
                Hervorgehobene.Clear();
                Zeichnung.AktualisiereMinimal();
            }
        }

        /// <summary>
        /// Walks a buffered reversed copy so entries can be removed during the loop. Objects in the
        /// exception list stay highlighted, and so do any whose unhighlight fails. The redraw runs
        /// even when nothing changed.
        /// </summary>
        public void HebeObjekteNichtHervorAlleAußer(List<ObjektID> ausnahmenliste)
        {
            if (Hervorgehobene.Count > 0)
            {
                foreach (ObjektID objektId in Enumerable.Reverse(Hervorgehobene))
                {
                    if (!ausnahmenliste.Contains(objektId) && AendereHervorhebung(objektId, false))
                    {
                        Hervorgehobene.Remove(objektId);
                    }
                }
            }
            Zeichnung.AktualisiereMinimal();
        }

        /// <summary>
        /// Each object is unhighlighted without its own redraw, and one minimal redraw follows.
        /// Objects that are not in Hervorgehobene are ignored.
        /// </summary>
        public void HebeObjekteNichtHervor(List<ObjektID> objekte)
        {
            if (Hervorgehobene.Count > 0)
            {
                foreach (ObjektID objektId in objekte)
                {
                    HebeObjektNichtHervor(objektId, false);
                }
            }
            Zeichnung.AktualisiereMinimal();
        }

        /// <summary>
        /// Highlights each object without a redraw per object and finishes with one minimal redraw.
        /// </summary>
        public void HebeObjekteHervor(List<ObjektID> objekte)
        {
            foreach (ObjektID objektId in objekte)
            {
                HebeObjektHervor(objektId, false);
            }
            Zeichnung.AktualisiereMinimal();
        }

        /// <summary>
        /// Skips objects that are already highlighted or selected, so an object never sits in both
        /// lists. It is added only when the highlight call succeeds.
        /// </summary>
        public void HebeObjektHervor(ObjektID objektId, bool aktualisiereZeichnung = true)
        {
            if (!Hervorgehobene.Contains(objektId) && !Selektierte.Contains(objektId) && AendereHervorhebung(objektId, true))
            {
                Hervorgehobene.Add(objektId);
                if (aktualisiereZeichnung)
                {
                    Zeichnung.AktualisiereMinimal();
                }
            }
        }

        public void HebeObjektNichtHervor(ObjektID objektId, bool aktualisiereZeichnung = true)
        {
            if (Hervorgehobene.Contains(objektId) && AendereHervorhebung(objektId, false))
            {
                Hervorgehobene.Remove(objektId);
                if (aktualisiereZeichnung)
                {
                    Zeichnung.AktualisiereMinimal();
                }
            }
        }

        /// <summary>
        /// Opens the entity for read inside a transaction and calls Highlight or Unhighlight,
        /// returning true only when that call ran. Unselectable IDs return false without touching
        /// the database. A WrongObjectType error returns false without logging; other Teigha and
        /// system exceptions are logged before returning false.
        /// </summary>
        private bool AendereHervorhebung(ObjektID objektId, bool wert)
        {
            bool flag = false;
            if (IstSelektierbar(objektId))
            {
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        Entity entity = transaction.GetObject(objektId.GibObjectID(), OpenMode.ForRead) as Entity;
                        if (entity != null && entity.IsReadEnabled)
                        {
                            if (wert)
                            {
                                entity.Highlight();
                            }
                            else
                            {
                                entity.Unhighlight();
                            }
                            flag = true;
                        }
                    }
                    catch (Teigha.Runtime.Exception ex)
                    {
                        if (ex.ErrorStatus != ErrorStatus.WrongObjectType)
                        {
                            Fehler.Info(Constant.EO_OBJEKT_VORHERIGE_HERVORHEBUNG_ENTFERNEN, ex, true);
                        }
                        flag = false;
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                        flag = false;
                    }
                }
            }
            return flag;
        }
    }
}

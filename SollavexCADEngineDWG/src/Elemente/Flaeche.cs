/*
 * Classifies drawing entities as closed areas and answers containment questions between points,
 * areas and block references in the working database. IsInsideCurve does the geometric test by
 * ray-casting with a parity count on one planar closed curve, and IstPunktInFlaeche wraps it in
 * its own transaction. The higher-level searches (area in area, area around a point, area around a
 * construction area) all reduce to that point test, using extents corners, attribute or centre
 * points. An area's role is an int type in its Xrecord. Links are stored as addresses: an area's
 * Xrecord points to its block or enclosing area, and a set Xrecord lists area and
 * construction-area addresses. SetzeFlaechenTyp keeps both sides of the construction-area link in
 * step.
 */
using System;
using System.Collections.Generic;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.Basis;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Sollavex.CAD.EngineDWG.Xrecordly;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Every method here is static and the class declares no fields, so the static helpers work
    /// purely on ids passed in and on Xrecords in the working database.
    /// </summary>
    internal class Flaeche : Objekt
    {
        #region Enumerationen
        /// <summary>
        /// The numeric values are stored in and read from the Xrecord as plain int and compared
        /// through an (int) cast, so renumbering a member would reinterpret areas already saved in
        /// drawings.
        /// </summary>
        public enum Flaechentyp
        {
            /// <summary>
            /// GibAlle_Flaechen assigns this value to an area that has neither an Xrecord nor a
            /// property set.
            /// </summary>
            NICHTBESTIMMT = 0,
            FLAECHE = 1,
            KONSTRUKTIONSFLAECHE = 2,
            SYMBOL = 3,
            SYMBOLMITREPRAESENTATIVERFLAECHE = 4,
        }

        #endregion

        #region Konstruktoren/Destruktoren

        public Flaeche()
        {
        }

        public Flaeche(ObjektID objektID)
            : base(objektID)
        {
        }

        #endregion

        #region Interne statische Hilfsmethoden

        /// <summary>
        /// Compares with a fixed absolute tolerance, not a relative one: 1.0 and 1.0 + 5e-12 are
        /// treated as equal, while 1.0 and 1.0 + 1e-10 are not, and the same fixed margin applies
        /// to very large coordinates.
        /// </summary>
        public static bool IstEtwaGleich(double vergleiche, double mit)
        {
            return Math.Abs(vergleiche - mit) <= 1.0E-11;
        }

        #endregion

        #region Statische öffentliche Hilfsmethoden

        /// <summary>
        /// An object counts as an area exactly when it is a Curve whose Closed flag is set; null,
        /// unreadable or non-curve objects such as block references give false.
        /// </summary>
        public static bool IstFlaeche(DBObject dbObject)
        {
            if (dbObject != null && dbObject.IsReadEnabled)
            {
                if ((dbObject is Curve) || (dbObject.GetType().IsSubclassOf(typeof(Curve))))
                {
                    return ((Curve)dbObject).Closed;
                }
            }

            return false;
        }

        /// <summary>
        /// Id-based variant that opens the object itself. A null reference or a null id returns
        /// false without starting a transaction, and any exception while opening is logged and also
        /// yields false.
        /// </summary>
        public static bool IstFlaeche( ObjektID objektId)
        {
            bool istFlaeche = false; 

            if (objektId != null && (!objektId.IstNull))
            {
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // This overload's two true arguments open the object even if it is erased
                        // or on a locked layer, so an erased closed curve is still classified as
                        // an area.
                        DBObject dbObject = transaction.GetObject(objektId.GibObjectID(), OpenMode.ForRead, true, true);

                        if (dbObject != null && dbObject.IsReadEnabled)
                        {
                            istFlaeche = IstFlaeche(dbObject);
                        }
                        else
                        {
                            Fehler.Info(Meldungen.obj_ObjektKeineLinieOderFlaeche101);
                        }

                        transaction.Commit();
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(Meldungen.img_UnableToOpenObject102 + (string)objektId, e, true);
                        transaction.Abort();
                    }
                }

            }

            return istFlaeche;
        }


        /// <summary>
        /// Prüft ob eine Fläche in einer Fläche ist
        /// 
        /// Für den Umschliessungstest werden die Eckpunkte der Ausmaße der Test-Fläche verwendet.
        /// Ist der dritte Parameter auf true gesetzt, wird nicht geprüft und false geliefert.
        /// </summary>
        public static bool IstFlaecheInFlaeche(ObjektID objektId, ObjektID umschliessendeId)
        {
            return IstFlaecheInFlaeche(objektId, umschliessendeId, false);
        }
        /// <summary>
        /// Each id is first resolved to a concrete area curve. For a block this is the area linked
        /// through the set Xrecord, else an area element inside the block, else the block itself; a
        /// plain closed curve is used as it is. Only the two corners of the tested area's extents
        /// are then checked against the enclosing area. Example: extents (0,0)-(10,5); if (0,0)
        /// lies inside, the result is true and (10,5) is never tested.
        /// </summary>
        public static bool IstFlaecheInFlaeche(ObjektID objektId, ObjektID umschliessendeId, bool allePunktePruefen)
        {
            ObjektID eineFlaecheID_FU = new ObjektID();
            ObjektID eineFlaecheID_UMFU = new ObjektID();
            // This variable is reused for both the tested and the enclosing side, so its value
            // from the first block lookup is overwritten by the second.
            ObjektID eineFlaecheID_Block = new ObjektID();
            Extents3d eineFlaecheAusmasse = new Extents3d();
            bool eineFlaecheInUmschliessenderFlaeche = false;
            bool pointMinInUmschliessenderFlaeche = false;
            bool pointMaxInUmschliessenderFlaeche = false;
            bool ok = false;
            bool punktInFlaecheImBlock = false;

            // ist Fläche oder Block keine Fläche, keine Prüfung
            if ((!objektId.IstNull) && (!umschliessendeId.IstNull))
            {
                // liegt eine Fläche im Block, die entsprechende ermitteln
                if (Block.IstBlock(objektId))
                {
                    eineFlaecheID_Block = GibVerbundeneFlaeche(objektId);

                    if (eineFlaecheID_Block.IstNull)
                    {
                        eineFlaecheID_FU = GibFlaecheImBlock(objektId);

                        if (!eineFlaecheID_FU.IstNull)
                        {
                            // Marks that the area is an element of the block, so its extents are
                            // taken through Block.GibTransformierteAusmasse together with the
                            // reference id instead of from the element alone.
                            punktInFlaecheImBlock = true;
                        }
                        else
                        {
                            // No area was found for the block, so the block reference itself
                            // stands in and its own extents are used.
                            eineFlaecheID_FU = objektId;
                        }
                    }
                    else
                    {
                        eineFlaecheID_FU = eineFlaecheID_Block;
                    }
                }
                else if (IstFlaeche(objektId))
                {
                    // An id that is neither a block nor a closed curve leaves this id null, which
                    // later skips the test and keeps the result false.
                    eineFlaecheID_FU = objektId;
                }

                // gleiches für die umfassende Fläche
                if (Block.IstBlock(umschliessendeId))
                {
                    eineFlaecheID_Block = GibVerbundeneFlaeche(umschliessendeId);

                    if (eineFlaecheID_Block.IstNull)
                    {
                        eineFlaecheID_UMFU = GibFlaecheImBlock(umschliessendeId);

                        if (eineFlaecheID_UMFU.IstNull)
                        {
                            eineFlaecheID_UMFU = umschliessendeId;
                        }
                    }
                    else
                    {
                        eineFlaecheID_UMFU = eineFlaecheID_Block;
                    }
                }
                else if (IstFlaeche(umschliessendeId))
                {
                    eineFlaecheID_UMFU = umschliessendeId;
                }

                // Both sides must have resolved to an id; otherwise no transaction is opened and
                // false is returned.
                if ((!eineFlaecheID_FU.IstNull) && (!eineFlaecheID_UMFU.IstNull) && allePunktePruefen == false)
                {
                    using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            Entity entity = transaction.GetObject(eineFlaecheID_FU.GibObjectID(), OpenMode.ForRead) as Entity;

                            // jetzt können wir die Rahmenpunkte bestimmen
                            if (entity != null && entity.IsReadEnabled)
                            {
                                // von der geprüften Fläche die umfassenden Punkte ermitteln
                                if (punktInFlaecheImBlock)
                                {
                                    // The id of the block reference is passed along with the
                                    // element so the extents reflect where that reference places
                                    // the element.
                                    ok = Block.GibTransformierteAusmasse(objektId, eineFlaecheID_FU, ref eineFlaecheAusmasse);
                                }
                                else
                                {
                                    ok = GibAusmasse(eineFlaecheID_FU, ref eineFlaecheAusmasse);
                                }

                                if (ok)
                                {
                                    // ist der erste Punkt nicht innerhalb der anderen Fläche, wird der zweite Punkt geprüft
                                    pointMinInUmschliessenderFlaeche = IstPunktInFlaeche(eineFlaecheID_UMFU, Punkt.GibPunkt(eineFlaecheAusmasse.MinPoint));

                                    if (!pointMinInUmschliessenderFlaeche)
                                    {
                                        pointMaxInUmschliessenderFlaeche = IstPunktInFlaeche(eineFlaecheID_UMFU, Punkt.GibPunkt(eineFlaecheAusmasse.MaxPoint));
                                    }
                                }
                                else
                                {
                                    Fehler.Info(Meldungen.img_ExtendsCurveNotRetrievable130);
                                }
                            }
                            else
                            {
                                Fehler.Info(Meldungen.img_DBObjectOrDBObjectInvalid150);
                            }

                            // One corner inside is enough, so an area that only partly overlaps
                            // the enclosing area still counts as inside it.
                            eineFlaecheInUmschliessenderFlaeche = pointMinInUmschliessenderFlaeche || pointMaxInUmschliessenderFlaeche;

                            transaction.Commit();
                        }
                        catch (System.Exception e)
                        {
                            // Any exception is logged and the transaction aborted; the result
                            // keeps whatever value was last assigned before the failure.
                            Fehler.Info(e, true);
                            transaction.Abort();
                        }
                    }
                }
            }

            return eineFlaecheInUmschliessenderFlaeche;
        }

        /// <summary>
        /// Sucht die erste Fläche, die einen bestimmten Punkt innerhalb hat.
        /// 
        /// Falls noch weitere innerhalb liegen, wird die kleinste geliefert
        /// </summary>
        /// <param name="ungebundeneFlaechenIDs">Lisete von Flächen in denen gesucht wird</param>
        /// <param name="einfuegeOderMittelPunkt">Punkt, für den die umfassende Fläche gesucht wird</param>
        /// <param name="flaechenId">gib die Fläche, die den Punkt und andere einschließen oder null, wenn nichts gefunden wurde</param>
        /// <param name="flaecheKleinsteId">gib die kleinste Fläche, die den Punkt einschließt oder null, wenn nichts gefunden wurde</param>
        /// <returns>true, wenn gefunden wurde, falls nicht false</returns>
        public static bool SucheFlaecheUmPunkt(List<ObjektID> ungebundeneFlaechenIDs, Punkt einfuegeOderMittelPunkt, 
            ref ObjektID flaechenId, ref ObjektID flaecheKleinsteId)
        {
            // Scans every candidate and keeps, among those that contain the point, the one with
            // the smallest area; both ref outputs receive that same id. Example: A with area 50
            // and B with 20 both contain the point, so both outputs become B. With equal areas the
            // earlier one in the list stays, because the comparison is strict. A candidate whose
            // area cannot be read is skipped. flaecheKleinsteId becomes null when nothing matches,
            // but flaechenId keeps the value the caller passed in.
            double flaeche = 0.0;
            bool gefunden = false;

            // The starting minimum sits far above realistic values, so the first containing area
            // whose size can be read always replaces it.
            double minimaleFlaeche = 1E+100;

            // gefundene Fläche auf null setzen
            flaecheKleinsteId = null;

            foreach (ObjektID ungebundeneFlaecheId in ungebundeneFlaechenIDs)
            {
                // ist der ermittelte Punkt innerhalb der Symbolfläche ?
                if (IstPunktInFlaeche(ungebundeneFlaecheId, einfuegeOderMittelPunkt))
                {
                    if (Objekt.GibFlaeche(ungebundeneFlaecheId, ref flaeche) && (flaeche < minimaleFlaeche))
                    {
                        gefunden = true;
                        minimaleFlaeche = flaeche;
                        flaechenId = ungebundeneFlaecheId;
                        flaecheKleinsteId = ungebundeneFlaecheId;
                    }
                }
            }

            return gefunden;
        }
        
        /// <summary>
        /// für eine Liste von Block-Referenzen IDs wird veruscht, eine Zone zu finden
        /// </summary>
        /// <param name="flaechenId">Liste der Zonen IDs, die gefunden wurden (Startzone ist gesetzt wenn eine Zone gefunden wurde</param>
        /// <param name="blockReferenzId">Liste der Block-Referenzen</param>
        public static void SucheFlaechenUmAttributeUndBlockreferenzen(ref List<ObjektID> flaechenId, ref List<ObjektID> blockReferenzId, string blockName, string attributeName)
        {
            // Clears both lists, then for each reference of the named block takes the named
            // attribute's position, or the reference's centre when the attribute is absent. It
            // looks up the smallest drawing area around that point and appends the reference and
            // the area at the same index of the two lists. A matched area is removed from the
            // candidates, so each area is paired with at most one reference, and earlier
            // references in the lookup order win.
            Zeichnung eineZeichnung = new Zeichnung();
            ObjektID kleinsteZonenID = new ObjektID();
            Punkt attributeDerBlockReferenzPunkt = new Punkt(0.0, 0.0, 0.0);

            // erst den Block und die Zonen leeren
            flaechenId.Clear();
            blockReferenzId.Clear();

            // dann den Block holen
            List<ObjektID> blockReferenzenNArt = Block.GibAlleBlockReferenzenIDs(blockName);

            if (blockReferenzenNArt.Count > 0)
            {
                // References that lie in no area are simply left out, so the output lists can be
                // shorter than this count.
                int anzahlSymbole = blockReferenzenNArt.Count;

                // jetzt alle Zonen holen
                List<ObjektID> startZonenIDs = eineZeichnung.GibAlle_Flaechen();

                // jetzt für jede Blockreferenz prüfen, ob sie in einer Zone ist
                for (int i = 0; i < anzahlSymbole; i++)
                {
                    ObjektID blockReferenzID = blockReferenzenNArt[i];

                    // falls Attribute vorhanden sind, die Attribut-Position verwenden
                    ObjektID attributID = Block.GibAttributID(blockReferenzID, attributeName);

                    if ((!attributID.IstNull))
                    {
                        attributeDerBlockReferenzPunkt = Attribut.GibPosition(attributID);
                    }
                    else
                    {
                        Objekt.GibMittelpunkt(blockReferenzID, ref attributeDerBlockReferenzPunkt);
                    }

                    // prüfen ob das Symbol in einer Fläche ist
                    ObjektID flaechenID = new ObjektID();

                    if (SucheFlaecheUmPunkt(startZonenIDs, attributeDerBlockReferenzPunkt, ref flaechenID, ref kleinsteZonenID))
                    {
                        blockReferenzId.Add(blockReferenzID);
                        flaechenId.Add(flaechenID);

                        // Removing the matched area means a later reference inside the same area
                        // falls through to the next larger enclosing area, or to none at all.
                        if (kleinsteZonenID != null)
                        {
                            startZonenIDs.Remove( kleinsteZonenID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prüft, ob der Block eine Fläche im Block hat
        /// </summary>
        public static bool IstMitBlock(ObjektID objektId)
        {
            // True only for a closed curve with an area Xrecord whose stored address resolves to
            // something that Block.IstBlock accepts as a block.
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();

            if (IstFlaeche(objektId) && eineFlaeche.GibtEsXrecordFuerObjekt(objektId))
            {
                ObjektID blockId = GibVerbundenenAttributBlock(objektId);

                if (!blockId.IstNull)
                {
                    return Block.IstBlock(blockId);
                }
            }

            return false;
        }

        public static bool IstMitEigenschaftsatz(ObjektID objektId)
        {
            // The property-set check is made only when the host reports
            // CADprogramm.Typ.AUTOCAD_ADT; on any other host the result is always false, even for
            // a closed curve.
            CADprogramm programm = new CADprogramm();
            XrecordBasis eineZonenBasis = new XrecordBasis();
            bool istAdtFlaecheMitAttribut = false;

            if (programm.GibTyp() == CADprogramm.Typ.AUTOCAD_ADT && IstFlaeche(objektId))
            {
                istAdtFlaecheMitAttribut = eineZonenBasis.GibtEsXrecordFuerObjekt(objektId, EngineDWG.Meldungen.adt_FlaecheMitEigenschaften134);
            }

            return istAdtFlaecheMitAttribut;
        }

        /// <summary>
        /// True only when the closed curve's Xrecord stores an address that itself resolves to a
        /// closed curve, which is how an area linked to another area is recognised.
        /// </summary>
        public static bool IstMitFlaeche(ObjektID objektId)
        {
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();

            if (IstFlaeche(objektId) && eineFlaeche.GibtEsXrecordFuerObjekt(objektId))
            {
                ObjektID flaecheId = (ObjektID)eineFlaeche.GibAdresseMengeOderFlaeche(objektId);

                if (!flaecheId.IstNull)
                {
                    return IstFlaeche(flaecheId);
                }
            }

            return false;
        }


        /// <summary>
        /// Prüft, ob eine Zone eine Konstruktionszone ist, dazu muss der XRecord die Adresse auf die Menge haben
        /// </summary>
        public static bool IstKonstruktionsflaeche(ObjektID objektId)
        {
            // Requires both conditions: the stored address must point to an area, and the stored
            // type must be KONSTRUKTIONSFLAECHE. A type of 2 whose link points to a non-area
            // therefore gives false.
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();

            return IstMitFlaeche( objektId) && eineFlaeche.GibFlaechenTyp(objektId) == (int)Elemente.Flaeche.Flaechentyp.KONSTRUKTIONSFLAECHE;
        }

        /// <summary>
        /// Prüft, ob irgendeine Fläche die Konstruktionsfläche einschließt, fall dem so ist ist der Rückgabewert true
        /// 
        /// Ansonsten wird false geliefert
        /// </summary>
        public static bool IstFlaecheUmKonstruktionsflaeche(ObjektID konstruktionsflaecheId)
        {
            // Uses the area address stored on the construction area and then re-checks the
            // geometry, so a stored link whose area no longer contains the construction area's
            // centre gives false.
            return IstFlaecheUmKonstruktionsflaeche(GibFlaecheUmKonstruktionsflaeche(konstruktionsflaecheId), konstruktionsflaecheId);
        }

        /// <summary>
        /// Takes the construction area's centre point and tests it against the given area. A null
        /// area id or a centre that cannot be obtained gives false.
        /// </summary>
        public static bool IstFlaecheUmKonstruktionsflaeche(ObjektID flaecheId, ObjektID konstruktionsflaecheId)
        {
            Punkt punkt = new Punkt(0.0, 0.0, 0.0);
            bool liegtFlaecheUmKonstruktionsflaeche = false;

            if (!flaecheId.IstNull)
            {
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    // IstPunktInFlaeche opens its own transaction, which here runs nested inside
                    // this outer one.
                    if (Objekt.GibMittelpunkt(konstruktionsflaecheId, ref punkt))
                    {
                        liegtFlaecheUmKonstruktionsflaeche = IstPunktInFlaeche(flaecheId, punkt);
                    }
                    transaction.Commit();
                }
            }

            return liegtFlaecheUmKonstruktionsflaeche;
        }

        #region Flaechen besorgen

        /// <summary>
        /// Liest die Zonenblatt-Zonen aus und erstellt die zugehörige Liste
        /// </summary>
        public static void GibAlle_Flaechen(Flaeche.Flaechentyp flaechenTyp, ref List<ObjektID> ungebundeneFlaechenIDs, Dictionary<ObjektID, ObjektID> flaechenImBlockIDs)
        {
            // Has two outputs. Free areas whose effective type equals flaechenTyp are appended to
            // the list, which is not cleared first. Areas inside block references are added to the
            // dictionary, keyed by area id with the owning block reference as value. A property
            // set overrides the Xrecord type with FLAECHE, so an area with Xrecord type 2 and a
            // property set is treated as type 1.
            Zeichnung eineZeichnung = new Zeichnung();
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();

            // This value is reset for each area. An area without a record and without a
            // property set gets NICHTBESTIMMT (0).
            int xhFlaechenTyp = 0; // Zonenart der aktuellen Fläche aus dem X-Record

            foreach (ObjektID flaechenId in eineZeichnung.GibAlle_Flaechen())
            {
                xhFlaechenTyp = (int)Flaechentyp.NICHTBESTIMMT;
                if (eineFlaeche.GibtEsXrecordFuerObjekt(flaechenId))
                {
                    xhFlaechenTyp = eineFlaeche.GibFlaechenTyp(flaechenId);
                }
                if (IstMitEigenschaftsatz(flaechenId))
                {
                    xhFlaechenTyp = (int)Flaechentyp.FLAECHE;
                }

                if (xhFlaechenTyp == (int)flaechenTyp)
                {
                    ungebundeneFlaechenIDs.Add(flaechenId);
                }
            }

            foreach (ObjektID blockReferenzId in Block.GibAlleBlockReferenzenIDs())
            {
                foreach (ObjektID flaecheId in GibFlaechenImBlock(blockReferenzId, flaechenTyp))
                {
                    // Dictionary.Add throws when the same area id is returned for two different
                    // block references, or when the dictionary already held that key on entry.
                    flaechenImBlockIDs.Add(flaecheId, blockReferenzId);
                }
            }
        }

        /// <summary>
        /// Finde die umschließende Fläche um die angegebene Fläche
        /// </summary>
        public static ObjektID GibFlaecheUmFlaeche(ObjektID objektId, List<ObjektID> alleUmschliessendeDerZeichnung)
        {
            // Convenience overload that always uses the corner test, that is allePunktePruefen set
            // to false.
            return GibFlaecheUmFlaeche(objektId, alleUmschliessendeDerZeichnung, false);
        }
        /// <summary>
        /// Returns the first candidate in list order that encloses the area, not the smallest one.
        /// With allePunktePruefen true no candidate ever matches, so the nulled id is returned.
        /// </summary>
        public static ObjektID GibFlaecheUmFlaeche(ObjektID objektId, List<ObjektID> alleUmschliessendeDerZeichnung, 
            bool allePunktePruefen)
        {
            ObjektID umschliessendeId = new ObjektID();
            umschliessendeId.SetzeNull();

            foreach (ObjektID umfassendeId in alleUmschliessendeDerZeichnung)
            {
                if (IstFlaecheInFlaeche(objektId, umfassendeId, allePunktePruefen))
                {
                    umschliessendeId = umfassendeId;
                    break;
                }
            }

            return umschliessendeId;
        }


        /// <summary>
        /// Liefert die umschließende Fäche bezogen auf die angegebene Konstruktionsfläche
        /// 
        /// Wenn keine Fläche gefunden wird, wird null zurück geliefert
        /// </summary>
        public static ObjektID GibFlaecheUmKonstruktionsflaeche(ObjektID konstruktionsflaecheId)
        {
            // The stored address is returned only when the object qualifies as a construction
            // area; otherwise the caller gets a freshly constructed ObjektID.
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();
            ObjektID flaechenId = new ObjektID();

            if (IstKonstruktionsflaeche(konstruktionsflaecheId))
            {
                flaechenId = (ObjektID)eineFlaeche.GibAdresseMengeOderFlaeche(konstruktionsflaecheId);
            }

            return flaechenId;
        }

        /// <summary>
        /// Liefert die Menge bezogen auf die angegebene Konstruktionsfläche
        /// 
        /// Wenn keine Fläche gefunden wird, wird null zurück geliefert
        /// </summary>
        public static ObjektID GibMengeUndFlaecheUmKonstruktionsflaeche(ObjektID konstruktionsflaecheId, ref ObjektID flaechenId)
        {
            // Follows the construction area to its enclosing area and from there to the set. For a
            // block-linked area it is the address stored on the area; for an area with a property
            // set it is the area itself. In all other cases the set stays null.
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();
            ObjektID mengeId = new ObjektID();
            mengeId.SetzeNull();

            // The output area is reset before any check, so a caller never sees a value left over
            // from an earlier call.
            flaechenId = (ObjektID)"";

            if (IstKonstruktionsflaeche(konstruktionsflaecheId))
            {
                flaechenId = (ObjektID)eineFlaeche.GibAdresseMengeOderFlaeche(konstruktionsflaecheId);

                if (!flaechenId.IstNull)
                {
                    if (IstMitBlock(flaechenId))
                    {
                        mengeId = (ObjektID)eineFlaeche.GibAdresseMengeOderFlaeche(flaechenId);
                    }
                    else if (IstMitEigenschaftsatz(flaechenId))
                    {
                        mengeId = flaechenId;
                    }
                }
            }

            return mengeId;
        }

        /// <summary>
        /// Hole die Fläche, die mit einem Block verbunden ist,
        /// 
        /// oder null, wenn nicht vorhanden
        /// </summary>
        public static ObjektID GibVerbundeneFlaeche(ObjektID attributblockId)
        {
            // Reads the area addresses listed in the block's set Xrecord; only the first is used
            // when several are stored.
            XrecordMenge eineMenge = new XrecordMenge();
            List<string> flaechenAdressen = null;

            if (eineMenge.GibtEsXrecordFuerObjekt(attributblockId, XrecordMenge.Schluessel.AdressenFlaechen))
            {
                flaechenAdressen = eineMenge.GibAdressenFlaechen(attributblockId, false);
            }

            return (ObjektID)((flaechenAdressen != null) && (flaechenAdressen.Count > 0) ? flaechenAdressen[0] : "");
        }


        /// <summary>
        /// Holt die zur Fläche gehörenden Block/Attributblock
        /// 
        /// Ansonsten wird null geliefert
        /// </summary>
        public static ObjektID GibVerbundenenAttributBlock(ObjektID flaecheId)
        {
            // Returns the stored address without checking that it is a block; IstMitBlock adds
            // that check.
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();

            return (ObjektID)eineFlaeche.GibAdresseMengeOderFlaeche(flaecheId);
        }

        /// <summary>
        /// Sucht die zum Attribut gehörende Fläche im Block
        /// </summary>
        public static ObjektID GibFlaecheImBlock(ObjektID par_BlockReferenzID)
        {
            // Returns the first closed-curve element in the block whose stored type is FLAECHE or
            // SYMBOLMITREPRAESENTATIVERFLAECHE; elements of any other type are passed over.
            ObjektID eineFlaecheID = new ObjektID();
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();
            eineFlaecheID.SetzeNull();

            foreach (ObjektID eineBlockelementeId in Block.GibElemente(par_BlockReferenzID))
            {
                if (IstFlaeche(eineBlockelementeId))
                {
                    int FlaechenTyp = eineFlaeche.GibFlaechenTyp(eineBlockelementeId);

                    // Die Zone kann als Arbeitszone oder als Zone mit repräsentativer Fläche vorhanden sein
                    if ((FlaechenTyp == (int)Flaechentyp.FLAECHE) ||
                        (FlaechenTyp == (int)Flaechentyp.SYMBOLMITREPRAESENTATIVERFLAECHE))
                    {
                        eineFlaecheID = eineBlockelementeId;

                        if (!eineFlaecheID.IstNull)
                        {
                            break;
                        }
                    }
                }
            }

            return eineFlaecheID;
        }

        /// <summary>
        /// Ermittelt eine Liste von Flächen-IDs, die im Block liegen... üblicherweise gibt es nur eine Fläche
        /// </summary>
        public static List<ObjektID> GibFlaechenImBlock(ObjektID blockReferenceId, Flaechentyp par_eFlaechenTyp)
        {
            // Because of the break, the list holds at most one element, the first closed curve of
            // the requested type, and it is empty when there is none.
            List<ObjektID> flaechen = new List<ObjektID>();

            XrecordFlaeche eineFlaeche = new XrecordFlaeche();

            foreach (ObjektID blockElementId in Block.GibElemente(blockReferenceId))
            {
                if (IstFlaeche(blockElementId) && eineFlaeche.GibFlaechenTyp(blockElementId) == (int)par_eFlaechenTyp)
                {
                    flaechen.Add(blockElementId);
                    break;
                }
            }

            return flaechen;
        }

        /// <summary>
        /// Untyped variant: takes the first closed-curve element whatever its stored type, again at
        /// most one.
        /// </summary>
        public static List<ObjektID> GibFlaechenImBlock(ObjektID blockReferenceId)
        {
            List<ObjektID> flaechen = new List<ObjektID>();

            foreach (ObjektID blockElementId in Block.GibElemente(blockReferenceId))
            {
                if (IstFlaeche(blockElementId))
                {
                    flaechen.Add(blockElementId);
                    break;
                }
            }

            return flaechen;
        }
        #endregion

        /// <summary>
        /// Reads the old type before writing the new one, since the old value decides whether an
        /// existing registration must be removed. When the new type is KONSTRUKTIONSFLAECHE, the
        /// enclosing area is searched, its address is stored on the construction area, and the
        /// construction area is registered on the set owner. When an area that was a construction
        /// area gets any other type, its registration is removed.
        /// </summary>
        public static void SetzeFlaechenTyp( ObjektID par_FlaecheID, int par_nFlaechentyp)
        {
            XrecordFlaeche eineFlaeche = new XrecordFlaeche();
            XrecordMenge eineMenge = new XrecordMenge();
            ObjektID attributblockID = new ObjektID();
            ObjektID MengeID = new ObjektID();
            ObjektID vorhandeneFlaecheId = new ObjektID();
            ObjektID xhMengeId = new ObjektID();
            bool xrecordGesetzt = false;

            int nVorhandenerFlaechentyp = eineFlaeche.GibFlaechenTyp(par_FlaecheID);
            eineFlaeche.SetzeFlaechenTyp(par_FlaecheID, par_nFlaechentyp);

            // Konstruktionsfläche gehört zur Fläche
            if (par_nFlaechentyp == (int)Flaechentyp.KONSTRUKTIONSFLAECHE)
            {
                // Despite its name this is just the construction area's own id.
                ObjektID eigenschaftsatzId = par_FlaecheID;
                SucheFlaecheUmKonstruktionsFlaeche( eigenschaftsatzId, ref vorhandeneFlaecheId, ref xhMengeId);

                if (!vorhandeneFlaecheId.IstNull)
                {
                    // Storing the enclosing area's address here is what IstKonstruktionsflaeche
                    // later relies on, since it requires this address to resolve to an area.
                    MengeID = vorhandeneFlaecheId;
                    eineFlaeche.SetzeAdresseMengeOderFlaeche(eigenschaftsatzId, MengeID);

                    if (!xhMengeId.IstNull)
                    {
                        // A non-null block id from the search means the enclosing area is an
                        // element of that block reference, so the reference owns the set.
                        attributblockID = xhMengeId;
                    }
                    else
                    {
                        // weil in der Fläche kann sowohl Block- als auch Eigenschaftensatz gespeichert sein
                        if (IstMitBlock(vorhandeneFlaecheId))
                        {
                            attributblockID = GibVerbundenenAttributBlock(vorhandeneFlaecheId);
                        }
                        else if (IstMitEigenschaftsatz(vorhandeneFlaecheId))
                        {
                            attributblockID = vorhandeneFlaecheId;
                        }
                    }

                    if (!attributblockID.IstNull)
                    {
                        eineMenge.FuegeHinzuAdresseKonstruktionsFlaeche(attributblockID, eigenschaftsatzId);
                        xrecordGesetzt = true;
                    }
                }
            }
            // war vorher Konstruktionsfläche, Zuordnung entfernen
            else if (nVorhandenerFlaechentyp == (int)Flaechentyp.KONSTRUKTIONSFLAECHE)
            {
                // The address still stored on the former construction area, its enclosing area,
                // tells where the registration has to be removed.
                MengeID = (ObjektID)eineFlaeche.GibAdresseMengeOderFlaeche(par_FlaecheID);

                if (!MengeID.IstNull)
                {
                    // weil in der Fläche kann sowohl Block- als auch Eigenschaftensatz gespeichert sein
                    if (IstMitBlock(MengeID))
                    {
                        // For a block-linked area the set owner is the block address stored on
                        // that area, not the area itself.
                        attributblockID = (ObjektID)eineFlaeche.GibAdresseMengeOderFlaeche(MengeID);

                        if (!attributblockID.IstNull)
                        {
                            eineMenge.LoescheAdresseKonstruktionsFlaeche(attributblockID, par_FlaecheID);
                            xrecordGesetzt = true;
                        }
                    }
                    else if (IstMitEigenschaftsatz(MengeID))
                    {
                        eineMenge.LoescheAdresseKonstruktionsFlaeche(MengeID, par_FlaecheID);
                        xrecordGesetzt = true;
                        attributblockID = MengeID;
                    }
                }
            }

            // The export flag is cleared only when a registration actually changed, the owner has
            // a set Xrecord, and the flag is currently 1; any other value is left untouched.
            if (xrecordGesetzt && eineMenge.GibtEsXrecordFuerObjekt(attributblockID) && eineMenge.GibExportAktuell(attributblockID) == 1)
            {
                // damit sie geändert werden kann
                eineMenge.SetzeExportAktuell(attributblockID, 0);
            }
        }

        /// <summary>
        /// Löscht Konstruktionsflächen nach der Verschiebung
        /// </summary>
        public static bool LoescheKonstruktionsflaechenNachVerschiebung(ObjektID mengeId, ObjektID flaecheId)
        {
            // Checks every construction area registered on the set and unregisters each one whose
            // centre now lies outside the given area. It returns true if at least one was removed.
            // Entries that are not curves, or whose centre cannot be obtained, stay registered.
            // Example: three registered, one centre now outside, so that one is removed and true
            // is returned.
            XrecordMenge eineMenge = new XrecordMenge();
            Punkt punkt = new Punkt(0.0, 0.0, 0.0);
            bool mengeGeloescht = false;

            // The address list is fetched once before the loop, so removals inside the loop do not
            // change which entries are visited.
            List<string> xhAdresseKonstruktionsFlaechen = eineMenge.GibAdressenKonstruktionsFlaechen(mengeId, false);

            foreach (string kfAdresse in xhAdresseKonstruktionsFlaechen)
            {
                ObjektID eineKFlaeche = (ObjektID)kfAdresse;

                if (!eineKFlaeche.IstNull)
                {
                    using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            Curve curve = transaction.GetObject(eineKFlaeche.GibObjectID(), OpenMode.ForRead) as Curve;
                            bool ok = Objekt.GibMittelpunkt(eineKFlaeche, ref punkt);

                            if (curve != null && ok && (IstPunktInFlaeche(flaecheId, punkt) == false))
                            {
                                mengeGeloescht = true;
                                eineMenge.LoescheAdresseKonstruktionsFlaeche(mengeId, eineKFlaeche);
                            }

                            transaction.Commit();
                        }
                        catch (System.Exception e)
                        {
                            Fehler.Info(e, true);
                            transaction.Abort();
                        }
                    }
                }
            }

            return mengeGeloescht;
        }

        /// <summary>
        /// sucht einen Fläche um eine Konstruktionsfläche
        /// </summary>
        public static void SucheFlaecheUmKonstruktionsFlaeche(ObjektID konstruktionsFlaecheId, ref ObjektID flaechenId, ref ObjektID blockId)
        {
            // Both outputs are nulled first and then filled from the first match in a fixed order.
            // The order is the area already stored on the construction area, then the free areas
            // of type FLAECHE in drawing order, then the areas inside block references. blockId is
            // set only in the last case. If the centre point cannot be obtained, both outputs stay
            // null.
            Dictionary<ObjektID, ObjektID> blockFlaechenIds = new Dictionary<ObjektID, ObjektID>();
            Punkt konstruktionsFlaechenMittelpunkt = new Punkt(0.0, 0.0, 0.0);
            bool istUmschliessendeFlaeche = false;

            flaechenId.SetzeNull();
            blockId.SetzeNull();

            if (Objekt.GibMittelpunkt(konstruktionsFlaecheId, ref konstruktionsFlaechenMittelpunkt))
            {
                // erst normale Flächen prüfen
                ObjektID vorhandeneFlaecheId = GibFlaecheUmKonstruktionsflaeche(konstruktionsFlaecheId);

                if (!vorhandeneFlaecheId.IstNull)
                {
                    istUmschliessendeFlaeche = IstPunktInFlaeche(vorhandeneFlaecheId, konstruktionsFlaechenMittelpunkt);

                    if (istUmschliessendeFlaeche)
                    {
                        flaechenId = vorhandeneFlaecheId;
                        blockId.SetzeNull();
                    }
                }

                // normale hat keine umschliessende Fläche gefunden
                if (!istUmschliessendeFlaeche)
                {
                    // Flächen
                    List<ObjektID> alleFlaechenIds = new List<ObjektID>();
                    // This one call fills both the list of free areas and the dictionary of block
                    // areas that the next loop uses.
                    GibAlle_Flaechen(Flaechentyp.FLAECHE, ref alleFlaechenIds, blockFlaechenIds);

                    foreach (ObjektID eineFlaecheId in alleFlaechenIds)
                    {
                        istUmschliessendeFlaeche = IstPunktInFlaeche(eineFlaecheId, konstruktionsFlaechenMittelpunkt);

                        if (istUmschliessendeFlaeche)
                        {
                            flaechenId = eineFlaecheId;
                            blockId.SetzeNull();
                            break;
                        }
                    }

                    // Flächen im Block
                    if (!istUmschliessendeFlaeche)
                    foreach (KeyValuePair<ObjektID, ObjektID> kvp in blockFlaechenIds)
                    {
                        istUmschliessendeFlaeche = IstPunktInFlaeche(kvp.Key, konstruktionsFlaechenMittelpunkt);

                        if (istUmschliessendeFlaeche)
                        {
                            flaechenId = kvp.Key;
                            blockId = kvp.Value;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prüft ob ein Punkt innerhalb einer Fläche ist
        /// </summary>
        public static bool IstPunktInFlaeche(ObjektID par_pFlaecheID, Punkt par_Punkt3D)
        {
            // Only Teigha.Runtime.Exception is caught and turned into false; exceptions of any
            // other type propagate to the caller.
            using ( Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    bool istInFlaeche = IsInsideCurve(transaction.GetObject(par_pFlaecheID.GibObjectID(), OpenMode.ForRead) as Curve, par_Punkt3D);
                    transaction.Commit();
                    return istInFlaeche;
                }
                catch (Teigha.Runtime.Exception e)
                {
                    Fehler.Info(e, true);
                    transaction.Abort();
                    return false;
                }
            }
        }

        /// <summary>
        /// Prüft, ob ein Punkt innerhalb einer Fläche ist
        /// </summary>
        public static bool IsInsideCurve( Curve cur, Punkt testPt)
        {
            // Returns false for open curves, circles, splines, lines, non-simple 2D polylines and
            // non-planar curves. A point on the curve itself counts as inside. Otherwise a ray is
            // cast from the point within the curve's plane and the hits are counted. Each hit
            // where the curve turns back at the ray adds one more to the count, so a touching
            // contact adds two and leaves the parity unchanged. An odd total means inside.
            int nWinding = 0;
            int nIntersection = 0;

            if (!cur.Closed)
            {
                return false;
            }
            if ((cur is Circle) || (cur is Spline) || (cur is Line))
            {
                return false;
            }

            try
            {
                // Nur 2D Polylines 'standard' zulassen
                Polyline2d pline = cur as Polyline2d;
                if (pline != null && (pline.PolyType != Poly2dType.SimplePoly))
                {
                    return false;
                }

                Point3d pt = cur.GetClosestPointTo(testPt.GibPoint3d(), false);
                // A test point that coincides with its closest point on the curve lies on the
                // boundary and is reported as inside without casting the ray.
                if (testPt.Equals(pt))
                {
                    return true;
                }

                Plane plane = cur.GetPlane();
                if (!cur.IsPlanar)
                {
                    return false;
                }

                Vector3d normal = plane.Normal;
                // A vector perpendicular to the normal lies in the curve's plane, so the ray stays
                // within that plane.
                Vector3d aVec = normal.GetPerpendicularVector();
                var eineGerade = new Ray
                {
                    BasePoint = testPt.GibPoint3d(),
                    UnitDir = aVec
                };

                var intersectPoints = new Point3dCollection();
                // Intersect.OnBothOperands keeps only points lying on the actual curve and the
                // actual ray, not on their extensions.
                cur.IntersectWith(eineGerade, Intersect.OnBothOperands, intersectPoints, 0, 0);

                // The temporary ray is released as soon as the intersections have been collected.
                eineGerade.Dispose();

                nIntersection = intersectPoints.Count;

                // No hit at all means the ray never crosses the boundary, so the point is outside.
                if (nIntersection == 0)
                {
                    return false;
                }

                nWinding = 0;

                // The curve direction is sampled this far before and after each hit in parameter
                // space, to tell a real crossing from a touching contact.
                const double deltaT = 2.0e-6;
                for (int i = 0; i < nIntersection; i++)
                {
                    Point3d ptint = intersectPoints[i];
                    double t = cur.GetParameterAtPoint(ptint);
                    double t1 = t - deltaT;
                    double t2 = t + deltaT;

                    Winding enWind1 = curveDir(cur, t1, aVec, normal);
                    Winding enWind2 = curveDir(cur, t2, aVec, normal);

                    // Opposite sides before and after a hit mean the curve turns back at the ray.
                    // Example: two clean crossings give 2 + 0 = 2, even, so outside. One clean
                    // crossing plus one touch gives 2 + 1 = 3, odd, so inside.
                    if ((enWind1 == Winding.WIND_LEFT && enWind2 == Winding.WIND_RIGHT)
                        || (enWind1 == Winding.WIND_RIGHT && enWind2 == Winding.WIND_LEFT))
                    {
                        nWinding++;
                    }
                }
            }
            catch (System.Exception e)
            {
                // After a logged exception, the parity below is computed from whatever counts had
                // been reached, which may be only part of the hits.
                Fehler.Info(e, true);
            }

            int nTotal = nIntersection + nWinding;
            return (nTotal % 2) == 1;
        }

        /// <summary>
        /// Describes on which side of the ray direction the curve's tangent points, measured
        /// against the plane normal; WIND_UNCLEAR never counts as a turn.
        /// </summary>
        internal enum Winding
        {
            WIND_RIGHT,
            WIND_LEFT,
            WIND_UNCLEAR
        }

        /// <summary>
        /// Classifies by the sign of (tangent x ray direction) . normal. Example: with normal
        /// (0,0,1) and ray direction (1,0,0), a tangent of (0,1,0) gives -1, so the result is
        /// WIND_LEFT, and (0,-1,0) gives WIND_RIGHT. When the tangent runs along the ray, the
        /// second derivative decides instead, with the mapping reversed. If that is zero or also
        /// parallel to the ray, the result is WIND_UNCLEAR.
        /// </summary>
        private static Winding curveDir(Curve c, double t, Vector3d a, Vector3d normal)
        {
            Vector3d deriv = c.GetFirstDerivative(t);
            if (deriv.IsParallelTo(a))
            {
                Vector3d derivderiv = c.GetSecondDerivative(t);
                if (derivderiv.IsZeroLength() || derivderiv.IsParallelTo(a))
                {
                    return Winding.WIND_UNCLEAR;
                }
                if (derivderiv.CrossProduct(a).DotProduct(normal) < 0.0)
                {
                    return Winding.WIND_RIGHT;
                }
                return Winding.WIND_LEFT;
            }
            if (deriv.CrossProduct(a).DotProduct(normal) < 0.0)
            {
                return Winding.WIND_LEFT;
            }
            return Winding.WIND_RIGHT;
        }

        #endregion

    }
}

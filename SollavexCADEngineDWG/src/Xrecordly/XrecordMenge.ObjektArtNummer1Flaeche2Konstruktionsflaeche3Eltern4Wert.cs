/*
 * Provides typed access to the per-object records of XrecordMenge. The properties record holds
 * single values at fixed indices given by SchluesselEigenschaft, while the surface, construction
 * surface, parent, value and function name records hold lists of text entries. Every method except
 * Loesche first calls SetzeGrundeinstellung for its kind, either directly or through a getter it
 * uses. This gives the base the key and default of that kind before the GibEintrag, SetzeEintrag,
 * FuegeHinzuEintrag or LoescheEintrag helpers run, so no method relies on a kind chosen by an
 * earlier call. The parent deletions that keep one entry read the list, clear it and append the
 * kept entry again.
 */
namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    // Mengen (Xrecords) mit ihren Gruppen
    //  0 Eigenschaften
    //  1 Adressen Flächen
    //  2 Adressen Flächen von Konstruktionsflächen
    //  3 Adressen Eltern
    //  4 Zuweisungen Werte
    //  5 Zuweisung von Funktionsnamen

    using System.Collections.Generic;
    using System.Linq;
    using Sollavex.CAD.EngineDWG.Elemente;
    using Teigha.DatabaseServices;

    internal partial class XrecordMenge
    {
        #region Get

        /// <summary>
        /// Selects the properties kind and its default before reading. GibEintragString then
        /// receives the key name, the expected DXF type and the index MandantInDBProgramm (6)
        /// inside the properties record.
        /// </summary>
        public string GibMandantInDBprogramm(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragString(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int)SchluesselEigenschaft.MandantInDBProgramm);
        }

        /// <summary>
        /// The entry at index 5 is typed DxfCode.Int8 and is returned here as an int.
        /// </summary>
        public int GibObjektArtNummerInDBprogramm(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragInt(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8, (int)SchluesselEigenschaft.ObjektTypInDBProgramm);
        }

        public string GibIDinDBprogramm(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragString(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int)SchluesselEigenschaft.IDinDBProgramm);
        }

        /// <summary>
        /// Returns the GUID entry at index 4, which the properties default fills with a freshly
        /// generated value.
        /// </summary>
        public string GibGUID(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragString(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int)SchluesselEigenschaft.GUID);
        }

        /// <summary>
        /// Overrides the base only to select the properties kind first, then reads through the base
        /// implementation; GibExportAktuell below works the same way.
        /// </summary>
        public override int GibExportiert(ObjektID objektId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return base.GibExportiert(objektId);
        }

        public override int GibExportAktuell(ObjektID objektId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return base.GibExportAktuell(objektId);
        }

        public int GibMassberechnung(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragInt(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8, (int)SchluesselEigenschaft.Massberechnung);
        }

        /// <summary>
        /// The area and perimeter getters read Real entries at indices 8 to 11.
        /// </summary>
        public double GibBruttoFlaeche(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragDouble(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int)SchluesselEigenschaft.Bruttoflaeche);
        }

        public double GibNettoFlaeche(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragDouble(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int)SchluesselEigenschaft.Nettoflaeche);
        }

        public double GibKonstruktionsFlaeche(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragDouble(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int)SchluesselEigenschaft.Konstruktionflaeche);
        }

        public double GibUmfang(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintragDouble(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int)SchluesselEigenschaft.Umfang);
        }

        /// <summary>
        /// Returns the properties entries as strings. The duplicate flag is passed through
        /// unchanged to the base reader.
        /// </summary>
        public List<string> GibEigenschaftenAlle(ObjektID objectId, bool doppelteEintraegeBelassen)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            return GibEintraegeStrings(objectId, GibSchluessel(Schluessel.Eigenschaften), doppelteEintraegeBelassen);
        }

        /// <summary>
        /// Keeps duplicates by default, unlike the list overloads below, which pass false.
        /// </summary>
        public List<string> GibEigenschaftenAlle(ObjektID objectId)
        {
            return GibEigenschaftenAlle(objectId, true);
        }




        /// <summary>
        /// Reads the stored surface addresses as strings. Whether duplicates stay is decided by the
        /// base reader from the flag.
        /// </summary>
        public List<string> GibAdressenFlaechen(ObjektID objectId, bool doppelteEintraegeBelassen)
        {
            SetzeGrundeinstellung(Schluessel.AdressenFlaechen);
            return GibEintraegeStrings(objectId, GibSchluessel(Schluessel.AdressenFlaechen), doppelteEintraegeBelassen);
        }

        /// <summary>
        /// The one-argument overloads of every list kind pass false for doppelteEintraegeBelassen.
        /// </summary>
        public List<string> GibAdressenFlaechen(ObjektID objectId)
        {
            return GibAdressenFlaechen(objectId, false);
        }

        public List<string> GibAdressenKonstruktionsFlaechen(ObjektID objectId, bool doppelteEintraegeBelassen)
        {
            SetzeGrundeinstellung(Schluessel.AdressenKonstruktionsflaechen);
            return GibEintraegeStrings(objectId, GibSchluessel(Schluessel.AdressenKonstruktionsflaechen), doppelteEintraegeBelassen);
        }

        public List<string> GibAdressenKonstruktionsFlaechen(ObjektID objectId)
        {
            return GibAdressenKonstruktionsFlaechen(objectId, false);
        }

        public List<string> GibAdressenEltern(ObjektID objectId, bool doppelteEintraegeBelassen)
        {
            SetzeGrundeinstellung(Schluessel.AdressenEltern);
            return GibEintraegeStrings(objectId, GibSchluessel(Schluessel.AdressenEltern), doppelteEintraegeBelassen);
        }

        public List<string> GibAdressenEltern(ObjektID objectId)
        {
            return GibAdressenEltern(objectId, false);
        }

        /// <summary>
        /// Unlike the other lists, the value entries come back as ObjektID values through
        /// GibEintraegeObjektIDs.
        /// </summary>
        public List<ObjektID> GibAdressenWerte(ObjektID objectId, bool doppelteEintraegeBelassen)
        {
            SetzeGrundeinstellung(Schluessel.AdressenWerte);
            return GibEintraegeObjektIDs(objectId, GibSchluessel(Schluessel.AdressenWerte), doppelteEintraegeBelassen);
        }

        public List<ObjektID> GibAdressenWerte(ObjektID objectId)
        {
            return GibAdressenWerte(objectId, false);
        }

        public List<string> GibFunktionsNamen(ObjektID objectId, bool doppelteEintraegeBelassen)
        {
            SetzeGrundeinstellung(Schluessel.FunktionsNamen);
            return GibEintraegeStrings(objectId, GibSchluessel(Schluessel.FunktionsNamen), doppelteEintraegeBelassen);
        }

        public List<string> GibFunktionsNamen(ObjektID objectId)
        {
            return GibFunktionsNamen(objectId, false);
        }

        /// <summary>
        /// Searches the value entries, read with duplicates kept, for the first one whose string
        /// form contains localized text 8902. It returns that string with the first occurrence of
        /// the text removed; for example, an entry "ab" + text + "cd" yields "abcd". Returns an
        /// empty string when no entry contains it.
        /// </summary>
        public string GibIDinDBprogramm_LetzterAbgleich(ObjektID par_MengeID)
        {
            string neueDBoh_ID = "";
            string einDBEintrag_ohIDout = "";
            ObjektID DBProgrammEinträgeUnd_LetzterAbgleichMitID = GibAdressenWerte(par_MengeID, true).Where(objektId => ((string)objektId).Contains(GlobaleText.GibText(8902))).FirstOrDefault();
            // When nothing matches, this check leaves the entry empty, and an empty string is
            // returned.
            if (DBProgrammEinträgeUnd_LetzterAbgleichMitID != null)
                einDBEintrag_ohIDout = (string)DBProgrammEinträgeUnd_LetzterAbgleichMitID;
            if (!string.IsNullOrEmpty(einDBEintrag_ohIDout))
            {
                // Remove runs only on a found position, so the text around the marker is kept and
                // only its first occurrence is cut.
                int Pos_Stokenstring = einDBEintrag_ohIDout.IndexOf(GlobaleText.GibText(8902));
                if (Pos_Stokenstring > -1)
                    einDBEintrag_ohIDout = einDBEintrag_ohIDout.Remove(Pos_Stokenstring, (GlobaleText.GibText(8902)).Length);
                neueDBoh_ID = einDBEintrag_ohIDout;
            }
            return neueDBoh_ID;
        }

        #endregion

        #region Set
        /// <summary>
        /// Each setter selects the properties kind and its default before writing, then passes the
        /// key name, DXF type and SchluesselEigenschaft index to SetzeEintrag.
        /// </summary>
        public void SetzeMandantInDBprogramm(ObjektID objectId, string mandantInDBprogramm)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int)SchluesselEigenschaft.MandantInDBProgramm, mandantInDBprogramm);
        }

        /// <summary>
        /// The int is written with DxfCode.Int8, the same type as the byte default at index 5.
        /// </summary>
        public void SetzeObjektArtNummerInDBprogramm(ObjektID objectId, int objektArtInDBprogramm)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8, (int)SchluesselEigenschaft.ObjektTypInDBProgramm, objektArtInDBprogramm);
        }

        public void SetzeIDinDBprogramm(ObjektID objectId, string IDinDBprogramm)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int)SchluesselEigenschaft.IDinDBProgramm, IDinDBprogramm);
        }

        public void SetzeGUID(ObjektID objectId, string GUID)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int)SchluesselEigenschaft.GUID, GUID);
        }

        /// <summary>
        /// The overrides only add the key selection before delegating to the base writer;
        /// SetzeExportAktuell below does the same.
        /// </summary>
        public override void SetzeExportiert(ObjektID objektId, byte exportiert)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            base.SetzeExportiert(objektId, exportiert);
        }

        public override void SetzeExportAktuell(ObjektID objektId, byte exportAktuell)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            base.SetzeExportAktuell(objektId, exportAktuell);
        }

        public void SetzeMassberechnung(ObjektID objektId, int massberechnung)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objektId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8, (int)SchluesselEigenschaft.Massberechnung, massberechnung);
        }

        /// <summary>
        /// The area and perimeter setters write Real entries at indices 8 to 11.
        /// </summary>
        public void SetzeBruttoFlaeche(ObjektID objektId, double bruttoFlaeche)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objektId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int)SchluesselEigenschaft.Bruttoflaeche, bruttoFlaeche);
        }

        public void SetzeNettoFlaeche(ObjektID objectId, double nettoFlaeche)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int)SchluesselEigenschaft.Nettoflaeche, nettoFlaeche);
        }

        public void SetzeKonstruktionsFlaeche(ObjektID objectId, double konstruktionsFlaeche)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int)SchluesselEigenschaft.Konstruktionflaeche, konstruktionsFlaeche);
        }

        public void SetzeUmfang(ObjektID objectId, double umfang)
        {
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            SetzeEintrag(objectId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int)SchluesselEigenschaft.Umfang, umfang);
        }
        #endregion

        #region Add

        /// <summary>
        /// Appends the surface address in its string form as a new text entry. The other FuegeHinzu
        /// methods do the same for their own kinds.
        /// </summary>
        public void FuegeHinzuAdresseFlaeche(ObjektID objectId, ObjektID adresseFlaeche)
        {
            SetzeGrundeinstellung(Schluessel.AdressenFlaechen);
            FuegeHinzuEintrag(objectId, GibSchluessel(Schluessel.AdressenFlaechen), DxfCode.Text, (string)adresseFlaeche, false);
        }

        public void FuegeHinzuAdresseKonstruktionsFlaeche(ObjektID objectId, ObjektID adresseKonstruktionsFlaeche)
        {
            SetzeGrundeinstellung(Schluessel.AdressenKonstruktionsflaechen);
            FuegeHinzuEintrag(objectId, GibSchluessel(Schluessel.AdressenKonstruktionsflaechen), DxfCode.Text, (string)adresseKonstruktionsFlaeche, false);
        }

        public void FuegeHinzuAdresseEltern(ObjektID objectId, ObjektID adresseEltern)
        {
            SetzeGrundeinstellung(Schluessel.AdressenEltern);
            FuegeHinzuEintrag(objectId, GibSchluessel(Schluessel.AdressenEltern), DxfCode.Text, (string)adresseEltern, false);
        }

        /// <summary>
        /// String overload for callers that already hold the address as text, as the keep-one
        /// deletions below do when they re-add the kept entry.
        /// </summary>
        public void FuegeHinzuAdresseEltern(ObjektID objectId, string adresseEltern)
        {
            SetzeGrundeinstellung(Schluessel.AdressenEltern);
            FuegeHinzuEintrag(objectId, GibSchluessel(Schluessel.AdressenEltern), DxfCode.Text, adresseEltern, false);
        }

        /// <summary>
        /// Value entries are appended as text here, though GibAdressenWerte returns them as
        /// ObjektID.
        /// </summary>
        public void FuegeHinzuAdresseWert(ObjektID objectId, string adresseWertInhalt)
        {
            SetzeGrundeinstellung(Schluessel.AdressenWerte);
            FuegeHinzuEintrag(objectId, GibSchluessel(Schluessel.AdressenWerte), DxfCode.Text, adresseWertInhalt, false);
        }

        public void FuegeHinzuFunktionsNamen(ObjektID objectId, string funktionsNamen)
        {
            SetzeGrundeinstellung(Schluessel.FunktionsNamen);
            FuegeHinzuEintrag(objectId, GibSchluessel(Schluessel.FunktionsNamen), DxfCode.Text, funktionsNamen, false);
        }

        #endregion

        #region Delete
        /// <summary>
        /// Removes the entry at the given position in the surface address list. The other
        /// position-based deletions work the same way on their own kinds.
        /// </summary>
        public void LoescheAdresseFlaeche(ObjektID objectId, int position)
        {
            SetzeGrundeinstellung(Schluessel.AdressenFlaechen);
            LoescheEintrag(objectId, GibSchluessel(Schluessel.AdressenFlaechen), position);
        }

        public void LoescheAdresseKonstruktionsFlaeche(ObjektID objectId, int position)
        {
            SetzeGrundeinstellung(Schluessel.AdressenKonstruktionsflaechen);
            LoescheEintrag(objectId, GibSchluessel(Schluessel.AdressenKonstruktionsflaechen), position);
        }

        /// <summary>
        /// Deletes by address instead of by position. GibAdressenKonstruktionsFlaechen selects the
        /// kind and reads the list with duplicates kept, and that list plus the address text go to
        /// LoescheEintrag.
        /// </summary>
        public void LoescheAdresseKonstruktionsFlaeche(ObjektID objectId, ObjektID konstruktionsflaechAdresse)
        {
            List<string> konstruktionsFlaechenAdressen = GibAdressenKonstruktionsFlaechen(objectId, true);
            LoescheEintrag(objectId, GibSchluessel(Schluessel.AdressenKonstruktionsflaechen), konstruktionsFlaechenAdressen, (string)konstruktionsflaechAdresse);
        }

        public void LoescheAdresseEltern(ObjektID objectId, int position)
        {
            SetzeGrundeinstellung(Schluessel.AdressenEltern);
            LoescheEintrag(objectId, GibSchluessel(Schluessel.AdressenEltern), position);
        }

        public void LoescheAdresseWert(ObjektID objectId, int position)
        {
            SetzeGrundeinstellung(Schluessel.AdressenWerte);
            LoescheEintrag(objectId, GibSchluessel(Schluessel.AdressenWerte), position);
        }

        public void LoescheFunktionsNamen(ObjektID objectId, int position)
        {
            SetzeGrundeinstellung(Schluessel.FunktionsNamen);
            LoescheEintrag(objectId, GibSchluessel(Schluessel.FunktionsNamen), position);
        }

        /// <summary>
        /// Keeps only the first parent address: the list is read with duplicates kept, all entries
        /// are cleared and the first is appended again. For example, [A, B, C] becomes [A]. An
        /// empty list leaves the record untouched.
        /// </summary>
        public void LoescheAlleAusserErstenAdressenEltern(ObjektID objectId)
        {
            List<string> adressenEltern = GibAdressenEltern(objectId, true);
            if (adressenEltern.Count > 0)
            {
                string elternAdresseErste = adressenEltern[0];
                LoescheAlleAdressenEltern(objectId);
                FuegeHinzuAdresseEltern(objectId, elternAdresseErste);

            }
        }
        /// <summary>
        /// Same pattern, keeping the last entry; for example, [A, B, C] sets Position to 2 and
        /// leaves [C].
        /// </summary>
        public void LoescheAlleAusserLetztenAdressenEltern(ObjektID objectId)
        {
            List<string> adressenEltern = GibAdressenEltern(objectId, true);
            if (adressenEltern.Count > 0)
            {
                // Position is instance state and stays at this index after the method returns.
                Position = adressenEltern.Count - 1;
                string elternAdresseLetzte = adressenEltern[Position];
                LoescheAlleAdressenEltern(objectId);
                FuegeHinzuAdresseEltern(objectId, elternAdresseLetzte);

            }
        }

        /// <summary>
        /// Each LoescheAlle method selects its kind and then clears all entries of that kind for
        /// the object.
        /// </summary>
        public void LoescheAlleAdressenFlaechen(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.AdressenFlaechen);
            LoescheAlleEintraege(objectId, GibSchluessel(Schluessel.AdressenFlaechen));
        }

        public void LoescheAlleAdressenKonstruktionsFlaechen(ObjektID objectId)
        {
            SetzeGrundeinstellung(Schluessel.AdressenKonstruktionsflaechen);
            LoescheAlleEintraege(objectId, GibSchluessel(Schluessel.AdressenKonstruktionsflaechen));
        }

        public void LoescheAlleAdressenEltern(ObjektID objektId)
        {
            SetzeGrundeinstellung(Schluessel.AdressenEltern);
            LoescheAlleEintraege(objektId, GibSchluessel(Schluessel.AdressenEltern));
        }

        public void LoescheAlleAdressenWerte(ObjektID objektId)
        {
            SetzeGrundeinstellung(Schluessel.AdressenWerte);
            LoescheAlleEintraege(objektId, GibSchluessel(Schluessel.AdressenWerte));
        }

        public void LoescheAlleFunktionsNamen(ObjektID objektId)
        {
            SetzeGrundeinstellung(Schluessel.FunktionsNamen);
            LoescheAlleEintraege(objektId, GibSchluessel(Schluessel.FunktionsNamen));
        }



        /// <summary>
        /// Unlike the other methods, this one selects no kind. The base call receives an empty name
        /// and both flags set to true.
        /// </summary>
        public void Loesche(ObjektID objektId)
        {
            LoescheDictionaryFuerObjekt(objektId, "", true, true);
        }


        #endregion


    }
}

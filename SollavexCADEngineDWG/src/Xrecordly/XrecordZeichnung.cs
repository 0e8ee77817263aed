/*
 * Reads and writes drawing-wide settings held in Xrecords through the inherited XrecordEigenschaft
 * helpers. The data falls under three keys: a fixed-layout property record, a list of used schemas
 * and a list of deleted objects. Each accessor first calls EinstellungenFallsNochNichtVorhanden
 * for its key, which selects the key name and hands the base class a default ResultBuffer. It then
 * reads or writes one entry by DxfCode and position. Property positions are the numeric values of
 * SchluesselEigenschaft, so that enum and the default buffer must keep the same order.
 */
using System;
using System.Collections.Generic;
using Sollavex.Gemeinsam.Basis;
using Sollavex.Gemeinsam.Basis.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    /// <summary>
    ///     Xrecord der Zeichnung.
    /// </summary>
    internal class XrecordZeichnung : XrecordEigenschaft
    {
        #region Konstruktor

        /// <summary>
        /// Sets the inherited IstFürZeichnung flag to true when the instance is built, before any
        /// accessor can run.
        /// </summary>
        public XrecordZeichnung()
        {
            IstFürZeichnung = true;
        }

        #endregion

        #region Öffentliche Methoden für Objekt

        public bool IstVorhanden()
        {
            // The setup runs before the presence test, so the Eigenschaften key is selected and
            // its default layout is passed on before GibtEsXrecordFuerZeichnung answers.
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            return GibtEsXrecordFuerZeichnung();
        }

        #endregion

        #region Öffentliche Methoden je Eigenschaft

        public string GibSchluessel(Schluessel schluessel)
        {
            // The cast goes by numeric value: Eigenschaften (0), SchemenVerwendet (1) and
            // ObjekteGeloescht (2) become whichever base Schluessel members carry those numbers.
            // An empty result means the base class supplies no name for that value.
            var schluesselTmp = GibSchluessel((XrecordEigenschaft.Schluessel) schluessel);
            if (schluesselTmp == "")
            {
                // Only the two list keys have local fallback names. Any other value, including
                // Eigenschaften when the base class returns nothing, logs an info message and
                // leaves the result empty.
                switch (schluessel)
                {
                    case Schluessel.SchemenVerwendet:
                        schluesselTmp = "SOLLAVEX2_SchemaVerwendet";
                        break;
                    case Schluessel.ObjekteGeloescht:
                        schluesselTmp = "SOLLAVEX2_ObjektGeloescht";
                        break;
                    default:
                        Fehler.Info("Keine Parameter für Schlüssel aus Zeichnungsobjekt in XRecord vorhanden");
                        break;
                }
            }                    

            // An empty string signals that no key name exists; SetzeSchluessel relies on this
            // check.
            return schluesselTmp;
        }

        /// <summary>
        ///     Wird beim Erzeugen der Eigenschafteneinträge aufgerufen. Die Einträge müssen an fester Position liegen. Neue
        ///     Einträge am Ende hinzufügen.
        /// </summary>
        public void SetzeSchluessel(Schluessel schluessel)
        {
            var schemaName = GibSchluessel(schluessel);
            // An empty name is never handed to the base SetzeSchluessel; only the info message is
            // written instead.
            if (schemaName != "")
                SetzeSchluessel(schemaName);
            else
                Fehler.Info("Keine Parameter für Schlüssel aus Zeichnungsobjekt in XRecord vorhanden");
        }

        /// <summary>
        /// Prepares a key before it is used. It selects the key name through SetzeSchluessel, then
        /// gives SetzeGrundeinstellung the default entries for that key. Every public accessor
        /// calls it first with the key it is about to use, so the key selection here always
        /// precedes the following read or write.
        /// </summary>
        private void EinstellungenFallsNochNichtVorhanden(Schluessel schluessel)
        {
            SetzeSchluessel(schluessel);

            switch (schluessel)
            {
                case Schluessel.Eigenschaften:
                {
                    // Whatever Programm.Info() returns becomes the default at position 0, the slot
                    // addressed by SchluesselEigenschaft.Dateiversion.
                    var pfadMitExe = Programm.Info();

                    // The buffer holds 28 values whose positions match the SchluesselEigenschaft
                    // numbers. For example, position 11 is the Real 1.0 read by GibMassstab,
                    // position 12 the Real 0.0 for Winkel, and positions 13 to 15 the Int8 zeros
                    // for GISKennziffer, UTMNorden and UTMZone. Positions 9 and 10 start as "1".
                    // The final Int8 1 sits at position 27, past the last enum value 26. Inserting
                    // or reordering values here shifts every later property.
                    SetzeGrundeinstellung(new ResultBuffer(new TypedValue((int) DxfCode.Text, pfadMitExe),
                            new TypedValue((int) DxfCode.Text, ""), //Datei
                            new TypedValue((int) DxfCode.Text, ""), //Letzter Abgleich
                            new TypedValue((int) DxfCode.Int8, (byte) 0), //Schraffur anzeigen
                            new TypedValue((int) DxfCode.Text, ""), //Kunde, Liegenschaft, Gebäude, Ebene, Trennzeichen
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, "1"),
                            new TypedValue((int) DxfCode.Text, "1"),
                            new TypedValue((int) DxfCode.Real, 1.0), //Maßstab
                            new TypedValue((int) DxfCode.Real, 0.0), //Winkel
                            new TypedValue((int) DxfCode.Int8, (byte) 0), //GIS Kennziffer, UTM Norden, UTM Zone
                            new TypedValue((int) DxfCode.Int8, (byte) 0),
                            new TypedValue((int) DxfCode.Int8, (byte) 0),
                            new TypedValue((int) DxfCode.Real, 1.0), //Symbolgröße, Blockgröße
                            new TypedValue((int) DxfCode.Real, 1.0),
                            new TypedValue((int) DxfCode.Text, ""), //ZuVergeben
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Text, ""),
                            new TypedValue((int) DxfCode.Int8, (byte) 1))); //Schraffur der Symbole anzeigen.
                }
                    break;
                // Both list keys start with a single empty Text entry rather than the fixed
                // property layout.
                case Schluessel.SchemenVerwendet:
                case Schluessel.ObjekteGeloescht:
                {
                    SetzeGrundeinstellung(new ResultBuffer(new TypedValue((int) DxfCode.Text, "")));
                }
                    break;
            }
        }

        public double GibMassstab()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Reads the Real at position 11; on a freshly prepared record the value is 1.0.
            return GibEintragDouble(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real,
                (int) SchluesselEigenschaft.Massstab);
        }

        public string GibDateiVersion()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Position 0 is the Text entry initialised from Programm.Info().
            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Dateiversion);
        }

        public double Winkel
        {
            get
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                // Reads the Real at position 12, which defaults to 0.0.
                return GibEintragDouble(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real,
                    (int) SchluesselEigenschaft.Winkel);
            }
            set
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                // Writes the same position 12 that the getter reads, as a Real.
                SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int) SchluesselEigenschaft.Winkel,
                    value);
            }
        }

        public double Symbolgröße
        {
            get
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                // Reads the Real at position 16, which defaults to 1.0. The neighbouring
                // Blockgroesse at position 17 has no accessor in this class.
                return GibEintragDouble(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real,
                    (int) SchluesselEigenschaft.Symbolgroesse);
            }
            set
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real,
                    (int) SchluesselEigenschaft.Symbolgroesse, value);
            }
        }

        public int GISKennziffer
        {
            get
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                // The value is stored as Int8 at position 13 and returned as int. It defaults to
                // 0.
                return GibEintragInt(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8,
                    (int) SchluesselEigenschaft.GISKennziffer);
            }
            set
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8,
                    (int) SchluesselEigenschaft.GISKennziffer, value);
            }
        }

        public bool UTMNorden
        {
            get
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                // Any non-zero stored byte at position 14 reads as true. The setter only ever
                // writes 1 or 0.
                return GibEintragInt(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8,
                           (int) SchluesselEigenschaft.UTMNorden) != 0;
            }
            set
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8,
                    (int) SchluesselEigenschaft.UTMNorden, value ? 1 : 0);
            }
        }

        public int UTMZone
        {
            get
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                // Reads the Int8 at position 15, which defaults to 0.
                return GibEintragInt(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8,
                    (int) SchluesselEigenschaft.UTMZone);
            }
            set
            {
                EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

                SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8,
                    (int) SchluesselEigenschaft.UTMZone, value);
            }
        }

        public void SetzeMassstab(double massstab)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Writes the Real at position 11, the same slot GibMassstab reads.
            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Real, (int) SchluesselEigenschaft.Massstab,
                massstab);
        }

        public void SetzeDateiVersion(string dateiVersion)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Dateiversion, dateiVersion);
        }

        public string GibKunde()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Positions 4 to 8 hold Kunde, Liegenschaft, Gebaeude, Ebene and Trennzeichen as Text,
            // each defaulting to an empty string, so these getters return "" until a value is set.
            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Kunde);
        }

        public string GibLiegenschaft()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Liegenschaft);
        }

        public string GibGebaeude()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Gebaeude);
        }

        public string GibEbene()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Ebene);
        }

        public string GibTrennzeichen()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Trennzeichen);
        }

        public string GibStartwertID()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Startwertid at position 9 and Naechstobjektid at position 10 are Text entries that
            // both default to "1", not to an empty string.
            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Startwertid);
        }

        public string GibNaechsteObjektID()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Naechstobjektid);
        }

        public string GibLetzterAbgleich()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Letzterabgleich is the Text entry at position 2, which defaults to empty.
            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Letzterabgleich);
        }

        public string GibLetzterZeichnungsPfadUndDateiname()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Reads the Text entry at position 1, which defaults to empty.
            return GibEintragString(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Letzterzeichnungspfaddateiname);
        }

        public int GibSchraffurAnzeigen()
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Schraffuranzeigen is the Int8 at position 3 with default 0, returned as int.
            return GibEintragInt(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8,
                (int) SchluesselEigenschaft.Schraffuranzeigen);
        }

        public List<string> GibSchemenVerwendet(bool doppelteEintraegeZulassen)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.SchemenVerwendet);

            // Returns the Text entries stored under the schema list key. The flag decides whether
            // repeated names appear more than once.
            return GibEintraegeStrings(GibSchluessel(Schluessel.SchemenVerwendet), doppelteEintraegeZulassen);
        }

        public List<string> GibSchemenVerwendet()
        {
            // Without an argument, repeated schema names are dropped from the result.
            return GibSchemenVerwendet(false);
        }

        public List<string> GibObjekteGeloescht(bool doppelteEintraegeZulassen)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.ObjekteGeloescht);

            return GibEintraegeStrings(GibSchluessel(Schluessel.ObjekteGeloescht), doppelteEintraegeZulassen);
        }

        public List<string> GibObjekteGeloescht()
        {
            // Without an argument, repeated entries are dropped from the result, as with the
            // schema list.
            return GibObjekteGeloescht(false);
        }

        public List<string> GibEigenschaftenAlle(bool doppelteEintraegeBelassen)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Returns the whole property record as strings, under the same key that the
            // single-value accessors use.
            return GibEintraegeStrings(GibSchluessel(Schluessel.Eigenschaften), doppelteEintraegeBelassen);
        }

        public List<string> GibEigenschaftenAlle()
        {
            // Repeated values are kept by default here, because the property record repeats values
            // such as "" and "1" at different positions, and each position has its own meaning.
            return GibEigenschaftenAlle(true);
        }

        public void SetzeKunde(string kunde)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // Writes the Text at position 4. Positions 5 to 8 are written the same way by the
            // following setters.
            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int) SchluesselEigenschaft.Kunde, kunde);
        }

        public void SetzeLiegenschaft(string liegenschaft)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int) SchluesselEigenschaft.Liegenschaft,
                liegenschaft);
        }

        public void SetzeGebaeude(string gebaeude)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int) SchluesselEigenschaft.Gebaeude,
                gebaeude);
        }

        public void SetzeEbene(string ebene)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int) SchluesselEigenschaft.Ebene, ebene);
        }

        public void SetzeTrennzeichen(string trennzeichen)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text, (int) SchluesselEigenschaft.Trennzeichen,
                trennzeichen);
        }

        public void SetzeStartwertID(string startwertId)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Startwertid, startwertId);
        }

        public void SetzeNaechsteObjektID(string naechsteObjektId)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Naechstobjektid, naechsteObjektId);
        }

        public void SetzeLetzterAbgleich(string letzterAbgleich)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Letzterabgleich, letzterAbgleich);
        }

        public void SetzeLetzterZeichnungsPfadUndDateiname(string setzeLetzterZeichnungsPfadUndDateiname)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Text,
                (int) SchluesselEigenschaft.Letzterzeichnungspfaddateiname, setzeLetzterZeichnungsPfadUndDateiname);
        }

        public void SetzeSchraffurAnzeigen(int schraffurAnzeigen)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.Eigenschaften);

            // The int is written with DxfCode.Int8 at position 3.
            SetzeEintrag(GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8,
                (int) SchluesselEigenschaft.Schraffuranzeigen, schraffurAnzeigen);
        }

        public void FuegeHinzuSchemaVerwendet(string schemaVerwendet)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.SchemenVerwendet);

            // Appends the name as a Text entry to the schema list.
            FuegeHinzuEintrag(GibSchluessel(Schluessel.SchemenVerwendet), DxfCode.Text, schemaVerwendet, false);
        }

        public void FuegeHinzuObjektGeloescht(string objektGeloescht)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.ObjekteGeloescht);

            // Appends the entry as Text to the deleted-objects list, the list that the removal
            // methods below search.
            FuegeHinzuEintrag(GibSchluessel(Schluessel.ObjekteGeloescht), DxfCode.Text, objektGeloescht, false);
        }

        public void Loesche()
        {
            // Removes both the dictionary named "Eigenschaftsdaten" and the one named by
            // ZeichnungsDictionarySchluessel, passing true for each.
            LoescheDictionaryFuerZeichnung("Eigenschaftsdaten", true);

            LoescheDictionaryFuerZeichnung(ZeichnungsDictionarySchluessel, true);
        }

        public void LoescheSchemaVerwendet(int position)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.SchemenVerwendet);

            // Removes by index within the schema list after the key has been prepared.
            LoescheEintrag(GibSchluessel(Schluessel.SchemenVerwendet), position);
        }

        public void LoescheSchemaVerwendet(string schemaVerwendet)
        {
            // The list is read with duplicates kept, so it holds every stored entry before the
            // base LoescheEintrag searches it for schemaVerwendet.
            var objSchemaVerwendet = GibSchemenVerwendet(true);

            LoescheEintrag(Elemente.ObjektID.Null, GibSchluessel(Schluessel.SchemenVerwendet), objSchemaVerwendet,
                schemaVerwendet);
        }

        public void LoescheAlleSchemenVerwendet()
        {
            // Unlike the other list methods, this one does not call
            // EinstellungenFallsNochNichtVorhanden first. Only the key name is computed before all
            // entries are removed.
            LoescheAlleEintraege(Elemente.ObjektID.Null, GibSchluessel(Schluessel.SchemenVerwendet));
        }

        public void LoescheObjektGeloescht(int position)
        {
            EinstellungenFallsNochNichtVorhanden(Schluessel.ObjekteGeloescht);

            LoescheEintrag(GibSchluessel(Schluessel.ObjekteGeloescht), position);
        }

        public void LoescheObjektGeloescht(string adresseObjektGeloescht)
        {
            // An empty address does nothing; no lookup or removal takes place.
            if (adresseObjektGeloescht != "")
            {
                // Duplicates are kept so that list indexes line up with the stored entries that
                // LoescheObjektGeloescht(int) removes by position.
                var objObjektGeloescht = GibObjekteGeloescht(true);

                //Objekt-ID ist einmalig in der Zeichnung. Darum alle Zeichnungsobjekte mit dieser Objekt-ID entfernen,
                // unabhängig vom Typ in der ersten Stelle.
                var position = objObjektGeloescht.FindIndex(str =>
                    str.Contains(adresseObjektGeloescht + Program.Trennzeichen));

                // If no entry contains the address followed by Program.Trennzeichen, an entry
                // equal to the bare address is looked up. If that also fails, -1 is passed on
                // unchanged.
                if (position == -1)
                    position = objObjektGeloescht.IndexOf(adresseObjektGeloescht);

                // Only the first matching index is removed per call, because FindIndex and IndexOf
                // each return a single position.
                LoescheObjektGeloescht(position);
            }
        }

        public void LoescheObjekteGeloescht(int objektartNummerObjektGeloescht)
        {
            int position;

            // The list is re-read on every pass because each removal shifts later positions.
            // Example: with separator ";" and number 3 the pattern is ";3;", so "A7;3;x" matches
            // while "A7;13;x" does not. The loop ends once no entry contains the pattern.
            do
            {
                var objObjektGeloescht = GibObjekteGeloescht(true);

                position = objObjektGeloescht.FindIndex(str =>
                    str.Contains(Program.Trennzeichen + objektartNummerObjektGeloescht + Program.Trennzeichen));

                if (position != -1)
                    LoescheObjektGeloescht(position);
            } while (position != -1);
        }

        #endregion

        #region Grundeinstellungen

        /// <summary>
        ///     Schlüssel für die Dictionaries der Zeichnungsobjekte.
        /// </summary>
        public enum Schluessel
        {
            /// <summary>
            /// GibSchluessel casts these by numeric value into the base Schluessel, so the values 0
            /// to 2 must keep their order.
            /// </summary>
            Eigenschaften,
            SchemenVerwendet,
            ObjekteGeloescht
        }

        /// <summary>
        ///     Schlüssel für die Dictionaries der Eigenschaften und Schemas des Zeichnungsobjektes. Hiermit Einträge im XRecord
        ///     identifizieren.
        /// </summary>
        /// <remarks>
        ///     Am Ende neue Einträge anfügen! Die Reihenfolge der Einträge ist zu jedem Zeitpunkt und für zurückliegende
        ///     Programmversionen, die Nachtragsprojekte bearbeiten, einmalig.
        /// </remarks>
        public enum SchluesselEigenschaft
        {
            /// <summary>
            /// Each value is both the position of an entry in the Eigenschaften record and its
            /// index in the default buffer built by EinstellungenFallsNochNichtVorhanden.
            /// </summary>
            Dateiversion = 0,
            Letzterzeichnungspfaddateiname = 1,
            Letzterabgleich = 2,
            Schraffuranzeigen = 3,
            Kunde = 4,
            Liegenschaft = 5,
            Gebaeude = 6,
            Ebene = 7,
            Trennzeichen = 8,
            Startwertid = 9,
            Naechstobjektid = 10,
            Massstab = 11,
            Winkel = 12,
            GISKennziffer = 13,
            UTMNorden = 14,
            UTMZone = 15,
            Symbolgroesse = 16,
            Blockgroesse = 17,
            /// <summary>
            /// The ZuVergeben positions 18 to 26 are initialised as empty Text entries and have no
            /// accessor in this class.
            /// </summary>
            ZuVergeben1 = 18,
            ZuVergeben2 = 19,
            ZuVergeben3 = 20,
            ZuVergeben4 = 21,
            ZuVergeben5 = 22,
            ZuVergeben6 = 23,
            ZuVergeben7 = 24,
            ZuVergeben8 = 25,
            ZuVergeben9 = 26
        }

        #endregion
    }
}

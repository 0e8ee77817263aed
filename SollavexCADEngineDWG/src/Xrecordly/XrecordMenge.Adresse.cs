/*
 * Maps the six record kinds of XrecordMenge to xrecord key names and builds the default contents
 * for each kind. GibSchluessel resolves a name first through XrecordEigenschaft and falls back to
 * localized texts. SetzeSchluessel and SetzeGrundeinstellung pass that name and a default
 * ResultBuffer on to the XrecordExport base. The string overload of SetzeGrundeinstellung maps a
 * name back to its kind, and SetzeEinstellungenFuerKopiertesXrecord uses that reverse lookup to
 * overwrite a copied xrecord with the default for its kind.
 */
namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    // Die Adressierung aller Objektdaten erfolgt dabei über XRecords für Gruppen mit ihrer Position in der Gruppe

    using Sollavex.CAD.EngineDWG.Elemente;
    using Gemeinsam.Logbuch;
    using Teigha.DatabaseServices;

    internal partial class XrecordMenge : XrecordExport
    {
        /// <summary>
        /// Numbered 0 to 5. GibSchluessel casts a value to XrecordEigenschaft.Schluessel by its
        /// number, so the numbers, not the names, must line up with that enum.
        /// </summary>
        public enum Schluessel
        {
            Eigenschaften = 0,
            AdressenFlaechen = 1,
            AdressenKonstruktionsflaechen = 2,
            AdressenEltern = 3,
            AdressenWerte = 4,
            FunktionsNamen = 5,
        }

        /// <summary>
        /// Position of each value inside the properties record. The default buffer built in
        /// SetzeGrundeinstellung lists its twelve entries in this same order, so adding or moving a
        /// member here needs the same change there; for example, Umfang = 11 is the last Real entry
        /// of that buffer.
        /// </summary>
        public enum SchluesselEigenschaft
        {
            Exportiert = 0,
            ExportAktuell = 1,
            SynchronisationZeit = 2,
            IDinDBProgramm = 3,
            GUID = 4,
            ObjektTypInDBProgramm = 5,
            MandantInDBProgramm = 6,
            Massberechnung = 7,
            Bruttoflaeche = 8,
            Nettoflaeche = 9,
            Konstruktionflaeche = 10,
            Umfang = 11,
        }

        /// <summary>
        /// Holds a localized text that is loaded once in the constructor.
        /// </summary>
        public string UMSCHLIESSENDE_NICHT_GEFUNDEN;

        /// <summary>
        /// Written by LoescheAlleAusserLetztenAdressenEltern with the index of the parent address
        /// it keeps, and left at that value afterwards.
        /// </summary>
        public int Position { get; set; }
        public XrecordMenge()
        {
            // BENENNUNGEN
            UMSCHLIESSENDE_NICHT_GEFUNDEN = GlobaleText.GibText(8494);
        }

        ~XrecordMenge()
        {
        }



        // Xrecords
        public string GibSchluessel(Schluessel schluessel)
        {
            // Asks XrecordEigenschaft first, using the same number. Only an empty answer leads to
            // the fallback texts below.
            string schluesselGefunden = XrecordEigenschaft.GibSchluessel((XrecordEigenschaft.Schluessel)schluessel);
            if (schluesselGefunden == "")
            {
                // Eigenschaften has no case here, so if XrecordEigenschaft gives no name for it,
                // the default branch logs a message and an empty string is returned.
                switch (schluessel)
                {
                    case Schluessel.AdressenFlaechen: { schluesselGefunden = GlobaleText.GibText(8502); break; }
                    case Schluessel.AdressenKonstruktionsflaechen: { schluesselGefunden = GlobaleText.GibText(8546); break; }
                    case Schluessel.AdressenEltern: { schluesselGefunden = GlobaleText.GibText(8616); break; }
                    case Schluessel.AdressenWerte: { schluesselGefunden = GlobaleText.GibText(8658); break; }
                    case Schluessel.FunktionsNamen: { schluesselGefunden = GlobaleText.GibText(8698); break; }
                    default:
                        {
                            Fehler.Info(GlobaleText.GibText(8738));
                            break;
                        }
                }
            }
            return schluesselGefunden;
        }

        public bool GibtEsXrecordFuerObjekt(ObjektID objectId, Schluessel schluessel)
        {
            // Selects the key first so that the base check looks in the xrecord of the requested
            // kind.
            SetzeSchluessel(schluessel);
            return base.GibtEsXrecordFuerObjekt(objectId);
        }

        public void SetzeSchluessel(Schluessel schluessel)
        {
            string schluesselName = GibSchluessel(schluessel);
            // On an empty name the string overload is not called, so this call sets no key and
            // logs a message instead.
            if (schluesselName != "")
            {
                SetzeSchluessel(schluesselName);
            }
            else
            {
                Fehler.Info(GlobaleText.GibText(8738));
            }
        }

        public void SetzeGrundeinstellung(Schluessel schluessel)
        {
            // A new GUID is generated on every call, even for kinds whose default does not use it,
            // so each properties default carries a different GUID.
            string exportiertAktuellGUID = ObjektID_Allgemein.ErzeugeGUID();
            // The key is selected before the default buffer is passed to the base.
            SetzeSchluessel(schluessel);
            switch (schluessel)
            {
                case Schluessel.Eigenschaften:
                    {
                        // Twelve typed values in the order of SchluesselEigenschaft: byte flags, a
                        // Real time value, empty texts for the ID and the client, the new GUID,
                        // and zeroed area and perimeter values.
                        this.SetzeGrundeinstellung(new ResultBuffer(new[]
                                                                    {
                                                                        // Exportiert
                                                                        new TypedValue((int) DxfCode.Int8, (byte) 0),
                                                                        // Export aktuell
                                                                        new TypedValue((int) DxfCode.Int8, (byte) 0),
                                                                        // Synchronisation Zeitpunkt
                                                                        new TypedValue((int) DxfCode.Real, 0.0),
                                                                        // ID im DB-Programm
                                                                        new TypedValue((int) DxfCode.Text, ""),
                                                                        // GUID
                                                                        new TypedValue((int) DxfCode.Text, exportiertAktuellGUID),
                                                                        // Objekttyp im DB-Programm
                                                                        new TypedValue((int) DxfCode.Int8, (byte) 0),
                                                                        // Mandant im DB-Programm
                                                                        new TypedValue((int) DxfCode.Text, ""),
                                                                        // Massberechnung
                                                                        new TypedValue((int) DxfCode.Int8, (byte) 0),
                                                                        // Bruttofläche
                                                                        new TypedValue((int) DxfCode.Real, 0.0),
                                                                        // Nettofläche
                                                                        new TypedValue((int) DxfCode.Real, 0.0),
                                                                        // Konstruktionsfläche
                                                                        new TypedValue((int) DxfCode.Real, 0.0),
                                                                        // Der Umfang
                                                                        new TypedValue((int) DxfCode.Real, 0.0)
                                                                    }));
                        break;

                    }
                case Schluessel.AdressenFlaechen:
                case Schluessel.AdressenKonstruktionsflaechen:
                case Schluessel.AdressenEltern:
                case Schluessel.AdressenWerte:
                case Schluessel.FunktionsNamen:
                    {
                        // Each list kind starts with a single empty text entry.
                        this.SetzeGrundeinstellung(new ResultBuffer(new[]
                        {
                            new TypedValue((int)DxfCode.Text, "")
                        }));
                        break;
                    }
            }
        }

        public bool SetzeGrundeinstellung(string schluessel)
        {
            bool schluesselName;
            // Reverse lookup: the given name is compared with the name of each kind in enum order,
            // and the first match sets that kind's default. For example, the name returned for
            // AdressenEltern selects and resets AdressenEltern.
            if (GibSchluessel(Schluessel.Eigenschaften) == schluessel)
            {
                schluesselName = true;
                SetzeGrundeinstellung(Schluessel.Eigenschaften);
            }
            else if (GibSchluessel(Schluessel.AdressenFlaechen) == schluessel)
            {
                schluesselName = true;
                SetzeGrundeinstellung(Schluessel.AdressenFlaechen);
            }
            else if (GibSchluessel(Schluessel.AdressenKonstruktionsflaechen) == schluessel)
            {
                schluesselName = true;
                SetzeGrundeinstellung(Schluessel.AdressenKonstruktionsflaechen);
            }
            else if (GibSchluessel(Schluessel.AdressenEltern) == schluessel)
            {
                schluesselName = true;
                SetzeGrundeinstellung(Schluessel.AdressenEltern);
            }
            else if (GibSchluessel(Schluessel.AdressenWerte) == schluessel)
            {
                schluesselName = true;
                SetzeGrundeinstellung(Schluessel.AdressenWerte);
            }
            else if (GibSchluessel(Schluessel.FunktionsNamen) == schluessel)
            {
                schluesselName = true;
                SetzeGrundeinstellung(Schluessel.FunktionsNamen);
            }
            else
            {
                // An unknown name sets nothing and reports false to the caller.
                schluesselName = false;
            }

            return schluesselName;
        }

        public void SetzeEinstellungenFuerKopiertesXrecord(Xrecord xrecord, ObjektID elementId, string xrecordName)
        {
            // Nothing happens unless the xrecord is open for reading and its name is one of the
            // six key names.
            if (xrecord.IsReadEnabled)
            {
                if (SetzeGrundeinstellung(xrecordName))
                {
                    // Fetched after the key and default have been set by the call above.
                    ResultBuffer xrecordGrundEinstellungRichtig = GibGrundeinstellung();
                    try
                    {
                        // UpgradeOpen switches the object to write mode before Data is replaced.
                        // An exception from these two steps is logged and not rethrown.
                        xrecord.UpgradeOpen();
                        xrecord.Data = xrecordGrundEinstellungRichtig;
                    }
                    catch (System.Exception ex)
                    {
                        Fehler.Info(GlobaleText.GibText(8794), ex, true);
                    }
                }
            }
        }
    }
}

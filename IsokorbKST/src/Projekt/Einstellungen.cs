/*
 * Holds the current project in static state, loading the template file named in the settings on
 * first access to Projekt, and lets it be replaced by LadeEigenesProjekt or written by
 * SpeichereUnter. Blob builds one JSON record from the loaded project, every settings value, each
 * position's two result lists and details about the machine, and uploads it under a new GUID path.
 * Any failure during Blob is only written to the console.
 */
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Allgemein;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Text;
using System.Windows.Controls;

namespace IsokorbKST.Projekt
{
    internal static class Einstellungen
    {
        /// <summary>
        /// Stays null until Projekt is first read or LadeEigenesProjekt runs.
        /// </summary>
        private static Projekt _projekt = null;

        public static Projekt Projekt
        {
            get
            {
                if (_projekt == null)
                {
                    Lade();
                }
                return _projekt;
            }
        }

        /// <summary>
        /// Used by DateiPfadOhneEndung to strip ".sta" from file names.
        /// </summary>
        public static string DateiEndung = "sta";
        /// <summary>
        /// Set only by SpeichereUnter, so it stays empty until the first save.
        /// </summary>
        public static string DateiName = "";

        /// <summary>
        /// Lädt Vorlage Projekt
        /// </summary>
        private static void Lade()
        {
            Serialisierung serialisierung = new Serialisierung();
            // The template path from the settings is passed through Datei.LöseVerzeichnis before
            // loading.
            string quelle = Datei.LöseVerzeichnis(Properties.Settings.Default.ProjektVorlageDatei);
            _projekt = serialisierung.Lade(quelle);
        }

        public static void SpeichereUnter(string dateiName)
        {
            Serialisierung serialisierung = new Serialisierung();
            // Reads the field rather than the property, so no template load is triggered here.
            serialisierung.Speichere(dateiName, _projekt);
            DateiName = dateiName;
        }

        public static void Blob(ObservableCollection<Ixlavio.Calculation.Isokorb.KST.Main.KstMain> Positions, bool dataSaved, string blobEvent)
        {
            try {
                // A new GUID per call gives each upload its own blob name.
                var guid = System.Guid.NewGuid();

                var blockBlobClient = new Ixlavio.Global.BlobSASClient.SASClient("blob-storage-sync.example", "https://sas-service.example/sas", "blob");
                var blobPath = @"KstCalculationProd/Transaktionsdaten/" + guid + ".json";

                Projekt projekt = Projekt;

                // Fehlerquelle: Projekt nur mit Positions gepeichert
                if (Einstellungen.Projekt.PositionsListe.Count <= 0)
                {
                    // Used only when the loaded project has no positions. The JSON is then built
                    // from this substitute, with one position per entry of Positions.
                    projekt = new Projekt { PositionsListe = new List<Position>() };
                    projekt.PositionsListe.Add(new Position());
                    for (int pos = 1; pos < Positions.Count; pos++)
                    {
                        projekt.PositionsListe.Add(new Position());
                    }
                }
                projekt.ProjektGUID = Projekt.ProjektGUID;
                projekt.Name = Projekt.Name;
                projekt.Beschreibung = Projekt.Beschreibung;
                projekt.ID = Projekt.ID;

                // Position IDs become "0", "1", … by their index in Positions. Indexes that do
                // not exist in PositionsListe are skipped.
                for (int pos = 0; pos < Positions.Count && pos < projekt.PositionsListe.Count; pos++)
                {
                    projekt.PositionsListe[pos].ID = pos.ToString();
                }

                // StringEnumConverter writes enum values as their names instead of numbers.
                var transaktionsdaten = Newtonsoft.Json.JsonConvert.SerializeObject(projekt, new Newtonsoft.Json.Converters.StringEnumConverter());
                var jElements = Newtonsoft.Json.Linq.JObject.Parse(transaktionsdaten);


                //AD Daten_Verbrauch hinzufügen
                var ads = new Dictionary<string, string>();
                // Every settings property is copied as a string under the key "Daten Verbrauch".
                foreach (SettingsProperty currentProperty in Properties.Settings.Default.Properties)
                {
                    ads[currentProperty.Name] = Properties.Settings.Default[currentProperty.Name].ToString();
                }
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(ads);
                jElements["Daten Verbrauch"] = Newtonsoft.Json.Linq.JObject.Parse(json);



                // j moves in step with i, so each entry of Positions writes into the JSON position
                // at the same index.
                int j = 0;
                for (int i = 0; i < Positions.Count; i++)
                {
                    var posnr = Positions[i];
                    var erglst1 = posnr.GetAnschlussErgLf1Liste();
                    var erglst2 = posnr.GetAnschlussErgLf2Liste();

                    var dim1 = new Newtonsoft.Json.Linq.JArray();
                    var dim2 = new Newtonsoft.Json.Linq.JArray();
                    string text;

                    for (int x = 0; x < erglst1.Count; x++)
                    {
                        // Only element [0] of each entry in the result list is kept.
                        text = Newtonsoft.Json.JsonConvert.SerializeObject(erglst1[x][0], new Newtonsoft.Json.Converters.StringEnumConverter());
                        dim2.Add(Newtonsoft.Json.Linq.JObject.Parse(text));
                    }
                    dim1.Add(dim2);

                    dim2 = new Newtonsoft.Json.Linq.JArray();

                    for (int x = 0; x < erglst2.Count; x++)
                    {
                        text = Newtonsoft.Json.JsonConvert.SerializeObject(erglst2[x][0], new Newtonsoft.Json.Converters.StringEnumConverter());
                        dim2.Add(Newtonsoft.Json.Linq.JObject.Parse(text));
                    }
                    dim1.Add(dim2);



                    // "Result Limit State" is always a two-element array, first list then second.
                    // Three and two entries give [[r,r,r],[r,r]].
                    if (j < ((Newtonsoft.Json.Linq.JArray)jElements["PositionsListe"]).Count)
                    {
                        jElements["PositionsListe"][j]["Result Limit State"] = dim1;
                    }
                    j++;
                }
                //-------------------------------------------------------------------
                jElements["created on"] = System.DateTime.Now.ToString();
                jElements["AD Username"] = Environment.UserDomainName;
                // True when the uppercase domain name contains "IS_TEST".
                jElements["AD Test_User"] = Environment.UserDomainName.ToUpper().Contains("IS_TEST");
                jElements["OS Version"] = Environment.OSVersion.VersionString;
                jElements["Software Version"] = typeof(Einstellungen).Assembly.GetName().Version.ToString();
                jElements["OS Is64BitOperatingSystem"] = Environment.Is64BitOperatingSystem.ToString();
                jElements["dataSaved"] = dataSaved;
                jElements["Blob Event"] = blobEvent;
                jElements["SettingsGUID"] = Properties.Settings.Default.SettingsGUID;
                //-------------------------------------------------------------------

                transaktionsdaten = Newtonsoft.Json.JsonConvert.SerializeObject(jElements, Newtonsoft.Json.Formatting.None);
                var byteArray = System.Text.Encoding.UTF8.GetBytes(transaktionsdaten);

                // ServicePointManager is process-wide, so forcing TLS 1.2 here also applies to
                // later connections made by the application.
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                blockBlobClient.UploadData(blobPath, byteArray);
            }
            catch (Exception er)
            {
                // Errors do not reach the caller, so a failed upload goes unnoticed apart from the
                // console line.
                Console.WriteLine(er.Message);
            }
        }

        public static void LadeEigenesProjekt(string pfad)
        {
            Serialisierung serialisierung = new Serialisierung();
            // Replaces the current project but leaves DateiName unchanged.
            _projekt = serialisierung.Lade(pfad);
        }

        /// <summary>
        /// gibt den Pfad ohne sic und Endung .sta
        /// </summary>
        public static string DateiPfadOhneEndung
        {
            get
            {
                // The substring is removed only from the file name, the extension only at the end.
                // "C:\p\a.sta" becomes "C:\p\a".
                int trenner = DateiName.LastIndexOfAny(new[] { '\\', '/' }) + 1;
                string pfad = DateiName.Substring(0, trenner) + DateiName.Substring(trenner).Replace(Properties.Settings.Default.SicherheitsDateiSubstring, "");
                if (pfad.EndsWith("." + DateiEndung))
                    pfad = pfad.Substring(0, pfad.Length - DateiEndung.Length - 1);
                return pfad;
            }
        }

    }
}

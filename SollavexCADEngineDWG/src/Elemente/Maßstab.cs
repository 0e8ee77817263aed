namespace Sollavex.CAD.EngineDWG.Elemente
{
    using Gemeinsam.WPF.Sprache;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xrecordly;

    /// <summary>
    /// Mässstab.
    /// </summary>
    internal class Maßstab
    {
        /// <summary>
        /// Standardmäßig 1, wenn die Berechnung von Grund auf schon im richtigen Maßstab mit Realmaßen gerechnet wird.
        /// </summary>
        public static double Grundeinstellung = 1;

        /// <summary>
        /// Liste mit den Bezeichnungen der Maßstäbe.
        /// </summary>
        public List<string> MassstabsListeBezeichnung
        {
            get;set;
        }

        /// <summary>
        /// Liste mit den Werten der Maßstäbe.
        /// </summary>
        public List<double> MaßstabsListeWert
        {
            get;set;
        }

        /// <summary>
        /// Konstruktor legt Liste mit möglichen Maßstäben fest.
        /// </summary>
        public Maßstab()
        {
            MassstabsListeBezeichnung = new List<string>
            {
                "1:1",
                "1:2",
                "1:2,5",
                "1:5",
                "1:7,5",
                "1:10",
                "1:20",
                "1:50",
                "1:75",
                "1:100",
                "1:150",
                "1:200",
                "1:250",
                "1:500",
                "1:750",
                "1:1000",
                "1:1250",
                "1:2000",
                "1:2500",
                "1:5000"
            };
            // Parallel to MassstabsListeBezeichnung: entry i here must be the value of label i.
            // Both lists must keep the same order and length, because the drawing stores the scale
            // as an index.
            MaßstabsListeWert = new List<double>
            {
                1,
                1.0/2.0,
                1.0/2.5,
                1.0/5.0,
                1.0/7.5,
                1.0/10,
                1.0/20,
                1.0/50,
                1.0/75.0,
                1.0/100,
                1.0/150,
                1.0/200,
                1.0/250,
                1.0/500,
                1.0/750.0,
                1.0/1000,
                1.0/1250,
                1.0/2000,
                1.0/2500,
                1.0/5000
            };
        }

        /// <summary>
        /// Destruktor.
        /// </summary>
        ~Maßstab()
        {

        }

        /// <summary>
        /// Aktualisiert alle Bmass in der Zeichnung wegen neuem Massstab, zeigt Ladebalken an. Oder berechnet Maße neu, auch wenn keine Änderung des Maßstabes festgestellt wurde.
        /// </summary>
        public void AktualisiereAlleMasse()
        {
            Zeichnung zeichnung = new Zeichnung();
            Menge mengeFunktion = new Menge();

            XrecordMenge xrdMenge = new XrecordMenge();

            // Ladebalken
            // Maßstab bei Blockreferenzen für Massberechnung aktualisieren.
            int laufIndex = 0;
            List<ObjektID> alleBlockrefs = Block.GibAlleBlockReferenzenIDs();
            List<ObjektID> alleFlächen = zeichnung.GibAlle_Flaechen();
            // The progress range is the number of block references plus the number of areas from
            // this first read.
            CADprogramm.InitialisiereFortschrittsanzeige(Lokalisierer.GibSingleton().LokalisiereText("Maße werden aktualisiert"), 0, alleBlockrefs.Count + alleFlächen.Count);

            foreach (ObjektID blockrefID in alleBlockrefs)
            {
                // The progress bar advances for every object, skipped or not, so it can reach the
                // total set on line 115.
                CADprogramm.SetzeFortschrittsanzeige(++laufIndex);
                if (xrdMenge.GibtEsXrecordFuerObjekt(blockrefID))
                {
                    // Only objects whose stored Massberechnung is 0 are recalculated. All others
                    // keep their stored values.
                    if (xrdMenge.GibMassberechnung(blockrefID) == 0)
                    {
                        mengeFunktion.SetzeAdresse(blockrefID);
                        mengeFunktion.SetzeXrecordAlleFlaechenBerechnungen();
                    }
                }
            }

            // The areas are read again after the block references have been processed. The
            // progress range still comes from the first read.
            alleFlächen = zeichnung.GibAlle_Flaechen();
            // Maßstab bei Flächen für Massberechnung aktualisieren.
            foreach (ObjektID flächenID in alleFlächen)
            {
                CADprogramm.SetzeFortschrittsanzeige(++laufIndex);
                // Only areas with a property set are considered.
                if (Flaeche.IstMitEigenschaftsatz(flächenID))
                {
                    if (xrdMenge.GibtEsXrecordFuerObjekt(flächenID))
                    {
                        if (xrdMenge.GibMassberechnung(flächenID) == 0)
                        {
                            mengeFunktion.SetzeAdresse(flächenID);
                            mengeFunktion.SetzeXrecordAlleFlaechenBerechnungen();
                        }
                    }
                }
            }

            // Resets the progress display to empty text and a range of 0 to 0 once all objects are
            // processed.
            CADprogramm.InitialisiereFortschrittsanzeige("", 0, 0);
        }

        /// <summary>
        /// Gibt den Wert des Massstabes aus zB bei Maßstab 1:10 wird eine 0,1 zurückgegeben.
        /// </summary>
        /// <returns>Massstab.</returns>
        public double GibMassstabsWert()
        {
            XrecordZeichnung xrzs = new XrecordZeichnung();
            double result = xrzs.GibMassstab();
            return result;
        }

        /// <summary>
        /// Gibt die Bezeichnung des Massstabes aus zB bei Maßstab 1:10 wird ">1:10<" zurückgegeben.
        /// </summary>
        /// <returns>Massbezeichnung.</returns>
        public string GibMassstabsBezeichnung()
        {
            string result;
            XrecordZeichnung xrzs = new XrecordZeichnung();
            double massstab = xrzs.GibMassstab();

            if (massstab < 1)
            {
                result = "1:" + (double)(1 / (double)massstab);
            }
            else
            {
                result = "1:" + massstab;
            }
            
            return result;
        }

        /// <summary>
        /// Gibt den Index in der Liste der Massstäbe zurück.
        /// </summary>
        /// <param name="massstab">double Wert des Maßstab.</param>
        /// <returns>Index.</returns>
        public int GibMassstabsBezeichnungsIndex(double massstab)
        {
            int stelle = 0;
            string tmassstab = "1:" + massstab;

            if (tmassstab.IndexOf(",") != tmassstab.Length)
            {
                tmassstab = tmassstab.Replace(".", ",");
            }

            foreach (string eintrag in MassstabsListeBezeichnung)
            {
                if (eintrag == tmassstab)
                {
                    break;
                }

                stelle++;
            }

            // If no label matches, stelle ends at the list count, one past the last valid index.
            return stelle;
        }

        /// <summary>
        /// Setzt den neuen Maßstab.
        /// </summary>
        /// <param name="massstab">Maßstab double Wert.</param>
        public void Setze(double massstab)
        {
            Zeichnung zeichnung = new Zeichnung();
            // The value is mapped to a list index because the drawing stores the scale by index,
            // not by value.
            int massstabsindex = zeichnung.Massstab.GibMassstabsBezeichnungsIndex(massstab);

            Setze(massstabsindex);
        }

        /// <summary>
        /// Setzt den neuen Maßstab.
        /// </summary>
        /// <param name="massstabsIndex">Index in Liste.</param>
        public void Setze(int massstabsIndex)
        {
            XrecordZeichnung xrz = new XrecordZeichnung();
            // The stored value is the index into MassstabsListeBezeichnung / MaßstabsListeWert.
            xrz.SetzeMassstab(massstabsIndex);

            // All dimensions are recalculated on every call, even when the index is unchanged.
            AktualisiereAlleMasse();
        }

        /// <summary>
        /// Wandelt den Maßstabswert in die Maßstabsbezeichnung um.
        /// </summary>
        /// <param name="maßstab">Wert des Maßstabes.</param>
        /// <returns>Maßstabsbezeichnung.</returns>
        public static string Wandle(double maßstab)
        {
            string result = string.Empty;

            // Values above 1 are enlargements, for example 2 becomes "2:1".
            if (maßstab > 1)
            {
                result = maßstab + ":1";
            }
            else if (maßstab <= 1 && maßstab > 0)
            {
                // Example: 0.1 gives 1.0 / 0.1 = 10, so the result is "1:10".
                result ="1:" + (1.0 / maßstab);
            }
            else
            {
                // For zero or negative values the event is only logged, and an empty string is
                // returned.
                Gemeinsam.Logbuch.Fehler.Info("Maßstab kann nicht gewandelt werden aus Maßstab-Wert = " + maßstab);
            }

            return result;
        }

        /// <summary>
        /// Wandelt die Maßstabsbezeichnung in den Maßstabswert um.
        /// </summary>
        /// <param name="maßstab">Bezeichnung des Maßstabes.</param>
        /// <returns>Maßstabswert.</returns>
        public static double Wandle(string maßstab)
        {
            // 0 is returned for empty or unparseable input, after it has been logged.
            double result = 0;

            if (!string.IsNullOrEmpty(maßstab))
            {
                string[] individuell = maßstab.Split(':');
                // Exactly one colon is required. Input such as "1:2:3" or "10" is logged and gives
                // 0.
                if (individuell.Count() == 2)
                {
                    // TryParse uses the current culture, so whether "2,5" in "1:2,5" is read as
                    // 2.5 depends on that culture.
                    bool ersteIstDouble = double.TryParse(individuell[0], out double wertErste);
                    bool zweiteIstDouble = double.TryParse(individuell[1], out double wertZweite);
                    if (ersteIstDouble && zweiteIstDouble)
                    {
                        if (wertErste == 1)
                        {
                            // Example: "1:10" gives 1.0 / 10 = 0.1.
                            result = 1.0d / wertZweite;
                        }
                        else
                        {
                            // When the first part is not 1, as in "2:1", the first part is
                            // returned as the value and the second part is ignored.
                            result = wertErste;
                        }
                    }
                    else
                    {
                        Gemeinsam.Logbuch.Fehler.Info("Maßstab kann nicht gewandelt werden aus Maßstab = " + maßstab);
                    }
                }
                else
                {
                    Gemeinsam.Logbuch.Fehler.Info("Maßstab kann nicht gewandelt werden aus Maßstab = " + maßstab);
                }
            }
            else
            {
                Gemeinsam.Logbuch.Fehler.Info("Maßstab kann nicht gewandelt werden, da der Maßstab leer ist.");
            }

            return result;
        }
    }
}

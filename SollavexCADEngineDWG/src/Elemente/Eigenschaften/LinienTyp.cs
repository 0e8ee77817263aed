/*
 * Manages the linetypes of the current drawing through Teigha transactions. It can look up or
 * create linetype table records, read the current layer's linetype, and convert every table record
 * into a LinientypElement for display. LinientypElement derives a short text pattern from the
 * record's ASCII description. Each database method opens its own transaction. When an exception
 * occurs, the method reports it through Fehler.Info, aborts, and returns whatever result it had
 * reached, such as ObjektID.Null or a partly filled list. The static methods never read the
 * instance's Typ value.
 */
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    public class LinienTyp
    {
        public enum Linientyp
        {
            VonLayer = 0,
            VonBlock = 1,
            Continuous = 2

        }
        private Linientyp _typ;

        /// <summary>
        /// Only holds one of the three enum values; none of the static methods in this class read
        /// it.
        /// </summary>
        public Linientyp Typ { get => _typ; set => _typ = value; }
        public LinienTyp()
        {
        }
        public LinienTyp(Linientyp typ)
        {
            Typ = typ;
        }

        /// <summary>
        /// Returns the id of the record named name if it already exists, otherwise creates it. The
        /// existence check reads the engine service's database, while creation uses
        /// HostApplicationServices.WorkingDatabase. The dash layout is fixed whatever values are
        /// passed: a 0.5 dash, a 0.2 gap holding shape 0, and a 0.2 gap. Negative lengths mark
        /// gaps. Since indices 0 to 2 are written, the record expects strichAnzahl of at least 3.
        /// </summary>
        public static ObjektID Erzeuge(string name, string beschreibung, double musterLänge, int strichAnzahl)
        {
            ObjektID id;
            // The table is only opened for reading here and is disposed before any write begins.
            // Has is checked before the indexer so that an unknown name yields ObjektID.Null
            // instead of a lookup failure.
            using (LinetypeTable linetypeTable = CADengineService.GibSingleton().DataBase.LinetypeTableId.GetObject(OpenMode.ForRead) as LinetypeTable)
            {
                id = linetypeTable.Has(name) ? ObjektID.Gib(linetypeTable[name]) : ObjektID.Null;
            }
            // Linientyp erzeugen
            if (id.IstNull)
            {
                Database db = HostApplicationServices.WorkingDatabase;
                using (Teigha.DatabaseServices.Transaction ta = db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // The text style table is only needed so the shape at element 1 can refer
                        // to the "STANDARD" style.
                        TextStyleTable textStyleTable = (TextStyleTable)ta.GetObject(db.TextStyleTableId, OpenMode.ForRead);

                        // Neue Linientyptabelle öffnen und die fehlenden Linien hinzufügen
                        LinetypeTable linetypeTable = (LinetypeTable)ta.GetObject(db.LinetypeTableId, OpenMode.ForWrite);

                        // Linientypdaten erzeugen
                        LinetypeTableRecord linetypeTableRecord = new Teigha.DatabaseServices.LinetypeTableRecord
                        {
                            Name = name,
                            AsciiDescription = beschreibung,
                            PatternLength = musterLänge,
                            NumDashes = strichAnzahl
                        };
                        linetypeTableRecord.SetDashLengthAt(0, 0.5);
                        linetypeTableRecord.SetDashLengthAt(1, -0.2);
                        // Element 1 carries shape number 0 in the STANDARD style, shifted by
                        // (-0.1, -0.05) and scaled to 0.1.
                        linetypeTableRecord.SetShapeStyleAt(1, textStyleTable["STANDARD"]);
                        linetypeTableRecord.SetShapeNumberAt(1, 0);
                        linetypeTableRecord.SetShapeOffsetAt(1, new Vector2d(-0.1, -0.05));
                        linetypeTableRecord.SetShapeScaleAt(1, 0.1);
                        linetypeTableRecord.SetDashLengthAt(2, -0.2);

                        // Linientyp zur Linetypetable hinzufügen
                        id = ObjektID.Gib(linetypeTable.Add(linetypeTableRecord));
                        // Registering the new record with the transaction must follow Add, so that
                        // the record is saved on Commit.
                        ta.AddNewlyCreatedDBObject(linetypeTableRecord, true);

                        ta.Commit();
                    }
                    catch (System.Exception es)
                    {
                        // Aborting discards the partly built record, so the drawing keeps no
                        // half-defined linetype.
                        Fehler.Info("Linientypen neu anlegen", es, true);
                        ta.Abort();
                    }
                }
            }
            return id;
        }

        /// <summary>
        /// Creates the "Batteries" linetype and draws a line from (0,0,0) to (50,10,0) with it in
        /// the current space. The pattern length of 0.9 equals 0.5 + 0.2 + 0.2, the absolute values
        /// of the three dash entries. Unlike Erzeuge, it does not check whether the name already
        /// exists.
        /// </summary>
        public static void ErzeugeBeispielLinieTyp()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction ta = db.TransactionManager.StartTransaction())
            {
                try
                {
                    TextStyleTable textStyleTable = (TextStyleTable)ta.GetObject(db.TextStyleTableId, OpenMode.ForRead);

                    // Neue Linientyptabelle öffnen und die fehlenden Linien hinzufügen
                    LinetypeTable linetypeTable = (LinetypeTable)ta.GetObject(db.LinetypeTableId, OpenMode.ForWrite);

                    // Linientypdaten erzeugen
                    LinetypeTableRecord linetypeTableRecord = new Teigha.DatabaseServices.LinetypeTableRecord
                    {
                        Name = "Batteries",
                        AsciiDescription = "Batteries -o|-o|-o|-o|-o|-o|-",
                        PatternLength = 0.9,
                        NumDashes = 3
                    };
                    linetypeTableRecord.SetDashLengthAt(0, 0.5);
                    linetypeTableRecord.SetDashLengthAt(1, -0.2);
                    linetypeTableRecord.SetShapeStyleAt(1, textStyleTable["STANDARD"]);
                    linetypeTableRecord.SetShapeNumberAt(1, 0);
                    linetypeTableRecord.SetShapeOffsetAt(1, new Vector2d(-0.1, -0.05));
                    linetypeTableRecord.SetShapeScaleAt(1, 0.03);
                    // The text at element 1 is scaled to 0.03, has no rotation, and is oriented
                    // along the line rather than the UCS because of the false flag.
                    linetypeTableRecord.SetShapeIsUcsOrientedAt(1, false);
                    linetypeTableRecord.SetShapeRotationAt(1, 0.0);
                    linetypeTableRecord.SetTextAt(1, "Batteries");
                    linetypeTableRecord.SetDashLengthAt(2, -0.2);

                    // Linientyp zur Linetypetable hinzufügen
                    Teigha.DatabaseServices.ObjectId id_Linetyp = linetypeTable.Add(linetypeTableRecord);
                    ta.AddNewlyCreatedDBObject(linetypeTableRecord, true);


                    BlockTableRecord btr = (BlockTableRecord)ta.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                    Line line = new Line(
                                new Point3d(0, 0, 0),
                                new Point3d(50, 10, 0));
                    // Layer, colour and other defaults are taken from the database first; the
                    // linetype assigned next then overrides the default one.
                    line.SetDatabaseDefaults(db);
                    line.LinetypeId = id_Linetyp;
                    btr.AppendEntity(line);
                    ta.AddNewlyCreatedDBObject(line, true);

                    ta.Commit();


                }
                catch (System.Exception es)
                {
                    Fehler.Info("Linientypen neu anlegen", es, true);
                    ta.Abort();
                }
            }
        }

        /// <summary>
        /// Returns the linetype id of the current layer. It returns ObjektID.Null if the layer
        /// record cannot be opened for reading or an exception occurs. GibAlleLinientypElemente
        /// uses it to resolve the "_ByLayer" entry.
        /// </summary>
        public static ObjektID GibLayerLinientypId()
        {
            ObjektID ergeb = ObjektID.Null;

            ObjektID aktLayer = Layerly.Layer.GibAktuellen();
            using (Teigha.DatabaseServices.Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    LayerTableRecord layerRec = transaction.GetObject(aktLayer.GibObjectID(), OpenMode.ForRead) as LayerTableRecord;
                    if (layerRec != null && layerRec.IsReadEnabled)
                    {
                        ergeb = new ObjektID(layerRec.LinetypeObjectId);
                    }
                    else { Fehler.Info("Aktueller Layer konnte nicht geöffnet werden."); }

                    // The transaction is committed even though it only reads, which ends it
                    // normally before the using block disposes it.
                    transaction.Commit();
                }
                catch (System.Exception exc)
                {
                    Fehler.Info(exc, true);
                    transaction.Abort();
                }
            }

            return ergeb;
        }

        /// <summary>
        /// Lets the caller choose the name and label, so the current layer's linetype data can be
        /// listed under "_ByLayer" with the label "Layer".
        /// </summary>
        private static LinientypElement Parsen(LinetypeTableRecord linetypeTableRecord, string bezeichnung, string name)
        {

            string beschreibung = linetypeTableRecord.AsciiDescription;
            double musterLänge = linetypeTableRecord.PatternLength;
            int anzNum = linetypeTableRecord.NumDashes;
            // The array has one slot per dash. A record with NumDashes of 0 yields an empty array,
            // and the loop is skipped.
            double[] elementeArr = new double[anzNum];
            if (anzNum > 0)
            {
                for (int i = 0; i < anzNum; i++)
                {
                    elementeArr[i] = linetypeTableRecord.DashLengthAt(i);
                }
            }
            LinientypElement element = new LinientypElement(name, anzNum, elementeArr, musterLänge, beschreibung, bezeichnung);
            return element;
        }

        /// <summary>
        /// Both the name and the label come from the record's own name.
        /// </summary>
        private static LinientypElement Parsen(LinetypeTableRecord linetypeTableRecord)
        {
            string bezeichnung = linetypeTableRecord.Name;
            string name = linetypeTableRecord.Name;
            string beschreibung = linetypeTableRecord.AsciiDescription;
            double musterLänge = linetypeTableRecord.PatternLength;
            int anzNum = linetypeTableRecord.NumDashes;
            double[] elementeArr = new double[anzNum];
            if (anzNum > 0)
            {
                for (int i = 0; i < anzNum; i++)
                {
                    elementeArr[i] = linetypeTableRecord.DashLengthAt(i);
                }
            }
            LinientypElement element = new LinientypElement(name, anzNum, elementeArr, musterLänge, beschreibung, bezeichnung);
            return element;
        }

        /// <summary>
        /// Gibt eine Liste mit daten der verfügbaren Liniliniennamen aus
        /// </summary>
        /// <returns></returns>
        public static List<string> GibAlleNamen()
        {
            // Names are collected in table order. If an exception occurs during enumeration, the
            // names gathered up to that point are still returned.
            List<string> auflistung = new List<string>();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction transaction = db.TransactionManager.StartTransaction())
            {
                try
                {

                    LinetypeTable tb = transaction.GetObject(
                    db.LinetypeTableId,
                    OpenMode.ForRead) as LinetypeTable;

                    if (tb != null && tb.IsReadEnabled)
                    {
                        LinetypeTableRecord linetypeTableRecord = null;

                        foreach (ObjectId ltID in tb)
                        {
                            linetypeTableRecord = transaction.GetObject(ltID, OpenMode.ForRead) as LinetypeTableRecord;
                            if (linetypeTableRecord != null && linetypeTableRecord.IsReadEnabled)
                            {
                                string namex = linetypeTableRecord.Name;
                                auflistung.Add(namex);
                            }
                        }
                    }
                    else { Fehler.Info("Linien anzeigen"); }
                }
                catch (System.Exception exc)
                {
                    Fehler.Info("Linien anzeigen", exc, true);
                    transaction.Abort();
                }
            }
            return auflistung;
        }
        /// <summary>
        /// Builds one element per readable linetype record. For the "_ByLayer" record it
        /// substitutes the data of the current layer's linetype but keeps the "_ByLayer" name.
        /// </summary>
        internal static List<LinientypElement> GibAlleLinientypElemente()
        {

            List<LinientypElement> auflistung = new List<LinientypElement>();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction transaction = db.TransactionManager.StartTransaction())
            {
                try
                {

                    LinientypElement element = null;
                    LinetypeTable tb = transaction.GetObject(
                    db.LinetypeTableId,
                    OpenMode.ForRead) as LinetypeTable;

                    if (tb != null && tb.IsReadEnabled)
                    {
                        LinetypeTableRecord linetypeTableRecord = null;

                        foreach (ObjectId ltID in tb)
                        {
                            linetypeTableRecord = transaction.GetObject(ltID, OpenMode.ForRead) as LinetypeTableRecord;
                            if (linetypeTableRecord != null && linetypeTableRecord.IsReadEnabled)
                            {
                                // The comparison is exact and case-sensitive, so only a record
                                // named exactly "_ByLayer" is resolved through the layer.
                                if (linetypeTableRecord.Name.Equals("_ByLayer"))
                                {
                                    ObjektID objID = GibLayerLinientypId();
                                    if (objID != ObjektID.Null)
                                    {
                                        // Reassigning the loop variable is harmless, since the
                                        // next iteration fetches a fresh record.
                                        linetypeTableRecord = transaction.GetObject(objID.GibObjectID(), OpenMode.ForRead) as LinetypeTableRecord;
                                        if (linetypeTableRecord != null && linetypeTableRecord.IsReadEnabled)
                                        {
                                            element = Parsen(linetypeTableRecord, "Layer", "_ByLayer");
                                        }
                                    }
                                    else { Fehler.Info("Layerlinientyp konnte nicht ermitteltweden."); }
                                }
                                else
                                {
                                    element = Parsen(linetypeTableRecord);
                                }
                                // If the layer's line type cannot be read, no element is added.
                                if (element != null) auflistung.Add(element);
                                // Resetting prevents a failed "_ByLayer" lookup from adding the
                                // element of the previous record a second time.
                                element = null;
                            }
                        }
                    }
                    else { Fehler.Info("Linien anzeigen"); }
                }
                catch (System.Exception exc)
                {
                    Fehler.Info("Linien anzeigen", exc, true);
                    transaction.Abort();
                }
            }
            return auflistung;
        }
        /// <summary>
        /// Linientypen aus der aktuellen Zeichnung
        /// </summary>
        /// <returns></returns>
        public static ObjektID GibID(string linientypName)
        {
            // This default-constructed id is returned if the table cannot be read or the lookup
            // throws.
            ObjektID linientypID = new ObjektID();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction transaction = db.TransactionManager.StartTransaction())
            {
                try
                {

                    LinetypeTable tb = transaction.GetObject(
                        db.LinetypeTableId,
                        OpenMode.ForRead) as LinetypeTable;

                    if (tb != null && tb.IsReadEnabled)
                    {
                        // There is no Has check here, so a name that is not in the table is
                        // handled by the catch block.
                        linientypID = ObjektID.Gib(tb[linientypName]);
                    }
                    else { Fehler.Info("Linientyp von Layer ermitteln."); }
                }
                catch (System.Exception exc)
                {
                    Fehler.Info("Linientyp von Layer ermitteln.", exc, true);
                    transaction.Abort();
                }
            }
            return linientypID;
        }
    }

    #region Linientyp


    /// <summary>
    /// Linientypelement zur Funktion linietypen (Anzeige in den Eigenschaften)
    /// </summary>
    internal class LinientypElement
    {
        private string _bezeichnung;
        private string _name;
        private int _anzahlElemente;
        private double[] _elementLängen;
        private double _patternLänge;
        private string _beschreibung;
        private string _linientypMuster;
        /// <summary>
        /// These are the pattern characters searched for in the ASCII description to find where its
        /// drawn pattern begins.
        /// </summary>
        private readonly char[] arr = { '_', '.', '-', '/', '\\', '|' };

        public string Bezeichnung { get => _bezeichnung; set => _bezeichnung = value; }
        public string Name { get => _name; private set => _name = value; }
        public int AnzahlElemente { get => _anzahlElemente; private set => _anzahlElemente = value; }
        public double[] ElementLängen { get => _elementLängen; private set => _elementLängen = value; }
        public double PatternLänge { get => _patternLänge; private set => _patternLänge = value; }
        public string Beschreibung { get => _beschreibung; private set => _beschreibung = value; }
        public string LinientypMuster { get => _linientypMuster; private set => _linientypMuster = value; }

        /// <summary>
        /// Linientypelement zur Funktion linietypen (Anzeige in den Eigenschaften)
        /// </summary>
        public LinientypElement(string name, int anzahlElemente, double[] elementLängen
                                , double patternLänge, string beschreibung, string bezeichnung)
        {
            Name = name;
            AnzahlElemente = anzahlElemente;
            ElementLängen = elementLängen;
            PatternLänge = patternLänge;
            Beschreibung = beschreibung;
            Bezeichnung = bezeichnung;
            // Must run after Beschreibung has been set, because the pattern is derived from it.
            LinienMusterBestimmen();
        }

        /// <summary>
        /// Grafisches Muster ermitteln
        /// </summary>
        private void LinienMusterBestimmen()
        {
            if (!Beschreibung.IsNullOrEmpty())
            {

                //Startwert 0
                int indxx = 0;
                // The loop runs until a pattern start is found or no pattern character remains.
                // Example with "Batteries -o|-o|-o|-o|-o|-o|-": '-' is at index 10, and the next
                // character 'o' is not in arr. The copy is cut to start at index 12, giving
                // "|-o|-o|-o|-o|-o|-". There '|' is at 0 and '-' follows, so LinientypMuster
                // becomes "-o|-o|-o|-o|-o|-".
                bool gefunden = false;

                String beschreibung = Beschreibung;
                //den beschreibungswert durchlaufen
                do
                {
                    //findet den ersten inkommenden wert aus der arrayliste arr in der beschreibung
                    indxx = beschreibung.IndexOfAny(arr);

                    //Wenn ein Element gefunden wird
                    if (indxx != -1)
                    {
                        // den index bestimmnen, wo es loßgeht
                        int indx2 = 1;
                        //so lange durchgehen, wie Lehrzeichen erkannt und überspringen
                        for (; indxx + indx2 < beschreibung.Length && beschreibung[indxx + indx2] == ' '; indx2++) ;
                        // indxx now points to the first non-space character after the match, or to
                        // the end of the string.
                        indxx += indx2;
                        //überprüfen ob von dem Platz aus eines der zeichen stimmt
                        gefunden = indxx < beschreibung.Length && arr.Contains(beschreibung[indxx]);
                        if (gefunden)
                        {
                            LinientypMuster = beschreibung.Substring(indxx);
                        }
                        else
                        {
                            // Cutting one character past the checked position means each pass
                            // shortens the copy. Math.Min keeps the start within range, so the
                            // copy eventually runs out of pattern characters and the loop ends.
                            beschreibung = beschreibung.Substring(Math.Min(++indxx, beschreibung.Length));
                        }
                    }
                    else
                    {
                        // This compares the full description, not the shortened copy, so text
                        // without any pattern character ends up here.
                        if (Beschreibung.Equals("Continuous"))
                        {
                            LinientypMuster = "_";
                            gefunden = true;
                        }
                        else
                        {
                            LinientypMuster = Gemeinsam.Allgemein.Strings.unbekannt;
                            gefunden = true;
                        }
                    }
                } while (!gefunden);

            }
            else { LinientypMuster = Gemeinsam.Allgemein.Strings.unbekannt; }
        }
    }
    #endregion

}

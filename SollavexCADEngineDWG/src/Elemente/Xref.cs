/*
 * Collects the file references of the current working drawing into one list of XrefElement
 * entries: attached DWG drawings first, then raster image definitions, then PDF underlay
 * definitions. GibDateiReferenezen creates the list and passes it by ref to three collectors, and
 * each one reads HostApplicationServices.WorkingDatabase in its own read-only transaction and
 * appends to it. DWG references come from a recursive walk of the host's xref graph, while images
 * and PDFs come from iterating their definition dictionaries. An exception inside one collector
 * goes to Fehler.Info and stops only that collector, so entries added earlier stay in the list and
 * the later collectors still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

using Sollavex.Einstellung;
using Sollavex.Gemeinsam.Logbuch;


namespace Sollavex.CAD.EngineDWG.Elemente
{
    using Gemeinsam.WPF;
    using Gemeinsam.Basis;

    /// <summary>
    /// Klasse zum Ermitteln der angebundenen Xrefs.
    /// </summary>
    internal class Xref
    {
        /// <summary>
        /// Methode zum Feststellen ob ein angegebener Block zu einem Xref gehört.
        /// </summary>
        /// <param name="objektID">ObjektID des zu untersuchenden Blocks</param>
        /// <returns>Gibt immer false zurück</returns>
        public static bool IstXref(ObjektID objektID)
        {
            return false;
        }

        public static void GibListeAus()
        {
        }

        /// <summary>
        /// Ermittlung aller Referenzen die in der Konstruktion verwendet werden.
        /// </summary>
        /// <returns>Liste mit allen verwendeten Xrefs/DWGs</returns>
        public static List<XrefElement> GibDateiReferenezen()
        {
            // The three calls below fill this shared list in order, so the entries are grouped by
            // kind: DWG, then images, then PDF.
            List<XrefElement> dateiReferenzen = new List<XrefElement>();

            //Dateireferenzen DWG ermitteln
            ErmittleDWGReferenzen(ref dateiReferenzen);

            //Dateireferenzen Rasterbilder ermitteln
            ErmittleBilderReferenzen(ref dateiReferenzen);

            //Dateireferenzen PDF ermitteln
            ErmittlePDFReferenzen(ref dateiReferenzen);

            return dateiReferenzen;
        }

        /// <summary>
        /// Ermittlung aller DWG-Referenzen die in der Konstruktion verwendet werden.
        /// </summary>
        /// <param name="dateiReferenzen">Liste mit den ermittlelten Referenzen</param>
        public static void ErmittleDWGReferenzen(ref List<XrefElement> dateiReferenzen)
        {
            //Dateireferenzen DWG ermitteln

            Database aktuelleKonstruktion = HostApplicationServices.WorkingDatabase;

            // Nothing is written, so the transaction is disposed without a commit.
            using (Transaction transaktion = aktuelleKonstruktion.TransactionManager.StartTransaction())
            {
                try
                {
                    //Holt den Baum der DWG-Xrefs
                    XrefGraphNode xrefRoot = aktuelleKonstruktion.GetHostDwgXrefGraph(true).RootNode as XrefGraphNode;
                    // The root node stands for the host drawing itself; the walk lists only nodes
                    // reached through its outgoing edges, so the host is never added as its own
                    // reference.
                    GibAlleXrefReferezen(transaktion, xrefRoot, ref dateiReferenzen);

                }
                catch (System.Exception fehler)
                {
                    // An error here leaves the list as far as the walk got, and the image and PDF
                    // collectors still run afterwards.
                    Fehler.Info(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17346), fehler, true);
                }
            }
        }

        /// <summary>
        /// Baum durchsuchen mit der Liste der Xrefs
        /// </summary>
        /// <param name="transaktion">aktuelle Datenbanktransaktion</param>
        /// <param name="elementVonBaum">Element in der iteration</param>
        /// <param name="dateiReferenzen">Liste der Dateireferenzen</param>
        private static void GibAlleXrefReferezen(Transaction transaktion, GraphNode elementVonBaum, ref List<XrefElement> dateiReferenzen, List<GraphNode> pfad = null)
        {
            // Recursion into each child also records nested attachments; a drawing reached along
            // several paths is added once per path. pfad holds the drawings above this one.
            pfad = pfad ?? new List<GraphNode> { elementVonBaum };
            // Out(i) for i from 0 to NumOut-1 visits every direct child of this node.
            for (int numerator = 0; numerator < elementVonBaum.NumOut; numerator++)
            {
                // A child that is not an XrefGraphNode fails the cast and is skipped.
                XrefGraphNode node = elementVonBaum.Out(numerator) as XrefGraphNode;

                if (node != null)
                {
                    // Status is the XrefStatus member name, and Datum is the drawing's update time
                    // formatted with a fixed culture; if the node has no Database, Datum and Pfad
                    // stay null.
                    XrefElement referenz = new XrefElement() { Name = node.Name, Status = System.Enum.GetName(typeof(XrefStatus), node.XrefStatus), Datum = node.Database?.Tduupdate.ToString(new CultureInfo(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17430))), Pfad = node.Database?.Filename };

                    // Without a database there is no file name, so Größe and Typ are left unset as
                    // well.
                    if (node.Database != null)
                    {
                        FileInfo referenzDatei = new FileInfo(node.Database.Filename);

                        if (referenzDatei.Exists)
                        {
                            // Größe is filled only if the file is found on disk at the drawing's
                            // file name.
                            referenz.Größe = Gemeinsam.Allgemein.Datei.GibDateigröße(referenzDatei.Length);
                        }
                        // The extension comes from the path alone, so it is set even when the file
                        // is missing; it includes the leading dot, for example ".dwg".
                        referenz.Typ = referenzDatei.Extension;
                    }
                    dateiReferenzen.Add(referenz);

                    // Depth-first: a child's own attachments follow it directly in the list. A
                    // drawing already on the path closes a cycle and is not descended into again.
                    if (!pfad.Contains(node))
                    {
                        // pfad is one list shared by the whole recursion: a node is pushed before
                        // the call and popped after it, so at any moment it holds exactly the
                        // current chain from the root.
                        pfad.Add(node);
                        GibAlleXrefReferezen(transaktion, node, ref dateiReferenzen, pfad);
                        pfad.Remove(node);
                    }
                }
            }
        }

        /// <summary>
        /// Ermittlung aller Bilder-Referenzen die in der Konstruktion verwendet werden.
        /// </summary>
        /// <param name="dateiReferenzen">Liste mit den ermittelten Referenzen</param>
        public static void ErmittleBilderReferenzen(ref List<XrefElement> dateiReferenzen)
        {
            Database aktuelleKonstruktion = HostApplicationServices.WorkingDatabase;

            using (Transaction transaktion = aktuelleKonstruktion.TransactionManager.StartTransaction())
            {
                try
                {
                    // GetImageDictionary returns the id of the drawing's image definition
                    // dictionary; the as-cast gives null if that object is not a dictionary.
                    DBDictionary bildWörterbuch = transaktion.GetObject(RasterImageDef.GetImageDictionary(aktuelleKonstruktion), OpenMode.ForRead) as DBDictionary;
                    if (bildWörterbuch != null && bildWörterbuch.IsReadEnabled)
                    {
                        foreach (DBDictionaryEntry bildEintrag in bildWörterbuch)
                        {
                            ObjectId bildID = bildEintrag.Value;
                            // An entry whose object is not a RasterImageDef, or cannot be read, is
                            // skipped.
                            RasterImageDef bildDefinition = transaktion.GetObject(bildID, OpenMode.ForRead) as RasterImageDef;

                            if (bildDefinition != null && bildDefinition.IsReadEnabled)
                            {
                                // Name is the entry's key in the image dictionary, and Pfad keeps
                                // the stored source file name; size, date and type below are taken
                                // from the active file name instead.
                                XrefElement referenz = new XrefElement() { Name = bildWörterbuch.NameAt(bildID), Pfad = bildDefinition.SourceFileName, Status = bildDefinition.IsLoaded.ToString() };

                                // An empty active file name leaves Größe, Datum and Typ unset.
                                if (bildDefinition.ActiveFileName != "")
                                {
                                    FileInfo referenzDatei = new FileInfo(bildDefinition.ActiveFileName);

                                    if (referenzDatei.Exists)
                                    {
                                        referenz.Größe = Gemeinsam.Allgemein.Datei.GibDateigröße(referenzDatei.Length);
                                        // Unlike DWG entries, the date here is the file's last
                                        // write time on disk, formatted with the same fixed
                                        // culture.
                                        referenz.Datum = referenzDatei.LastWriteTime.ToString(new CultureInfo(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17430)));
                                    }
                                    referenz.Typ = referenzDatei.Extension;
                                }

                                // Status holds one of two fixed texts depending on IsLoaded; the
                                // same pair is used for PDF entries.
                                referenz.Status = bildDefinition.IsLoaded ? btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17474) : btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17444);
                                dateiReferenzen.Add(referenz);
                            }
                        }
                    }
                }
                catch (System.Exception fehler)
                {
                    // A failure stops image collection at the current entry; DWG entries already
                    // in the list are kept, and PDF collection still runs.
                    Fehler.Info(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17492), fehler, true);
                }
            }
        }

        /// <summary>
        /// Ermittlung aller PDF-Referenzen die in der Konstruktion verwendet werden.
        /// </summary>
        /// <param name="dateiReferenzen">Liste mit den ermittelten Referenzen</param>
        public static void ErmittlePDFReferenzen(ref List<XrefElement> dateiReferenzen)
        {
            Database aktuelleKonstruktion = HostApplicationServices.WorkingDatabase;

            using (Transaction transaktion = aktuelleKonstruktion.TransactionManager.StartTransaction())
            {
                try
                {
                    // PDF underlay definitions are reached through the named objects dictionary
                    // rather than through a dedicated lookup like images.
                    DBDictionary namenObjektWörterbuch = transaktion.GetObject(aktuelleKonstruktion.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                    // The key names the sub-dictionary that holds PdfDefinition objects.
                    string unterlegeKey = UnderlayDefinition.GetDictionaryKey(typeof(PdfDefinition));

                    // A drawing without PDF underlays has no entry under this key, so nothing is
                    // added and no exception is raised.
                    if ((unterlegeKey != null) && (namenObjektWörterbuch != null) && namenObjektWörterbuch.Contains(unterlegeKey))
                    {
                        DBDictionary pdfWörterbuch = transaktion.GetObject(namenObjektWörterbuch.GetAt(unterlegeKey), OpenMode.ForRead) as DBDictionary;
                        if ((pdfWörterbuch != null) && pdfWörterbuch.IsReadEnabled)
                        {
                            foreach (DBDictionaryEntry pdfEintrag in pdfWörterbuch)
                            {
                                ObjectId pdfID = pdfEintrag.Value;

                                PdfDefinition pdfDefinition = transaktion.GetObject(pdfID, OpenMode.ForRead) as PdfDefinition;
                                // Entries that are not PdfDefinition objects, or that cannot be
                                // read, are skipped.
                                if ((pdfDefinition != null) && pdfDefinition.IsReadEnabled)
                                {
                                    // Status is not set here but below from Loaded; Name is the
                                    // entry's key in the PDF dictionary.
                                    XrefElement referenz = new XrefElement() { Name = pdfWörterbuch.NameAt(pdfID), Pfad = pdfDefinition.SourceFileName };
                                    // As with images, an empty active file name leaves Größe,
                                    // Datum and Typ unset.
                                    if (pdfDefinition.ActiveFileName != "")
                                    {
                                        FileInfo referenzDatei = new FileInfo(pdfDefinition.ActiveFileName);

                                        if (referenzDatei.Exists)
                                        {
                                            referenz.Größe = Gemeinsam.Allgemein.Datei.GibDateigröße(referenzDatei.Length);
                                            referenz.Datum = referenzDatei.LastWriteTime.ToString(new CultureInfo(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17430)));
                                        }
                                        referenz.Typ = referenzDatei.Extension;
                                    }

                                    referenz.Status = pdfDefinition.Loaded ? btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17474) : btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17444);
                                    dateiReferenzen.Add(referenz);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception fehler)
                {
                    // A failure here keeps all DWG and image entries that were collected before
                    // it.
                    Fehler.Info(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17582), fehler, true);
                }
            }
        }
    }
}

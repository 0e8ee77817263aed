/*
 * Reads and edits the view and viewport tables of the host's working database, and switches the
 * editor to a chosen view. GibBenannte walks the named views inside a read-only transaction and
 * logs any exception instead of throwing it. ErstelleGeteilteAnsicht builds a two-pane split from
 * two viewport records and makes clones of them the active viewports. WähleAnsicht only acts once
 * the editor reports it is initialised.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Modus;

using Sollavex.Gemeinsam.Logbuch;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

using System;
using System.Collections.Generic;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
    class Ansichten : CADeditorBasis
    {
        /// <summary>
        /// Opens the view table and each view record for read, wrapping every record in an
        /// AbstractViewPE that lives only inside its using block; the list is returned as created
        /// here.
        /// </summary>
        internal static List<String> GibBenannte()
        {
            List<String> liste = new List<String>();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                try
                {
                    // The table is opened through its ObjectId with erased objects excluded and
                    // locked layers forced open; the records inside are opened through the
                    // transaction.
                    using (ViewTable vt = (ViewTable)db.ViewTableId.GetObject(OpenMode.ForRead, false, true))
                    {
                        foreach (ObjectId id in vt)
                        {
                            using (ViewTableRecord vwr = (ViewTableRecord)trans.GetObject(id, OpenMode.ForRead))
                            {
                                AbstractViewPE v = new AbstractViewPE(vwr);
                            }
                        }
                    }
                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    // The exception is logged and swallowed, so the transaction is disposed
                    // without Commit and the caller still gets the list.
                    Fehler.Info(e, true);
                }
            }

            return liste;
        }

        /// <summary>
        /// Nothing happens when the viewport table can't be opened for write or a record named
        /// "Teilung" already exists; in that case the transaction is disposed without Commit.
        /// </summary>
        internal static void ErstelleGeteilteAnsicht()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction TransaktionManager = db.TransactionManager.StartTransaction())
            {
                ViewportTable tabelleAnsichtsFenster = TransaktionManager.GetObject(db.ViewportTableId, OpenMode.ForWrite) as ViewportTable;
                if (tabelleAnsichtsFenster != null && tabelleAnsichtsFenster.IsWriteEnabled)
                {
                    if (tabelleAnsichtsFenster.Has("Teilung") == false)
                    {
                        // Viewport corners are fractions of the drawing window, so (0,0) to
                        // (1,0.5) is the lower half and the next record, (0,0.5) to (1,1), the
                        // upper half; both share the name "Teilung".
                        ViewportTableRecord ansichtFensterShrink = new ViewportTableRecord();
                        tabelleAnsichtsFenster.Add(ansichtFensterShrink);
                        // Each new record is added to the table before it is registered with the
                        // transaction and before its properties are set.
                        TransaktionManager.AddNewlyCreatedDBObject(ansichtFensterShrink, true);
                        ansichtFensterShrink.Name = "Teilung";
                        ansichtFensterShrink.LowerLeftCorner = new Point2d(0, 0);
                        ansichtFensterShrink.UpperRightCorner = new Point2d(1, 0.5);


                        ViewportTableRecord ansichtsFensterColumns = new ViewportTableRecord();
                        tabelleAnsichtsFenster.Add(ansichtsFensterColumns);
                        TransaktionManager.AddNewlyCreatedDBObject(ansichtsFensterColumns, true);
                        ansichtsFensterColumns.Name = "Teilung";
                        ansichtsFensterColumns.LowerLeftCorner = new Point2d(0, 0.5);
                        ansichtsFensterColumns.UpperRightCorner = new Point2d(1, 1);

                        // Every current "*Active" viewport is erased first, so after the clones
                        // below the only active viewports are the two halves.
                        foreach (ObjectId idObjekt in tabelleAnsichtsFenster)
                        {
                            ViewportTableRecord ansichtFenster = TransaktionManager.GetObject(idObjekt, OpenMode.ForRead) as ViewportTableRecord;
                            if (ansichtFenster != null && tabelleAnsichtsFenster.IsReadEnabled)
                            {
                                if (ansichtFenster.Name == "*Active")
                                {
                                    // The record was opened for read, so it must be upgraded
                                    // before Erase.
                                    ansichtFenster.UpgradeOpen();
                                    ansichtFenster.Erase();
                                }
                            }
                        }

                        foreach (ObjectId idObjekt in tabelleAnsichtsFenster)
                        {
                            ViewportTableRecord ansichtFenster = TransaktionManager.GetObject(idObjekt, OpenMode.ForRead) as ViewportTableRecord;
                            if (ansichtFenster.Name == "Teilung")
                            {
                                // Each "Teilung" record is cloned and renamed "*Active", so the
                                // host shows the split while the "Teilung" originals stay in the
                                // table.
                                ViewportTableRecord clone = ansichtFenster.Clone() as ViewportTableRecord;
                                tabelleAnsichtsFenster.Add(clone);
                                clone.Name = "*Active";
                                TransaktionManager.AddNewlyCreatedDBObject(clone, true);
                            }
                        }

                        TransaktionManager.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the background colour, gives the editor form focus and refreshes the drawing;
        /// returns at once if the editor is not initialised.
        /// </summary>
        internal static void WähleAnsicht(string name)
        {
            if( false == IstCADeditorInitialisiert()) return;

            Hintergrundfarbe.Setze();
            CADeditorForm.Focus();
            Zeichnung.Aktualisiere(true);
        }
    }
}

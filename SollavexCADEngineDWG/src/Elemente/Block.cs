/*
 * Wraps block references and block table records of the working drawing database behind ObjektID
 * handles. Most operations open their own transaction on HostApplicationServices.WorkingDatabase
 * and turn the ObjektID into an ObjectId with GibObjectID. They read or write, then commit. On an
 * exception they log through Logbuch, abort and return a default (false, an empty list, a zero
 * point or an empty Wert) instead of throwing. Helpers that take a Transaction parameter
 * (GibBlockEintrag, GibBlockReferenzId, GibAttributCollection, GibAlleBlockEintraegeNamen,
 * FiltereBlockReferenzen) run inside the caller's transaction and never commit. Insert paths first
 * make sure a block table record with the requested name exists, importing it from a DWG file if
 * needed, then create a BlockReference in the current space and copy attribute definitions into
 * it. Export flags and related values live in Xrecords handled by the Xrecordly classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Logbuch = Sollavex.Gemeinsam.Logbuch;
// ^Block = BlockReferenz ist hier Block genannt
namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// One instance stands for one block reference, addressed by the ObjektID inherited from
    /// Objekt. EinfügePunkt and Skalierung query the database on each read, while Name caches after
    /// its first successful read. Most members are static and work on any ObjektID passed in, so
    /// they can be used without creating an instance.
    /// </summary>
    public class Block : Objekt
    {
        /// <summary>
        /// Holds the last value written through the EinfügePunkt setter. The getter never reads
        /// this field; it always asks the database.
        /// </summary>
        private Punkt _einfügePunkt;
        /// <summary>
        /// Cache for the scale factors. The Skalierung getter refreshes it whenever the reference
        /// can be read, and keeps the previous value when it can't. The setter compares new values
        /// against this cache rather than against the database.
        /// </summary>
        private Punkt _skalierung;
        /// <summary>
        /// Starts as "" from the constructor. Name fills it on the first successful read and
        /// afterwards returns it without touching the database, so a later change of the referenced
        /// block is not seen through this instance.
        /// </summary>
        private string _name;

        /// <summary>
        /// Einfügepunkt der BlockReferenz (Block)
        /// </summary>
        public Punkt EinfügePunkt
        {
            // Each read goes through GibEinfügePunkt, which opens its own transaction. If the id
            // is not a readable block reference, the result is (0,0,0), which cannot be told apart
            // from a real insertion point at the origin.
            get { return GibEinfügePunkt(ObjektID); }
            set
            {
                // Writes only when the point differs from the one currently in the database, which
                // the getter also reads.
                if (value == GibEinfügePunkt(ObjektID)) return;
                // SetzeEinfügePunkt swallows and logs its own exceptions, so the field on the next
                // line is updated whether or not the database write succeeded.
                SetzeEinfügePunkt(ObjektID, value);
                _einfügePunkt = value;
            }
        }
        /// <summary>
        /// Skalierung der BlockReferenz (Block)
        /// </summary>
        public Punkt Skalierung
        {
            get
            {

                // Opens a separate short transaction for every read of the property. Callers that
                // read it in a loop pay one transaction per call.
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // The as-cast yields null for objects that are not block references. In
                        // that case the cache is left untouched and its previous value is
                        // returned.
                        BlockReference blockReference = tr.GetObject(ObjektID.GibObjectID(), OpenMode.ForRead) as BlockReference;
                        if (blockReference != null && blockReference.IsReadEnabled)
                        {
                            // ScaleFactors is converted to a Punkt, so X, Y and Z carry the three
                            // axis factors of the reference.
                            _skalierung = Punkt.GibPunkt(blockReference.ScaleFactors);
                        }
                        // The commit happens before the goto, so leaving the using block through
                        // the jump disposes a transaction that has already ended.
                        tr.Commit();
                        // Stelle ab wann getan!
                        goto stelleab;
                    }
                    catch (Exception ex)
                    {
                        // On failure the exception is logged, the transaction is aborted, and the
                        // getter still returns whatever the cache held before this call.
                        Logbuch.Fehler.Info("Fehler", ex, true);
                        tr.Abort();
                        goto stelleab;
                    }
                }
                // Stelle ab er startet hier!
            stelleab:
                return _skalierung;
            }
            set
            {
                // Compares against the cached field, not the database. A value equal to the last
                // cached one is skipped even if the reference was rescaled elsewhere since the
                // last read.
                if (value == _skalierung) return;
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // Opening ForWrite requires the object to be writable. A locked or
                        // non-reference object either fails the check below or throws into the
                        // catch.
                        BlockReference blockReference = tr.GetObject(ObjektID.GibObjectID(), OpenMode.ForWrite) as BlockReference;
                        if (blockReference != null && blockReference.IsWriteEnabled)
                        {
                            // The cache is updated only once the reference is open for write, and
                            // before the Scale3d conversion is assigned. If that assignment
                            // throws, the cache already holds the new value while the transaction
                            // is aborted.
                            _skalierung = value;
                            blockReference.ScaleFactors = _skalierung.GibScale3d();
                        }
                        tr.Commit();
                    }
                    catch (Exception ex)
                    {
                        Logbuch.Fehler.Info("Fehler", ex, true);
                        tr.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Gibt an das das EntityElement ein Block ist.
        /// </summary>
        public bool Ist
        {
            // Each read opens a transaction through the static IstBlock(ObjektID), which also
            // classifies erased objects.
            get { return IstBlock(ObjektID); }
        }
        public string Name
        {
            get
            {
                // The database is queried only while the cache is empty. A failed or unreadable
                // read leaves "", so the next access tries again.
                if (string.IsNullOrEmpty(_name))
                {
                    using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            // A direct cast is used here, so an object that is not a
                            // BlockReference throws InvalidCastException. That lands in the catch,
                            // is logged, and Name stays "".
                            BlockReference entity = (BlockReference)tr.GetObject(ObjektID.GibObjectID(), OpenMode.ForRead);
                            if (entity != null && entity.IsReadEnabled)
                            {
                                _name = entity.Name;
                            }
                            tr.Commit();
                            // Stelle ab wann getan!
                            goto stelleab;
                        }
                        catch (Exception ex)
                        {
                            Logbuch.Fehler.Info("Fehler", ex, true);
                            tr.Abort();
                            goto stelleab;
                        }
                    }
                    // Stelle ab er startet hier!
                }
            // The label sits outside the if, so both the cached path and the freshly read path
            // return through it.
            stelleab:
                return _name;
            }
        }


        /// <summary>
        /// The constructor only stores the id through the base class. No database access happens
        /// until a property or method is used.
        /// </summary>
        public Block(ObjektID objektID)
            : base(objektID)
        {
            // Starting with "" makes the Name getter read from the database on first use.
            _name = "";
        }

        /// <summary>
        /// A pure type test on an already opened object. Callers run it inside their own
        /// transaction after GetObject.
        /// </summary>
        internal static bool IstBlock(DBObject dbObject)
        {
            return (dbObject is BlockReference);
        }
        /// <summary>
        /// Es wird geprüft ob es sich um einen Block = BlockReferenz handelt.
        /// </summary>
        public static bool IstBlock(ObjektID objektId)
        {
            // Stays false on every failure path, so an unreadable id and a non-block object give
            // the same answer.
            var result = false;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // The third argument to GetObject (openErased true) lets erased objects be
                    // opened and classified as well. An erased block reference still answers true.
                    DBObject dbObject = tr.GetObject(objektId.GibObjectID(), OpenMode.ForRead, true);
                    if (dbObject != null && dbObject.IsReadEnabled)
                    {
                        result = Block.IstBlock(dbObject);
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
        stelleab:
            return result;
        }
        /// <summary>
        /// Prüft ob die BlockReferenz dynamisch ist
        /// </summary>
        internal static bool IstBlockDynamisch(ObjektID objektId)
        {
            // Stays false unless the object opens and is a dynamic block reference.
            var result = false;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    DBObject dbObject = tr.GetObject(objektId.GibObjectID(), OpenMode.ForRead, true);
                    if (dbObject != null && dbObject.IsReadEnabled)
                    {
                        // The && short-circuits, so the cast to BlockReference only runs after
                        // IstBlock has confirmed the type.
                        result = IstBlock(dbObject) && ((BlockReference)dbObject).IsDynamicBlock;
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
        stelleab:
            return result;
        }
        /// <summary>
        /// Prüft ob das DBObject ein BlockTableRecord (BlockDefinition, BlockEintrag, BlockName) 
        /// </summary>
        private static bool IstBlockTableRecord(DBObject dbObject)
        {
            // A type test only. It answers true for any block table record, including model space
            // and paper space layouts.
            return (dbObject is BlockTableRecord);
        }
  
        /// <summary>
        /// Prüft ob das OjektElement ein Eintrag für einen Block (dwg besteht aus Referenzen und Blöcken (Definitionen)) ist.
        /// Es enthält die BlockReferenzen zu diesem Eintrag und den aktuellen Einfügepunkt etc.
        /// </summary>
        internal bool IstBlockEintrag(ObjektID objektId)
        {
            // An instance method, but it uses only the objektId argument, not the instance's own
            // id.
            var result = false;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // A plain ForRead open without openErased, so an erased object throws and the
                    // catch returns false.
                    DBObject dbObject = tr.GetObject(objektId.GibObjectID(), Teigha.DatabaseServices.OpenMode.ForRead);
                    if (dbObject != null && dbObject.IsReadEnabled)
                    {
                        result = IstBlockTableRecord(dbObject);
                    }
                    tr.Commit();
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                }
                // The return sits inside the using block after commit or abort. The transaction is
                // disposed as the method leaves.
                return result;
            }
        }
        /// <summary>
        /// Gibt die Namen der BlockEinträge der aktuellen Zeichnung zurück (ohne leere und anonyme Namen).
        /// </summary>
        private static List<string> GibAlleBlockEintraegeNamen(Transaction tr)
        {
            // Reads the block table in the caller's transaction and opens every record ForRead. It
            // keeps names that are non-empty and do not start with '*'; in DWG, names starting
            // with '*' are anonymous blocks and layout spaces. Example: ["*Model_Space", "*U3",
            // "Tür"] becomes ["Tür"].
            List<string> result = new List<string>();
            try
            {
                Database database = HostApplicationServices.WorkingDatabase;
                // The as-cast gives null for a wrong object type. The list then stays empty.
                BlockTable blockt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                if (blockt != null && blockt.IsReadEnabled)
                {
                    // The query is lazy and runs inside AddRange, so records are opened while the
                    // list is being filled, within the caller's transaction.
                    result.AddRange(blockt.Cast<ObjectId>()
                        .Select(objectId => (BlockTableRecord)tr.GetObject(objectId, OpenMode.ForRead))
                        .Select(blockTableRecord => blockTableRecord.Name)
                        .Where(blockName => blockName.Length > 0 && blockName[0] != '*'));
                }
            }
            catch (Exception ex)
            {
                // Only logs. The caller's transaction is neither committed nor aborted here; that
                // stays the caller's job.
                Logbuch.Fehler.Info("Fehler", ex, true);
            }
            return result;
        }
        /// <summary>
        /// Gibt die aktuell in der Zeichnung vorhandenen namen der BlockReferenzen (Blöcke) strings zurück.
        /// </summary>
        public static List<string> GibAlleBlockReferenzNamen()
        {
            // Chains three steps: every non-anonymous record name, then the ids of references to
            // those names in layouts (including dynamic variations), then the distinct names of
            // those references.
            return GibAlleBlockReferenzNamen(GibAlleBlockReferenzenIDs());
        }

        /// <summary>
        /// Gibt die aktuellen Namen der BlockReferenzen der Objektids als string zurück
        /// </summary>
        /// <param name="listBlockReferenzenId"></param>
        /// <returns></returns>
        public static List<string> GibAlleBlockReferenzNamen(List<ObjektID> listBlockReferenzenId)
        {
            // Uses one transaction for all ids. An exception on any id aborts it and returns the
            // names collected up to that point.
            List<string> result = new List<string>();
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    foreach (ObjektID blockReferenzId in listBlockReferenzenId)
                    {
                        // Ids that are not block references are skipped by the as-cast and the
                        // null check, without logging.
                        BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead) as BlockReference;
                        if (blockReference != null && blockReference.IsReadEnabled)
                        {
                            string blockName = blockReference.Name;
                            // Drops duplicates and any name containing '*' or '$'. Example: "Tür",
                            // "Tür", "*U5", "Fenster" gives ["Tür", "Fenster"]. List.Contains is a
                            // linear scan, so the cost grows with the square of the number of
                            // distinct names.
                            if (!result.Contains(blockName) && !blockName.Contains('*') && !blockName.Contains('$'))
                            {
                                result.Add(blockName);
                            }
                        }
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    goto stelleab;
                }
            }
        // Stelle ab er startet hier!
        stelleab:
            return result;
        }

        /// <summary>
        /// Gibt die Id des BlockEintrages zurück, entweder über die Blockreferenz oder über den Blocknamen.
        /// </summary>
        private static ObjektID GibBlockEintragId(ObjektID blockReferenzId, string blockName, Transaction tr)
        {
            // Prefers the reference id. The name branch is taken only when blockReferenzId reports
            // IstNull and blockName is non-empty; if neither applies, the null id is returned.
            ObjectId result = ObjectId.Null;
            if (!blockReferenzId.IstNull)
            {
                // Delegates to GibBlockEintrag in the same transaction and unwraps the result back
                // to an ObjectId for the common return below.
                result = GibBlockEintrag(blockReferenzId, tr).GibObjectID();
            }
            else if (blockName.Length > 0)
            {
                Database database = HostApplicationServices.WorkingDatabase;
                try
                {
                    BlockTable blockt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                    if (blockt != null && blockt.IsReadEnabled)
                    {
                        // The BlockTable indexer throws for a name that is not in the table. That
                        // is caught and logged below, and the result stays the null id.
                        BlockTableRecord blktv = blockt[blockName].GetObject(OpenMode.ForRead) as BlockTableRecord;
                        if (blktv != null)
                        {
                            result = blktv.Id;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                }
            }
            // Every path wraps through ObjektID.Gib. Callers get an ObjektID even when the lookup
            // failed, and can check it with IstNull or IstGueltig.
            return Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(result);
        }

        /// <summary>
        /// Diese Methode gibt den BlockEintrag des BlockReferenzElementes als ENtityElement zurüch.
        /// Wenn es kein null ist, dann kann nach der ObjektId gefragt werden.
        /// </summary>
        /// <param name="blockReferenzId"></param>
        /// <returns></returns>
        internal static ObjektID GibBlockEintrag(ObjektID blockReferenzId, Transaction tr)
        {
            // Runs in the caller's transaction and does not commit. It returns the reference's
            // BlockId, or the null id when the object is not a readable block reference.
            var result = ObjectId.Null;
            try
            {
                var br = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead) as BlockReference;
                if (br != null && br.IsReadEnabled)
                {
                    result = br.BlockId;
                }
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info("Fehler", ex, true);
            }
                    // On an exception the null id is wrapped and returned. The caller's
                    // transaction is left open for the caller to finish.
                    return Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(result);
        }
        /// <summary>
        /// Gibt die aktuell in der Zeichnung vorhandenen BlockEintrag IDs zurück.
        /// </summary>
        public static List<ObjektID> GibAlleBlockEintraegeIDs()
        {
            // For every name returned by GibAlleBlockEintraegeNamen, this rescans the whole block
            // table to find the matching record, so 50 records means about 50 × 50 record opens.
            List<ObjektID> result = new List<ObjektID>();
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                foreach (string blockName in GibAlleBlockEintraegeNamen(tr))
                {
                    try
                    {
                        BlockTable blockt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                        // Skips empty names even though the helper already filters them out. A
                        // null table skips the name silently.
                        if (blockt != null && blockt.IsReadEnabled && !string.IsNullOrEmpty(blockName))
                        {
                            // FirstOrDefault takes the first record whose name matches exactly,
                            // and null when none matches, in which case nothing is added.
                            BlockTableRecord blktv = blockt.Cast<ObjectId>().Select(objectId => (BlockTableRecord)tr.GetObject(objectId, OpenMode.ForRead)).Where(blockTableRecord => blockTableRecord.Name == blockName).FirstOrDefault();
                            if (blktv != null)
                            {
                                result.Add(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(blktv.Id));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error on one name is logged and the loop moves on to the next name.
                        // The transaction is still committed afterwards.
                        Logbuch.Fehler.Info("Fehler", ex, true);
                    }
                }
                // The commit only ends this read-only transaction; nothing in the database was
                // changed.
                tr.Commit();
            }
            return result;
        }


        /// <summary>
        /// Maps any object id to a reference id in the caller's transaction. A BlockReference maps
        /// to itself. Any other Entity maps to the BlockId returned by GibEigentümerId. A
        /// non-entity maps to the null id. On an exception the freshly constructed ObjektID is
        /// returned.
        /// </summary>
        private static ObjektID GibBlockReferenzId(ObjektID objektId, Transaction tr)
        {
            ObjektID blockReferenzId = new ObjektID();
            try
            {
                var dbObject = tr.GetObject(objektId.GibObjectID(), OpenMode.ForRead);
                if (dbObject != null && dbObject.IsReadEnabled)
                {
                    // The BlockReference test has to come before the Entity test, because a block
                    // reference is also an Entity and would otherwise take the BlockId branch.
                    if (dbObject is BlockReference)
                    {
                        blockReferenzId = objektId;
                    }
                    else if (dbObject is Entity)
                    {
                        blockReferenzId = GibEigentümerId(objektId, tr);
                    }
                    else
                    {
                        blockReferenzId = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(ObjectId.Null);
                    }
                }
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info("Fehler", ex, true);
            }
            return blockReferenzId;
        }

        /// <summary>
        /// Gibt die aktuell in der Zeichnung vorhandenen BlockReferenz Ids zurück.
        /// </summary>
        public static List<ObjektID> GibAlleBlockReferenzenIDs()
        {
            // The outer transaction only serves the name lookup. The per-name lookups start their
            // own transactions while it is still open, so they run nested inside it. It is
            // disposed without a commit.
            List<ObjektID> result;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                result = GibAlleBlockReferenzenIDs(GibAlleBlockEintraegeNamen(tr));
            }
            return result;
        }
        /// <summary>
        /// Gibt die Blockreferenzen die vorhanden sind, die den blocknament beinhalten.
        /// </summary>
        public static List<ObjektID> GibAlleBlockReferenzenIDs(List<String> listBlockNamen)
        {
            // Concatenates the per-name results in the order of listBlockNamen without removing
            // duplicates. An empty list gives an empty result.
            List<ObjektID> result = new List<ObjektID>();
            foreach (string s in listBlockNamen)
            {
                var ergebnis = GibAlleBlockReferenzenIDs(s);
                result.AddRange(ergebnis);
            }
            return result;
        }
        /// <summary>
        /// Gibt die Blockreferenzen die vorhanden sind, die den blocknament beinhalten.
        /// </summary>
        public static List<ObjektID> GibAlleBlockReferenzenIDs(String blockName)
        {
            // erfolgreich records whether any matching record was processed. If none was, the
            // result is cleared before returning.
            bool erfolgreich = false;
            List<ObjektID> result = new List<ObjektID>();
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                try
                {
                    // The whole table is scanned once. A record qualifies if its name equals
                    // blockName exactly or if it is anonymous, because dynamic block variations
                    // are stored in anonymous records.
                    BlockTable blockt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                    if (blockt != null && blockt.IsReadEnabled)
                    {
                        // Example: the table holds "Tür" with two references in model space and
                        // one nested in another block, plus "*U7" with one dynamic reference whose
                        // dynamic record is named "Tür". The result is the two model-space ids and
                        // the "*U7" reference: three ids.
                        foreach (
                            BlockTableRecord blktr in
                                blockt.Cast<ObjectId>()
                                    .Select(objectId => (BlockTableRecord)tr.GetObject(objectId, OpenMode.ForRead))
                                    .Where(
                                        blockTableRecord =>
                                            blockTableRecord.Name == blockName || blockTableRecord.IsAnonymous))
                        {
                            // GetBlockReferenceIds(false, false) also returns nested references,
                            // not only direct ones. FiltereBlockReferenzen then narrows named
                            // records down to references owned by a layout.
                            var blockReferenzen = Sollavex.CAD.EngineDWG.Elemente.ObjektID.GibObjektIDs(blktr.GetBlockReferenceIds(false, false));
                            if (!blktr.IsAnonymous)
                            {
                                result.AddRange(FiltereBlockReferenzen(ref blockReferenzen, tr));
                                erfolgreich = true;
                            }
                            else
                            {
                                // In anonymous records, only references whose dynamic record has
                                // the requested name are taken. This branch adds them without the
                                // layout filter.
                                foreach (ObjektID blockReferenzId in blockReferenzen)
                                {
                                    try
                                    {
                                        BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead) as BlockReference;
                                        if (blockReference != null && blockReference.IsDynamicBlock)
                                        {
                                            BlockTableRecord blockTableRecord = tr.GetObject(blockReference.DynamicBlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                                            if (blockTableRecord != null && blockTableRecord.Name == blockName)
                                            {
                                                result.Add(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(blockReference.Id));
                                            }
                                        }
                                        // Set after each reference processed without an exception,
                                        // even when its name did not match. A scan that only met
                                        // anonymous records still counts as successful.
                                        erfolgreich = true;
                                    }
                                    catch (Teigha.Runtime.Exception mex)
                                    {
                                        // Errors with status CyclicalReference are dropped without
                                        // a log entry. Any other runtime error is logged, and the
                                        // loop continues with the next reference.
                                        if (mex.ErrorStatus != Teigha.Runtime.ErrorStatus.CyclicalReference)
                                        {
                                            Logbuch.Fehler.Info(mex, true);
                                        }
                                    }
                                }

                            }
                        }
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    // On an outer exception the transaction is aborted. Ids gathered before the
                    // failure survive only if erfolgreich was already set.
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    goto stelleab;
                }
                // Stelle ab er startet hier!
            stelleab:
                if (!erfolgreich)
                {
                    result.Clear();
                }

                return result;
            }
        }
        /// <summary>
        /// Gibt die Blockreferenzen die vorhanden sind, die den blockeintrag das gleiche ist.
        /// </summary>
        public static List<ObjektID> GibAlleBlockReferenzenIDs(ObjektID blockEintragId)
        {
            var result = new List<ObjektID>();
            bool erfolgreich = false;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // The as-cast gives null when the id is not a block table record. erfolgreich
                    // then stays false and the result is empty.
                    BlockTableRecord blktr = tr.GetObject(blockEintragId.GibObjectID(), OpenMode.ForRead) as BlockTableRecord;
                    if (blktr != null && blktr.IsReadEnabled)
                    {
                        ObjectIdCollection blkrefs = blktr.GetBlockReferenceIds(false, false);
                        // A record with no references leaves erfolgreich false, so the method
                        // returns an empty list rather than an error.
                        if (blkrefs != null && blkrefs.Count > 0)
                        {

                            var blockReferenzen = Sollavex.CAD.EngineDWG.Elemente.ObjektID.GibObjektIDs(blkrefs);
                            // The filter replaces the list wholesale with the references owned by
                            // a layout, dropping those nested in other block definitions.
                            result = FiltereBlockReferenzen(ref blockReferenzen, tr);
                            erfolgreich = true;
                        }
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    goto stelleab;
                }
                // Stelle ab er startet hier!
            stelleab:
                if (!erfolgreich)
                {
                    result.Clear();
                }
                return result;
            }
        }
        /// <summary>
        /// Diese Methode gibt den Namen des Blockes auf die die Referenz verweist zurück.
        /// </summary>
        public static string GibName(ObjektID blockReferenzId)
        {
            // Returns "" for a null or IstNull id without opening a transaction. The same "" is
            // returned on any failure.
            string result = "";
            if (blockReferenzId != null && !blockReferenzId.IstNull)
            {
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // A direct cast, so an id of another object type throws, is logged, and
                        // gives "".
                        var br = (BlockReference)tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead);
                        if (br != null && br.IsReadEnabled)
                        {
                            // For a dynamic reference, the name comes from
                            // DynamicBlockTableRecord, the record the variation belongs to, not
                            // from the reference's own name. Example: a reference to "*U12" whose
                            // dynamic record is "Tür" returns "Tür".
                            if (!br.IsDynamicBlock)
                            {
                                result = br.Name;
                            }
                            else
                            {
                                BlockTableRecord btr =
                                    tr.GetObject(br.DynamicBlockTableRecord, Teigha.DatabaseServices.OpenMode.ForRead) as
                                        BlockTableRecord;
                                if (btr != null)
                                    result = btr.Name;
                            }
                        }
                        tr.Commit();
                        // Stelle ab wann getan!
                        goto stelleab;
                    }
                    catch (Exception ex)
                    {
                        Logbuch.Fehler.Info("Fehler", ex, true);
                        tr.Abort();
                        goto stelleab;
                    }
                }
                // Stelle ab er startet hier!
            stelleab:
                ;
            }
            return result;
        }
        /// <summary>
        /// Diese Methode synchronisiert die Blockreferenz mit der Blockdefinition
        /// </summary>
        /// <param name="blockNamen"></param>
        internal void Synchronisiere(ref List<string> blockNamen)
        {

        }
        /// <summary>
        /// Diese Methode gibt die Id des Attributs der Blockreferenz zurück.
        /// </summary>
        public ObjektID GibAttributID(string attributName)
        {
            // Forwards to the static overload with this instance's own id.
            return Block.GibAttributID(ObjektID, attributName);
        }
       
        /// <summary>
        /// Diese Methode gibt das Attribut (inkl. Id) der Blockreferenz zurück.
        /// </summary>
        public static ObjektID GibAttributID(ObjektID blockReferenzId, string attributName)
        {
            // Returns the null id without opening a transaction when attributName is null or
            // empty.
            ObjectId result = ObjectId.Null;
            if (!String.IsNullOrEmpty(attributName))
            {
                using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    // The query pairs each attribute id with the name Attribut.GibName reports for
                    // it. The foreach takes only the first exact match, because the break stops
                    // enumeration after one hit.
                    foreach (
                        ObjectId attributeId in
                            (from ObjectId id in GibAttributCollection(blockReferenzId, tr)
                                              select new {attributeId = id, sAttributName = Attribut.GibName(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(id))}).
                                Where(a => a.sAttributName == attributName)
                                .Select(a => a.attributeId))
                    {
                        result = attributeId; break;
                    }
                    // Committed after the search. Nothing was written, so the commit only closes
                    // the transaction.
                    tr.Commit();
                }
            }
            return Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(result);
        }

        /// <summary>
        /// Forwards to the static overload with this instance's own id.
        /// </summary>
        public Wert GibAttribut(string attributName)
        {
            return Block.GibAttribut(ObjektID, attributName);
        }

        /// <summary>
        /// Diese Methode gibt das Attribut (inkl. Id) der Blockreferenz zurück.
        /// </summary>
        public static Wert GibAttribut(ObjektID blockReferenzId, string attributName)
        {
            // Starts with an empty Wert. If no tag matches, the caller gets that Wert back with
            // only its constructor values set.
            Wert result = new Wert("");
            using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // A null collection (not a reference, unreadable, or an exception) or an empty
                // collection skips the loop, and the empty Wert is returned.
                AttributeCollection ac = GibAttributCollection(blockReferenzId, tr);
                if (ac != null && ac.Count > 0)
                {
                    foreach (ObjectId id in ac)
                    {
                        try
                        {

                            AttributeReference attributeReference = (AttributeReference)tr.GetObject(id, OpenMode.ForRead);
                            if (attributeReference != null && attributeReference.IsReadEnabled)
                            {
                                string tagName = attributeReference.Tag;
                                // The comparison is ordinal and case-sensitive. "breite" does not
                                // match a tag "BREITE".
                                if (!string.IsNullOrEmpty(tagName) && tagName == attributName)
                                {
                                    result.Name = tagName;
                                    result.Inhalt = attributeReference.TextString;
                                    // ObjektId on Wert holds the string form of the attribute's
                                    // ObjektID, so callers can later turn it back into an id.
                                    result.ObjektId = (string)Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(attributeReference.Id);
                                   break;
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            Logbuch.Fehler.Info("Fehler", ex, true);
                            // An exception on one attribute stops the whole search instead of
                            // trying the remaining ones. Whatever the Wert held at that moment is
                            // returned.
                            break;
                        }
                    }
                }
                tr.Commit();
            }
            return result;
        }


        /// <summary>
        /// Diese Methode gibt das Attribut (inkl. Id) der Blockreferenz zurück.
        /// </summary>
        internal static Wert GibAttribut(ObjektID blockReferenzId, int werteTyp)
        {
            // Selects by value type instead of tag. XrecordWert.GibWerteTyp is asked for every
            // attribute until one reports the requested type.
            Wert result = new Wert("");
            Sollavex.CAD.EngineDWG.Xrecordly.XrecordWert _Xrecordly = new Sollavex.CAD.EngineDWG.Xrecordly.XrecordWert();
            using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                AttributeCollection ac = GibAttributCollection(blockReferenzId, tr);
                if (ac != null && ac.Count > 0)
                {
                    foreach (ObjektID id in ac)
                    {
                        // Zuerst prüfen ob es der richtige WERTE-Typ ist!
                        int gefundenerTyp = _Xrecordly.GibWerteTyp(blockReferenzId, id);
                        // The type check runs before the attribute is opened, so attributes of
                        // other types are never read.
                        if (gefundenerTyp == werteTyp)
                        {
                            try
                            {
                                AttributeReference attributeReference = (AttributeReference)tr.GetObject(id.GibObjectID(), OpenMode.ForRead);
                                if (attributeReference != null && attributeReference.IsReadEnabled)
                                {
                                    result.Name = attributeReference.Tag;
                                    result.Inhalt = attributeReference.TextString;
                                    result.ObjektId = (string)Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(attributeReference.Id);
                                    // The numeric type found in the Xrecord is cast straight to
                                    // Wert.MassTyp, so the stored integer must match a member of
                                    // that enum.
                                    result.SetzeMassTyp((Wert.MassTyp) gefundenerTyp);
                                    break;

                                }
                            }
                            catch (Exception ex)
                            {
                                Logbuch.Fehler.Info("Fehler", ex, true);
                            }
                        }
                    }
                }
                tr.Commit();
            }
            return result;
        }

        /// <summary>
        /// Runs in the caller's transaction. It returns null for anything that is not a readable
        /// block reference; the direct cast throws for other object types and the catch turns that
        /// into null.
        /// </summary>
        private static AttributeCollection GibAttributCollection(ObjektID blockReferenzId, Transaction tr)
        {
            AttributeCollection result = null;
            try
            {
                BlockReference blockReference = (BlockReference)tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead);
                if (blockReference != null && blockReference.IsReadEnabled)
                {
                    // The collection holds the ObjectIds of the reference's attribute references,
                    // not the opened objects. Callers open each one themselves in the same
                    // transaction.
                    result = blockReference.AttributeCollection;
                }
            }
            catch (Exception ex)
            {
                result = null;
                Logbuch.Fehler.Info("Fehler", ex, true);
            }
      
            return result;
        }

        /// <summary>
        /// Diese Methode gibt eine Liste der Attributdefinitionen des Blockes (oder eintrages) zurück.
        /// </summary>
        internal static List<AttributeDefinition> GibAttributDefinitionen(ObjektID blockEintragId, ObjektID blockReferenzId)
        {
            // Collects every AttributeDefinition entity of one block table record. blockEintragId
            // wins when it is not IstNull; otherwise the record comes from GibBlockEintrag of
            // blockReferenzId.
            var result = new List<AttributeDefinition>();
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                ObjektID _blockEintragId = !blockEintragId.IstNull ? blockEintragId : GibBlockEintrag(blockReferenzId, tr);
                try
                {
                    // A direct cast, so an id that is not a block table record throws, is logged,
                    // and gives an empty list.
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(_blockEintragId.GibObjectID(), OpenMode.ForRead);
                    // HasAttributeDefinitions short-circuits the scan for records without
                    // definitions, so those are not enumerated.
                    if (btr != null && btr.IsReadEnabled && btr.HasAttributeDefinitions)
                        result.AddRange(btr.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<AttributeDefinition>());
                    // The definitions are opened in this transaction and handed to the caller
                    // after it has been committed and disposed. Callers read only properties such
                    // as Tag, Id and TextString from them.
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    goto stelleab;
                }
               
                // Stelle ab er startet hier!
            stelleab:
                ;
            }
            return result;
        }
        /// <summary>
        /// Diese Methode gibt die ObjektId der AttributDefinition mit dem angegebenen Namen
        /// aus dem BlockEintrag der Blockreferenz zurück.
        /// </summary>
        /// <param name="blockReferenzId"></param>
        /// <param name="attributName"></param>
        private ObjektID GibAttributDefinitionId(ObjektID blockReferenzId, string attributName, Transaction tr)
        {
            // Starts as the null id. That is the result when no definition's Tag equals
            // attributName.
            var result = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(ObjectId.Null);

            // GibAttributDefinitionen opens its own transaction while tr is still open. The null
            // second argument means the record id from GibBlockEintrag is always used.
            var BlockAttributDefinitions = Block.GibAttributDefinitionen(Block.GibBlockEintrag(blockReferenzId, tr),
                Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(ObjectId.Null));
            if (BlockAttributDefinitions != null && BlockAttributDefinitions.Count > 0)
            {
                foreach (
                    var attributDefinition in BlockAttributDefinitions
                        .Select(attributeDefinition => new { attributeDefinition, sAttributName = attributeDefinition.Tag })
                        .Where(a => a.sAttributName == attributName)
                        .Select(a => a.attributeDefinition))
                {
                    // The first matching definition wins, and the break ends the search.
                    result = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(attributDefinition.Id);
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 1. Methode um aus Block oder Block (Referenz) die AttributDefinitionen zu ermitteln
        /// und in eine Liste mit den Namen zurück zu geben.
        /// </summary>
        public static List<string> GibAttributNamen(string blockName)
        {
            // Concatenates the tags of the static attribute definitions with the dynamic property
            // names of the first matching reference, without removing duplicates. Example: tags
            // BREITE and HOEHE plus dynamic property Distanz1 give three names.
            var result = new List<string>();
            result.AddRange(GibAttributNamenBlockEintrag(blockName));
            result.AddRange(GibAttributNamenDynamischerBlock(blockName));
            return result;
        }
        /// <summary>
        /// 2. durch übergeben des blockNames aus dem das AttributDefinition ausgelesen werden sollen.
        /// </summary>
        private static IEnumerable<string> GibAttributNamenBlockEintrag(string blockName)
        {
            List<string> result = new List<string>();
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                // GibBlockEintragId takes the name branch only when the id it receives reports
                // IstNull. Here the id is built from an empty string, so the lookup goes by
                // blockName.
                ObjektID blockEintragId = GibBlockEintragId((ObjektID)"", blockName, tr);
                // An id that is not IstGueltig skips the read. The transaction is then committed
                // further down with the list still empty.
                if (blockEintragId.IstGueltig)
                {
                    try
                    {
                        var br = tr.GetObject(blockEintragId.GibObjectID(), OpenMode.ForRead) as BlockTableRecord;
                        if (br != null && br.IsReadEnabled && br.HasAttributeDefinitions)
                        {
                            // Keeps the Tag of each AttributeDefinition in the record, skipping
                            // empty tags, in the record's entity order.
                            result.AddRange(from ObjectId objectId in br select (Entity)tr.GetObject(objectId, OpenMode.ForRead) into entity where entity != null where entity is AttributeDefinition select entity as AttributeDefinition into attributeDefinition select attributeDefinition.Tag into sAttributName where !string.IsNullOrEmpty(sAttributName) select sAttributName);
                        }
                        tr.Commit();
                        // Stelle ab wenn getan!
                        goto stelleab;
                    }
                    catch (Exception ex)
                    {
                        // On an error the partial list collected so far is returned after the
                        // abort.
                        Logbuch.Fehler.Info("Fehler", ex, true);
                        tr.Abort();
                        goto stelleab;
                    }
                }
                // This commit is reached only when the record id was not valid. The successful
                // path commits inside the try and jumps past it.
                tr.Commit();
            }
            // Steller ab startet hier!
        stelleab:
            return result; 
        }
        /// <summary>
        /// 3. Blockname wird übergeben um aus dynamischen Block AttributDefinition auszulesen.
        /// </summary>
        private static IEnumerable<string> GibAttributNamenDynamischerBlock(string blockName)
        {
            // Only the first reference returned by GibAlleBlockReferenzenIDs is inspected. Its
            // dynamic property names stand for all references of that block.
            List<string> result = new List<string>();
            List<ObjektID> blockReferenzIds = GibAlleBlockReferenzenIDs(blockName);
            if (blockReferenzIds != null && blockReferenzIds.Count > 0)
            {
                // A non-dynamic first reference gives an empty list from
                // GibEigenschaftsNamenDynamisch, so static blocks contribute nothing here.
                result = GibEigenschaftsNamenDynamisch(blockReferenzIds[0]);
            }
            return result;
        }
        /// <summary>
        /// Gibt die Attribute der Blockreferenz zurück (normale Block und dynamische Block).
        /// </summary>
        internal static List<Wert> GibAttribute(ObjektID objektId)
        {
            // Works from any entity id. GibBlockReferenzId first maps a non-reference entity to
            // its BlockId, and the attributes are then read from that id.
            var result = new List<Wert>();
            ObjektID blockReferenzId = objektId;
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                try
                {
                    // If the mapped id is not a block reference, GibAttributCollection returns
                    // null and the result stays empty.
                    AttributeCollection attributCollection = Block.GibAttributCollection(Block.GibBlockReferenzId(blockReferenzId, tr),
                        tr);
                    if (attributCollection != null && attributCollection.Count > 0)
                    {
                        // Entries that do not open as AttributeReference are filtered out before
                        // the cast, so the Cast cannot fail on them.
                        foreach (
                            var attributeReference in
                                (from ObjectId objectId in attributCollection
                                    select (Entity)tr.GetObject(objectId, OpenMode.ForRead))
                                    .Where(entity => entity != null && entity is AttributeReference).Cast<AttributeReference>())
                        {
                            // Each attribute becomes a Wert of type Attribut carrying its tag, its
                            // text and the string form of its id.
                            var wert = new Wert("")
                            {
                                Typ = Wert.eTyp.Attribut,
                                Name = attributeReference.Tag,
                                Inhalt = attributeReference.TextString,
                                ObjektId = (string)Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(attributeReference.Id),
                            };
                            result.Add(wert);
                        }
                    }
                    tr.Commit();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    goto stelleab;
                }
            }
            // Steller ab startet hier!
        stelleab:
            return result;
        }
        /// <summary>
        /// Nur Dynamische Blocktabellendatensätze = Blockreferenzen haben eine "DynamischeBlockReferenzEinstellungsSammlung".
        /// </summary>
        internal static List<Wert> GibEigenschaftenDynamisch(ObjektID objektId)
        {
            // Returns one Wert per dynamic property of the reference. Name is the property name,
            // Inhalt is Value.ToString(), and InhaltErlaubt holds the values from
            // GetAllowedValues.
            var result = new List<Wert>();
            ObjektID dynBlockReferenzId = objektId;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // The id is first mapped through GibBlockReferenzId, so an entity id is resolved
                // the same way as in GibAttribute.
                ObjektID blockReferenzId = Block.GibBlockReferenzId(dynBlockReferenzId, tr);
                BlockReference blockReference = (BlockReference) tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead);
                // For a non-dynamic reference the properties are skipped and the list stays empty.
                if (blockReference.IsDynamicBlock)
                {
                    using (
                        var dynamischeBlockEinstellungsCollection = blockReference.DynamicBlockReferencePropertyCollection)
                    {
                        foreach (DynamicBlockReferenceProperty dbrp in dynamischeBlockEinstellungsCollection)
                        {
                            try
                            {
                                // GetAllowedValues is cast to object[]. A property whose allowed
                                // values cannot be cast that way throws, is logged, and is left
                                // out of the result.
                                var wert = new Wert("")
                                {
                                    Typ = Wert.eTyp.Attribut,
                                    Name = dbrp.PropertyName,
                                    Inhalt = dbrp.Value.ToString(),
                                    InhaltErlaubt = new List<object>((object[])dbrp.GetAllowedValues()),                                    
                                };
                                result.Add(wert);
                            }
                            catch (Exception ex)
                            {
                                Logbuch.Fehler.Info("Fehler", ex, true);
                            }
                        }                     
                        goto stelleab;
                    }
                }
            }
            // Stelle ab wenn getan!
        stelleab:
            return result;
        }

        /// <summary>
        /// Zum Auslesen der benutzerdefinierten Funktionen im dynamischen Block
        /// </summary>
        /// <param name="objektId"></param>
        /// <returns></returns>
        internal static List<string> GibFunktionsNamenDynamisch(ObjektID objektId)
        {
            // The names come from the Xrecords via XrecordMenge.GibFunktionsNamen.
            var result = new List<string>();
            Sollavex.CAD.EngineDWG.Xrecordly.XrecordMenge _Xrecordly = new Sollavex.CAD.EngineDWG.Xrecordly.XrecordMenge();
            result.AddRange(_Xrecordly.GibFunktionsNamen(objektId));
            // A single empty entry is treated as "no names". Example: [""] becomes [], while ["",
            // "A"] is left unchanged.
            if (result.Count == 1 && result[0] == "")
            {
                result = new List<string>();
            }
            return result;
        }
        /// <summary>
        /// Zum Schreiben der benutzerdefinierten Funktionen im dynamischen Block xRecordly
        /// </summary>
        internal static bool SetzeFunktionsNamen(ObjektID objektId, List<string> funktionsNamen)
        {
            // Replaces the stored list: every existing name is deleted first, then the given names
            // are appended in list order.
            Sollavex.CAD.EngineDWG.Xrecordly.XrecordMenge _Xrecordly = new Sollavex.CAD.EngineDWG.Xrecordly.XrecordMenge();
            bool ergebnis = false;
            // Deletion happens before the argument check. A null or empty list therefore clears
            // the stored names and the method returns false.
            _Xrecordly.LoescheAlleFunktionsNamen(objektId);
            if (funktionsNamen != null && funktionsNamen.Count > 0)
            {
                foreach (string funktionName in funktionsNamen)
                {
                    _Xrecordly.FuegeHinzuFunktionsNamen(objektId, funktionName);
                }
                // true means at least one name was handed to FuegeHinzuFunktionsNamen. It does not
                // report whether those calls stored anything.
                ergebnis = true;
            }
            return ergebnis;
        }

        /// <summary>
        /// Gibt die Namen der Attribute der Blockreferenz zurück (normale Block und dynamische Block)
        /// </summary>
        internal static List<string> GibEigenschaftsNamenDynamisch(ObjektID objektId)
        {
            // Returns only the property names, in collection order; GibEigenschaftenDynamisch
            // returns the full values.
            var result = new List<string>();
            ObjektID dynBlockReferenzId = objektId;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // Resolves the id through GibBlockReferenzId, the same mapping used by
                // GibEigenschaftenDynamisch.
                ObjektID blockReferenzId = Block.GibBlockReferenzId(dynBlockReferenzId, tr);
                BlockReference blockReference = (BlockReference)tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead);
                // A non-dynamic reference gives an empty list.
                if (blockReference.IsDynamicBlock)
                {
                    using (
                        var dynamischeBlockEinstellungsCollection = blockReference.DynamicBlockReferencePropertyCollection
                        )
                    {
                        foreach (DynamicBlockReferenceProperty dbrp in dynamischeBlockEinstellungsCollection)
                        {
                            try
                            {
                                result.Add(dbrp.PropertyName);
                            }
                            catch (Exception ex)
                            {
                                Logbuch.Fehler.Info("Fehler", ex, true);
                                tr.Abort();
                            }
                        }                        
                        goto stelleab;
                    }
                }
            }
            // Stelle ab wenn getan!
        stelleab:
            return result;
        }
        /// <summary>
        /// Gibt den Einfügepunkt eines EntityElementes zurück (in diesem fall sollte es eine BlockReferenz sein!)
        /// </summary>
        /// <param name="blockReferenzId"></param>
        /// <returns></returns>
        public static Punkt GibEinfügePunkt(ObjektID blockReferenzId)
        {
            // The default (0,0,0) is returned when the id is not a readable block reference or
            // when an exception occurs.
            var result = new Punkt(0, 0, 0);
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // Read-only access. The transaction ends through disposal on the jump out of
                    // the using block, without a commit.
                    var blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead) as BlockReference;
                    if (blockReference != null && blockReference.IsReadEnabled)
                    {
                        // Position is the insertion point in world coordinates, converted to
                        // Punkt.
                        result = Punkt.GibPunkt(blockReference.Position);
                    }
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
        stelleab:
            return result;
        }
        /// <summary>
        /// Gibt eine Liste von Elementen zurück die im Block vorkommen könnten.
        /// </summary>
        public static List<ObjektID> GibElemente(ObjektID blockReferenceId)
        {
            // Lists the ids of all entities stored in the record that GibBlockEintrag returns for
            // the reference, in the record's iteration order.
            var result = new List<ObjektID>();
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                // The record id is resolved in the same transaction before the try. A
                // non-reference id gives the null id, and the open below then fails into the
                // catch.
                ObjektID blockEintragId = Block.GibBlockEintrag(blockReferenceId, tr);
                try
                {
                    BlockTableRecord btr = tr.GetObject(blockEintragId.GibObjectID(), OpenMode.ForRead) as BlockTableRecord;
                    
                    if (btr != null && btr.IsReadEnabled)
                    {
                        foreach (ObjectId objectId in btr)
                        {
                            // Every entity is taken, attribute definitions included. Nothing is
                            // filtered by type.
                            result.Add(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(objectId));
                        }
                    }
                    tr.Commit();
                    // Stell ab wenn getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    goto stelleab;
                }
            }
            // Stelle ab startet hier!
        stelleab:
            return result;
        }
        /// <summary>
        /// Gibt die transformierten Ausmasse des Elementes in der Blockreferenz zurück (ausser Polyliniendimensionen siehe verwendung von transformationsinformationen (matrixstecker !DA BA.pdf).
        /// </summary>
        internal static bool GibTransformierteAusmasse(ObjektID blockReferenzId, ObjektID elementId, ref Extents3d ausmasse)
        {
            // Fills ausmasse with the element's extents mapped through the reference's
            // BlockTransform. Example: element extents (0,0)-(1,1), a reference at (10,5) with
            // scale 2 and no rotation gives (10,5)-(12,7).
            bool result = false;
            // A null id on either side is only logged. The method returns false and leaves
            // ausmasse untouched.
            if (!blockReferenzId.IstNull && !elementId.IstNull)
            {
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead) as BlockReference;

                        if (blockReference != null && blockReference.IsReadEnabled)
                        {
                            Matrix3d blockReferenzTranformationsInformation = blockReference.BlockTransform;
                            // Objekt.GibAusmasse writes the element's own extents into ausmasse.
                            // The transform is applied only when it reports success.
                            result = Objekt.GibAusmasse(elementId, ref ausmasse);
                            if (result)
                            {
                                // Extents3d.TransformBy maps the extents from block coordinates
                                // into the drawing's coordinates.
                                ausmasse.TransformBy(blockReferenzTranformationsInformation);
                            }
                            else
                            {
                                Logbuch.Fehler.Info("Fehler beim Ausmass nehmen:");
                            }
                        }
                        else
                        {
                            Logbuch.Fehler.Info("Blockreferenz null oder nicht beschreibbar:");
                        }

                        tr.Commit();
                        // Stelle ab wenn getan!
                        goto stelleab;
                    }
                    catch (Exception ex)
                    {
                        Logbuch.Fehler.Info("Blockreferenz null oder nicht beschreibbar:", ex, true);
                        tr.Abort();
                        goto stelleab;
                    }
                }
            }
            else
            {
                Logbuch.Fehler.Info("Blockreferenz ist null oder objektname null  ");
            }

        // Stelle ab Startet hier!
        stelleab:
            return result;
        }
        /// <summary>
        /// Gibt die transformierten Fläche des Elementes in der Blockreferenz zurück.
        /// </summary>
        /// <param name="blockReferenzId"></param>
        /// <param name="flaechenId"></param>
        /// <param name="flaeche"></param>
        /// <returns></returns>
        public static bool GibTransformierteFlaeche(ObjektID blockReferenzId, ObjektID flaechenId, ref double flaeche)
        {
            // The area is scaled by the square of the reference's scale, because area grows
            // quadratically. Example: area 3 at scale 2 gives 12.
            bool result = false;
            // Reset first, so every failure path reports 0 alongside false.
            flaeche = 0;
            if (!blockReferenzId.IstNull && !flaechenId.IstNull)
            {
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead) as BlockReference;
                        if (blockReference != null && blockReference.IsReadEnabled)
                        {
                            Matrix3d blockReferenzTranformationsInformation = blockReference.BlockTransform;
                            // GetScale yields a single factor, so a reference with different X, Y
                            // and Z factors is treated as if it were scaled uniformly.
                            double referenzSkalierung = blockReferenzTranformationsInformation.GetScale(); // alle gleich!
                            result = Objekt.GibFlaeche(flaechenId, ref flaeche);
                            if (result)
                            {
                                flaeche = flaeche * referenzSkalierung * referenzSkalierung;
                            }
                            else
                            {
                                Logbuch.Fehler.Info("Fehler beim Ausmass nehmen:");
                            }
                        }
                        else
                        {
                            Logbuch.Fehler.Info("Blockreferenz null oder nicht beschreibbar:");
                        }

                        tr.Commit();
                        goto stelleab;
                    }
                    catch (Exception ex)
                    {
                        Logbuch.Fehler.Info("Blockreferenz null oder nicht beschreibbar:", ex, true);
                        tr.Abort();
                        goto stelleab;
                    }
                }
            }
            else
            {
                Logbuch.Fehler.Info("Blockreferenz ist null oder objektname null  ");
            }

        stelleab:
            return result;
        }
        /// <summary>
        /// Gibt den transformierten Umfang des Elementes in der Blockreferenz zurück.
        /// </summary>
        /// <param name="blockReferenzId"></param>
        /// <param name="flaechenId"></param>
        /// <param name="umfang"></param>
        /// <returns></returns>
        public static bool GibTransformiertenUmfang(ObjektID blockReferenzId, ObjektID flaechenId, ref double umfang)
        {
            // The perimeter grows linearly with the scale. Example: perimeter 5 at scale 2 gives
            // 10.
            bool result = false;
            // Reset first, so every failure path reports 0 alongside false.
            umfang = 0;
            if (!blockReferenzId.IstNull && !flaechenId.IstNull)
            {
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead) as BlockReference;
                        if (blockReference != null && blockReference.IsReadEnabled)
                        {
                            Matrix3d blockReferenzTranformationsInformation = blockReference.BlockTransform;
                            double referenzSkalierung = blockReferenzTranformationsInformation.GetScale(); // alle gleich!
                            // Objekt.GibUmfang measures in block coordinates. The factor is
                            // applied only after it succeeds.
                            result = Objekt.GibUmfang(flaechenId, ref umfang);
                            if (result)
                            {
                                umfang = umfang * referenzSkalierung;
                            }
                            else
                            {
                                Logbuch.Fehler.Info("Fehler beim Ausmass nehmen:");
                            }
                        }
                        else
                        {
                            Logbuch.Fehler.Info("Blockreferenz null oder nicht beschreibbar:");
                        }

                        tr.Commit();
                        goto stelleab;
                    }
                    catch (Exception ex)
                    {
                        Logbuch.Fehler.Info("Blockreferenz null oder nicht beschreibbar:", ex, true);
                        tr.Abort();
                        goto stelleab;
                    }
                }
            }
            else
            {
                Logbuch.Fehler.Info("Blockreferenz ist null oder objektname null  ");
            }
        stelleab:
            return result;
        }
        /// <summary>
        /// Runs in the caller's transaction. It returns the entity's BlockId, or a fresh ObjektID
        /// when the object is not an Entity or cannot be opened.
        /// </summary>
        private static ObjektID GibEigentümerId(ObjektID objektId, Transaction tr)
        {
            var eigentümerId = new ObjektID();
            try
            {
                Entity entity = tr.GetObject(objektId.GibObjectID(), OpenMode.ForRead) as Entity;
                if (entity != null && entity.IsReadEnabled)
                {
                    eigentümerId = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(entity.BlockId);
                }
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info("Fehler", ex, true);
            }
            return eigentümerId;
        }
        /// <summary>
        /// Diese Methode erzeugt einen BlockEintrag, fügt ihm Elemente hinzu und fügt den Block in die aktuelle Zeichnung ein.
        /// </summary>
        public static void ErzeugeBlockEintrag(string name, List<ObjektID> listeObjektIds, ObjektID layerId)
        {
            // Builds a block definition from existing entities. Wblock copies them with
            // Point3d.Origin as the base point into a temporary database, and Insert adds that
            // database under name. The source entities stay in the drawing.
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                try
                {

                    ObjectIdCollection obColl = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Konvertiere(listeObjektIds);
                    // Erstelle ein WBlock mit Namen
                    using (Database blockDef = database.Wblock(obColl, Point3d.Origin))
                    {
                        // The third argument of Insert (preserveSourceDatabase true) leaves the
                        // temporary database intact. The using statement then disposes it.
                        if (blockDef != null) database.Insert(name, blockDef, true);
                    }
                    tr.Commit();
                    // Stelle ab wenn getan!
                    goto stelleab;

                } // if there's an exception
                catch (Teigha.Runtime.Exception mex)
                {
                    // An existing name surfaces as DuplicateRecordName and is logged together with
                    // the name. Every runtime error ends in an abort.
                    switch (mex.ErrorStatus)
                    {
                        case Teigha.Runtime.ErrorStatus.DuplicateRecordName:
                            Logbuch.Fehler.Info("Fehler beim erstellen des Blockes:" + name, mex, true);
                            break;
                        case Teigha.Runtime.ErrorStatus.NotOpenedForRead:
                            Logbuch.Fehler.Info("Fehler beim unproduktiven erstellen des Blockes:", mex, true);
                            break;
                        default:
                            Logbuch.Fehler.Info(mex, true);
                            break;
                    }
                    tr.Abort();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                catch (Exception e)
                {
                    Logbuch.Fehler.Info(e, true);
                    tr.Abort();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                // Stelle ab er startet hier!
                stelleab:
                ;
            }
        }
        internal static void ErzeugeBlockEintrag_Manuell(string name, List<ObjektID> listeObjektIds, ObjektID layerId)
        {
           // Builds the definition by hand: a new record named name, clones of the given entities
           // appended to it, the originals erased, and a reference at the origin on layerId added
           // to the current space.
           Database acCurDb = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                try
                {
                    // Get the block table from the drawing
                    var blkTbl = acCurDb.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;
                    if (blkTbl != null && blkTbl.IsReadEnabled)
                    {
                        BlockTableRecord blkTblRec = new BlockTableRecord();
                        blkTblRec.Name = name;

                        // Open the Block table for write
                        blkTbl.UpgradeOpen();
                        // If the table cannot be upgraded to write, nothing is added, and the
                        // transaction is still committed without changes.
                        if (blkTbl.IsWriteEnabled)
                        {
                            // Add the new block to the block table
                            var objId = blkTbl.Add(blkTblRec);
                            // Every new database object is registered with the transaction right
                            // after it is appended. Without that it would not be committed with
                            // the rest.
                            tr.AddNewlyCreatedDBObject(blkTblRec, true);
                            // The current space is opened for write here only to check that it can
                            // be written. It is opened again below to add the reference.
                            var aktuellerRaum = (BlockTableRecord)acCurDb.CurrentSpaceId.GetObject(OpenMode.ForWrite);
                            if (aktuellerRaum != null && aktuellerRaum.IsWriteEnabled)
                            {
                                // Alle Objecte die hier zum BlockEintreg hinzugefügt werden sollen
                                foreach (ObjektID id in listeObjektIds)
                                {
                                    // Each source entity is opened for write because it is erased
                                    // after copying. Ids that are not entities are skipped.
                                    Entity entity = tr.GetObject(id.GibObjectID(), OpenMode.ForWrite) as Entity;
                                    if (entity != null && entity.IsWriteEnabled)
                                    {
                                        // The clone is made before the original is erased, so the
                                        // record receives the entity's current geometry.
                                        Entity kopie = (Entity)entity.Clone();
                                        blkTblRec.AppendEntity(kopie);
                                        tr.AddNewlyCreatedDBObject(kopie, true);
                                        entity.Erase(true);
                                    }
                                }

                                // Get the current space (model or paper space) block record
                                // Open it for write
                                var spaceRec = (BlockTableRecord)tr.GetObject(acCurDb.CurrentSpaceId, OpenMode.ForWrite);
                                // The new reference sits at the origin. That matches the origin
                                // base point of the record, so the copied entities appear where
                                // the originals were.
                                var blkRef = new BlockReference(Point3d.Origin, objId) { LayerId = layerId.GibObjectID() };
                                spaceRec.AppendEntity(blkRef);
                                tr.AddNewlyCreatedDBObject(blkRef, true);
                            }
                        }
                    }

                    // Save the new objects to the database
                    tr.Commit();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }

                catch (Teigha.Runtime.Exception)
                {
                    // Runtime errors from the drawing library are aborted without a log entry.
                    // Other exceptions are logged first.
                    tr.Abort();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                catch (Exception e)
                {
                    Logbuch.Fehler.Info(e, true);
                    tr.Abort();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                // Stelle ab er startet hier!
                stelleab:
                ;
            }
        }

        /// <summary>
        /// Vollständig WBlock
        /// </summary>
        internal static void ErzeugeBlockEintrag_Wblock(string blockName, string dateiNameUndPfad, List<ObjektID> listeObjektIds, ObjektID layerId)
        {
            // Writes the given entities into a new database with the origin as base point and
            // saves it as a DWG file at dateiNameUndPfad. The current drawing itself is left
            // unchanged.
            Database acCurDb = HostApplicationServices.WorkingDatabase; 
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                try
                {
                    ObjectIdCollection obColl = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Konvertiere(listeObjektIds);

                    // Database(true, false) builds a default drawing, so the target already has
                    // the tables that Wblock copies into.
                    using (Database blockDef = new Database(true, false))
                    {
                        // DuplicateRecordCloning.Ignore keeps records that already exist in the
                        // target when names collide.
                        acCurDb.Wblock(blockDef, obColl, Point3d.Origin, DuplicateRecordCloning.Ignore);
                        blockDef.SaveAs(dateiNameUndPfad, DwgVersion.AC1027, true);
                    }
                    tr.Commit();
                    // Stelle ab wenn getan!
                    goto stelleab;

                } // if there's an exception
                catch (Teigha.Runtime.Exception mex)
                {
                    Logbuch.Fehler.Info(mex, true);
                    tr.Abort();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                catch (Exception e)
                {
                    Logbuch.Fehler.Info(e, true);
                    tr.Abort();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                // Stelle ab er startet hier!
                stelleab:
                ;
            }
        }
        /// <summary>
        /// Diese Methode erzeugt einen Blockeintrag aus Entities der ObjektID und fügt anschließend eine Blockreferenz in der Zeichnung ein.
        /// DAS ERSTELLEN DES BLOCKLEINTRAGES IST NUR NOCH ZUM DIE POSITION ANZUGEBEN UND EVTL DIE ELEMENTE ERSTMAL ZU VERSTECKEN
        /// </summary>
        internal static ObjektID ErzeugeBlockAusElementen(string blockName, List<ObjektID> listeObjektIds, ObjektID layerId)
        {
            // Returns null for an empty list. Otherwise it returns the id from FügeEin, which
            // reports IstNull when the insert failed.
            ObjektID blockReferenzId = null;

            if (listeObjektIds.Count > 0)
            {
                // First turns the entities into a block table record named blockName, then places
                // a reference to it at the origin with scale 1 and colour ByLayer on layerId.
                ErzeugeBlockEintrag(blockName, listeObjektIds, Sollavex.CAD.EngineDWG.Layerly.Layer.GibAktuellen());
                blockReferenzId = Block.FügeEin(blockName, new Punkt(0, 0, 0), new Punkt(1, 1, 1), layerId, new Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe(Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe.Farbtyp.VonLayer));
                // The originals are deleted only after a reference was created, so a failed insert
                // leaves the source entities in the drawing.
                if (!blockReferenzId.IstNull)
                {
                    Objekt.Lösche(listeObjektIds);
                }
            }
            return blockReferenzId;
        }
        /// <summary>
        /// Diese Methode filter die Blockreferenz heraus, die im Modellraum liegen.
        /// </summary>
        private static List<ObjektID> FiltereBlockReferenzen(ref List<ObjektID> blockReferenzen, Transaction tr)
        {
            // Keeps only references whose owner record is a layout (model space or a paper space
            // layout) and drops references nested in other block definitions. Example: ids A in
            // model space and B inside block "Rahmen" give [A].
            var result = new List<ObjektID>();
            foreach (ObjektID blockReferenzId in blockReferenzen)
            {
                try
                {
                    // A direct cast, so an id that is not a BlockReference throws. It is logged
                    // and the loop goes on with the next id.
                    BlockReference blockReference = (BlockReference) tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForRead);
                    if (blockReference != null && blockReference.IsReadEnabled)
                    {
                        ObjectId objectId = blockReference.OwnerId;
                        BlockTableRecord blockTableRecord =  (BlockTableRecord)tr.GetObject(objectId, OpenMode.ForRead);
                        // IsLayout is true for model space and paper space records. That is what
                        // separates references placed in the drawing from nested ones.
                        if (blockTableRecord != null && blockTableRecord.IsLayout)
                        {
                            result.Add(blockReferenzId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                }
            }
            return result;
        }
        /// <summary>
        /// Diese Methode fügt dem BlockEintrag eine AttributDefinition hinzu, falls sie noch nicht vorhanden ist.
        /// Ist sie vorhanden, wird ihre Id zurückgegeben.
        /// </summary>
        /// <param name="blockReferenceId">Blockreferenzid</param>
        /// <param name="blockName">name des block(definition, die die Attribute enthält)</param>
        /// <param name="attributName">ATtribut name</param>
        /// <param name="grundEinstellung">grundEinstellung</param>
        /// <param name="aufforderung">aufforderung</param>
        /// <param name="attributDefinitionId">Id der vorhandenen AttributDefinition</param>
        /// <returns></returns>
        public bool FügeAnAttributDefinition(ObjektID blockReferenceId, string blockName, string attributName, string grundEinstellung, string aufforderung, ref ObjektID attributDefinitionId)
        {
            // Without an existing definition, the new one goes 1.65 text heights below the lowest
            // existing definition. Example: lowest at Y=10 with height 2.5 gives Y = 10 − 4.125 =
            // 5.875. 2.5 is the height used when no definition exists to copy it from.
            double texthoehe = 2.5;
            bool einElementGevonden = false;
            bool attributDefinitionGefunden = false;
            bool blockAuslesenDeaktiviert = false;
            Punkt einfügePunktLetztesAttribut = new Punkt(0, 0, 0);
            // A match in either the static tags or the dynamic property names counts as already
            // present.
            List<string> attributNamen = Block.GibAttributNamen(blockName);             
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // Every match reassigns attributDefinitionId through GibAttributDefinitionId.
                // Without a break, the last match is the one kept.
                foreach (string attributNameBlockDef in from attributNameBlockDef in attributNamen where attributNameBlockDef == attributName select attributNameBlockDef)
                {
                    einElementGevonden = true;
                        attributDefinitionId = GibAttributDefinitionId(blockReferenceId, attributNameBlockDef, tr);
                }
                if (!einElementGevonden)
                {
                    
                    // The record is looked up by blockName only. blockReferenceId plays no part in
                    // deciding where the new definition is written.
                    ObjektID blockEintragId = GibBlockEintragId((ObjektID)"", blockName, tr);
                    if (blockEintragId.IstGueltig)
                    {
                        try
                        { 
                            BlockTableRecord br = tr.GetObject(blockEintragId.GibObjectID(), OpenMode.ForRead) as BlockTableRecord;
                            if (br != null && br.IsReadEnabled)
                            {
                                foreach (ObjectId objectId in br)
                                {
                                    // Set once Objekt.GibMittelpunkt has produced a point. That
                                    // point then stays the anchor, and the scan ends.
                                    if (blockAuslesenDeaktiviert)
                                    {
                                        break;
                                    }
                                    DBObject dbObject = tr.GetObject(objectId, OpenMode.ForRead);
                                    if (dbObject != null && dbObject.IsReadEnabled && dbObject is AttributeDefinition)
                                    {
                                        AttributeDefinition attributeDefinition = (AttributeDefinition)dbObject;
                                        Punkt neuerPunkt = Punkt.GibPunkt(attributeDefinition.Position);
                                        // Nehme das Element das Weiter unten liegt!
                                        if (!attributDefinitionGefunden || neuerPunkt.Y < einfügePunktLetztesAttribut.Y)
                                        {
                                            attributDefinitionGefunden = true;
                                            einfügePunktLetztesAttribut = neuerPunkt;
                                            texthoehe = attributeDefinition.Height;
                                        }
                                    }
                                    else if (!br.HasAttributeDefinitions && !attributDefinitionGefunden)
                                    {
                                        // Runs only for records without definitions. The midpoint
                                        // of the first entity for which GibMittelpunkt succeeds
                                        // becomes the insertion point.
                                        blockAuslesenDeaktiviert = Objekt.GibMittelpunkt(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(objectId), ref einfügePunktLetztesAttribut);
                                    }
                                }
                                // Below an existing definition, the gap is 1.65 times the text
                                // height of that definition, so spacing follows the block's own
                                // font size.
                                if (attributDefinitionGefunden)
                                {
                                    // Einfügepunkt 
                                    double abstandVertikal = einfügePunktLetztesAttribut.Y;
                                    abstandVertikal -= (texthoehe * 1.65);
                                    einfügePunktLetztesAttribut = new Punkt(einfügePunktLetztesAttribut.X, abstandVertikal, einfügePunktLetztesAttribut.Z);
                                }
                                else if (!blockAuslesenDeaktiviert)
                                {
                                    einfügePunktLetztesAttribut = new Punkt(0, 0, 0);
                                }
                                // Neues Attribut erstellen
                                   AttributeDefinition attributDefinition = new AttributeDefinition
                                {
                                    Position = einfügePunktLetztesAttribut.GibPoint3d(),
                                    Tag = attributName,
                                    Prompt = aufforderung,
                                    TextString = grundEinstellung,
                                    Height = texthoehe,
                                };
                                // schreiben in Block
                                br.UpgradeOpen();
                                // The record is upgraded to write only after the scan. If it
                                // cannot be written, the new definition is not appended and
                                // einElementGevonden stays false.
                                if (br.IsWriteEnabled)
                                {
                                    br.AppendEntity(attributDefinition);
                                    tr.AddNewlyCreatedDBObject(attributDefinition, true);
                                    // true after appending means success. With a database error
                                    // the catch logs it, and the transaction still commits
                                    // whatever was already done.
                                    einElementGevonden = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logbuch.Fehler.Info("Fehler beim erstellen von neuer AttributDefinition im Blockeintrag  objektColor", ex, true);
                        }
                    }
                }
                tr.Commit();
            }
            return einElementGevonden;
        }

        /// <summary>
        /// Seiteneffekt aktualisiert das attribut in der Blockreferenz
        /// </summary>
        public bool FügeAnAttribut(ObjektID blockReferenceId, ObjektID attributDefinitionId, ref ObjektID attributReferenceId, string inhalt)
        {
                // Adds a new attribute reference built from attributDefinitionId to the reference
                // and returns its id through attributReferenceId. There is no check for an
                // existing attribute with the same tag, so a second call appends another one.
                var erfolgreich = false;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockReference blockReference =  tr.GetObject(blockReferenceId.GibObjectID(), OpenMode.ForRead) as BlockReference;
                    if (blockReference != null && blockReference.IsReadEnabled)
                    {
                        AttributeDefinition attributeDefinition = tr.GetObject(attributDefinitionId.GibObjectID(), OpenMode.ForRead) as AttributeDefinition;
                        if (attributeDefinition != null && attributeDefinition.IsReadEnabled)
                        {
                            // The reference is upgraded to write only after both objects opened
                            // ForRead. A reference that cannot be upgraded throws into the catch.
                            blockReference.UpgradeOpen();
                            AttributeReference attributeReference = new AttributeReference();
                            // SetAttributeFromBlock copies the definition's properties through the
                            // block transform.
                            attributeReference.SetAttributeFromBlock(attributeDefinition, blockReference.BlockTransform);
                            Point3d position = attributeDefinition.Position;
                            // The definition's position, in block coordinates, is mapped through
                            // BlockTransform. Example: definition at (1,0,0), reference at
                            // (10,5,0) with scale 2 and no rotation gives (12,5,0).
                            Point3d newPosition = position.TransformBy(blockReference.BlockTransform);
                            attributeReference.Position = newPosition;
                            attributeReference.TextString = inhalt;
                            blockReference.AttributeCollection.AppendAttribute(attributeReference);
                            // The new attribute must be registered with the transaction after
                            // AppendAttribute. Its Id used on the next lines is valid only after
                            // appending.
                            tr.AddNewlyCreatedDBObject(attributeReference, true);
                            erfolgreich = true;
                            attributReferenceId = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(attributeReference.Id);
                        }
                    }
                    tr.Commit();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    // Stelle ab wenn getan!
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
        stelleab:
            return erfolgreich;
        }
        /// <summary>
        /// Diese Methode fügt den Block an die angegebene Stelle in der aktuellen Zeichnung ein.
        /// Der Block muss sich eben in der Zeichnung befinden.
        /// Es ist nicht nachladbar über WBlockExportieren
        /// </summary>
        public void FügeEin(string name, Punkt einfügePunkt, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
       {
           // The instance overload fixes the scale at 1,1,1 and stores the new reference id as
           // this instance's ObjektID.
           Punkt skalierung = new Punkt(1, 1, 1);
         ObjektID = FügeEin(name, einfügePunkt, skalierung, layerId, farbe);
       }
       /// <summary>
       /// Diese Methode fügt den Block an die angegebene Stelle in der aktuellen Zeichnung ein.
       /// Der Block muss sich eben in der Zeichnung befinden.
       /// Es ist nicht nachladbar über WBlockExportieren
       /// </summary>
        public static ObjektID FügeEin(string name, Punkt einfügePunkt, Punkt skalierung, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
        {
            // Preconditions: a non-empty name, a layer id that is neither IstNull nor invalid, and
            // all three scale factors above zero. Example: scale (1,0,1) returns a fresh ObjektID
            // without opening a transaction.
            ObjektID result = new ObjektID();
            if (!string.IsNullOrEmpty(name) && !layerId.IstNull && layerId.IstGueltig && skalierung.X > 0 && skalierung.Y > 0 && skalierung.Z > 0)
            {
                Database database = HostApplicationServices.WorkingDatabase;
                using (Transaction tr = database.TransactionManager.StartTransaction())
                {
                    try
                    {
                        var blkTbl = database.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;
                        // The record must already exist in the block table. Has guards the
                        // indexer, so a missing name gives a committed transaction and an empty
                        // result.
                        if (blkTbl != null && blkTbl.Has(name))
                        {
                            var blkDef = blkTbl[name].GetObject(OpenMode.ForRead) as BlockTableRecord;
                            if (blkDef != null && blkDef.IsReadEnabled)
                            {
                                var acBlkRef = database.CurrentSpaceId.GetObject(OpenMode.ForWrite) as BlockTableRecord;
                                // The new reference is added to the current space, model or paper,
                                // whichever is active.
                                if (acBlkRef != null && acBlkRef.IsWriteEnabled) // Nicht alle BlockdefinitionenWrite-FÄHIG !
                                {
                                    var blkRef = new BlockReference(einfügePunkt.GibPoint3d(), blkDef.Id)
                                    {
                                        ScaleFactors = new Scale3d(skalierung.X, skalierung.Y, skalierung.Z)
                                    };
                                    blkRef.LayerId = layerId.GibObjectID();
                                    blkRef.Color = farbe.GibColor();
                                    // BlockUnit is set to meters for every reference created here.
                                    blkRef.BlockUnit = UnitsValue.Meters; 
                                    acBlkRef.AppendEntity(blkRef);
                                    tr.AddNewlyCreatedDBObject(blkRef, true);
                                    // The id is known as soon as the reference has been appended
                                    // and registered, even before its attributes are added.
                                    result = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(blkRef.Id);
                                    // Alle Attribute für Blockreferenz im Blockeintrag setzten.
                                    if (!blkRef.IsDynamicBlock)
                                    {
                                        foreach (ObjectId ObjId in blkDef)
                                        {
                                            var attDef =
                                                ObjId.GetObject(OpenMode.ForRead) as AttributeDefinition;
                                            // Constant definitions are skipped. Every other
                                            // definition gets its own attribute reference, placed
                                            // through the reference's BlockTransform.
                                            if (attDef != null && attDef.IsReadEnabled && !attDef.Constant)
                                            {
                                                using (AttributeReference attRef = new AttributeReference())
                                                {
                                                    attRef.SetAttributeFromBlock(attDef, blkRef.BlockTransform);
                                                    blkRef.AttributeCollection.AppendAttribute(attRef);
                                                    tr.AddNewlyCreatedDBObject(attRef, true);
                                                }
                                            }
                                        }
                                        // Non-dynamic references jump straight to the commit
                                        // inside the try and skip the dynamic branch below.
                                        goto stelleab;
                                    }
                                    // Wenn Attributdefinitionen nicht übernommen werden, dann kommt es zu falschen Geometrien bei dynamischen Blöcken.
                                    using (DynamicBlockReferencePropertyCollection dbrpc = blkRef.DynamicBlockReferencePropertyCollection)
                                    {
                                        if (dbrpc != null)
                                        {
                                            foreach (var o in dbrpc)
                                            {
                                                DynamicBlockReferenceProperty property = (DynamicBlockReferenceProperty) o;
                                                var name1 = property.PropertyName;

                                            }                                            
                                        }
                                    }
                                }
                            }
                        }
                        // Stelle zum abspringen
                    stelleab:

                        tr.Commit();
                        // Stelle ab wann fertig
                        goto stelleab2;
                        

                    } // if there's an exception
                    catch (Teigha.Runtime.Exception mex)
                    {
                        // Only DuplicateRecordName is logged, with the block name. Other runtime
                        // errors abort without a log entry.
                        if (mex.ErrorStatus == Teigha.Runtime.ErrorStatus.DuplicateRecordName)
                        {
                            Logbuch.Fehler.Info("Fehler beim einfügen des Blockes:" + name);
                        }
                        tr.Abort();
                        // Stelle ab wann fertig
                        goto stelleab2;
                    }
                    catch (Exception e)
                    {
                        Logbuch.Fehler.Info(e, true);
                        tr.Abort();
                        // Stelle ab wann fertig
                        goto stelleab2;
                    }
                }
            }
            // Stelle ab startet hier!
stelleab2:
           return result;
        }


       internal static ObjektID FügeEin_TestForum2(string blockName, Punkt einfügePunkt, Punkt skalierung, string dateiNameUndPfad, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
       {
           // Starts empty. Success replaces it with the new reference id, and an exception sets
           // ObjektID.Null.
           ObjektID result = new ObjektID();
           using (var fromDb = new Database(false, false))
           {
                 // Reads the whole source file into a separate database before any transaction on
                 // the working drawing starts.
                 fromDb.ReadDwgFile(dateiNameUndPfad, System.IO.FileShare.Read, true, "");

                 ObjectId importedObjectId;
                 ObjectId kopierteObjectId;
                 using (BlockTable sourceBt = (BlockTable)fromDb.BlockTableId.GetObject(OpenMode.ForWrite))
                 {
                     // The BlockTable indexer throws when blockName is missing. That happens
                     // outside the try, so the exception goes to the caller.
                     importedObjectId = sourceBt[blockName];
                 }



               Database db = HostApplicationServices.WorkingDatabase;
               using (Transaction xtr = db.TransactionManager.StartTransaction())
               {
                   try
                   {


                       // Wblock the imported block into the destination database.
                       using (ObjectIdCollection wblockIds = new ObjectIdCollection())
                       using (IdMapping mapping = new IdMapping())
                       {
                           wblockIds.Add(importedObjectId);
                           // DuplicateRecordCloning.Replace overwrites a same-named record in the
                           // working drawing with the one from the file.
                           fromDb.WblockCloneObjects(wblockIds, db.BlockTableId, mapping,
                               DuplicateRecordCloning.Replace, false);
                           // the cloned block table record gets the objectId of the imported block table record
                           kopierteObjectId = mapping.Lookup(importedObjectId).Value;
                       }

                       using (var space =
                           (BlockTableRecord) db.CurrentSpaceId.GetObject(OpenMode.ForWrite))
                       using (BlockReference br =
                           new BlockReference(einfügePunkt.GibPoint3d(), kopierteObjectId))
                       {
                           // SetDatabaseDefaults gives the new reference the current layer, colour
                           // and other defaults of the working drawing before it is appended.
                           br.SetDatabaseDefaults(db);
                           result = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(space.AppendEntity(br));
                           using (var dynBlockPropCol = br.DynamicBlockReferencePropertyCollection)
                           {
                               foreach (var o in dynBlockPropCol)
                               {
                                   DynamicBlockReferenceProperty m = (DynamicBlockReferenceProperty) o;
                               }
                           }
                       }


                       xtr.Commit();
                       // Stelle ab wann getan!
                       goto stelleab;

                   } // if there's an exception
                   catch (Teigha.Runtime.Exception mex)
                   {
                       Logbuch.Fehler.Info("Fehler beim einfügen des Vorhandenenblockes:" + mex.Message);
                       xtr.Abort();
                       // On any exception the result is set to ObjektID.Null, so callers can tell
                       // failure from a fresh, unset id.
                       result = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Null;
                       // Stelle ab wann getan!
                       goto stelleab;
                   }
                   catch (Exception e)
                   {
                       Logbuch.Fehler.Info("Fehler beim einfügen des Vorhandenenblockes:" + e.Message);
                       xtr.Abort();
                       result = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Null;
                       // Stelle ab wann getan!
                       goto stelleab;
                   }
                   // Stelle ab er startet hier!
                   stelleab:
                   ;
               }


               db.SaveAs(@"K:\GrafikBilder\UserName\7efaa875-9b18-437a-bdd8-324fcda0c448.dwg", DwgVersion.AC1027, true);
           }

                return result;
            }
        /// <summary>
        /// Einfügen einer vorhandenen Blockreferenz ist fehlertoleranter
        /// </summary>
        /// <param name="blockName"></param>
        /// <param name="einfügePunkt"></param>
        /// <param name="skalierung"></param>
        /// <param name="dateiNameUndPfad"></param>
        /// <param name="layerId"></param>
        /// <param name="farbe"></param>
        /// <returns></returns>
       internal static ObjektID FügeEin_TestForum(string blockName, Punkt einfügePunkt, Punkt skalierung, string dateiNameUndPfad, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
       {
           string filePath = dateiNameUndPfad;
           string blockName2 = blockName;
           var point = einfügePunkt;
           ObjektID result = new ObjektID();
           // Works on the working drawing and clones the named block from the file at
           // dateiNameUndPfad into it.
           Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
           using (Transaction tr = db.TransactionManager.StartTransaction())
           {
               try
               {
                   // The block table and the current space are both opened for write for the whole
                   // cloning and inserting step.
                   using (BlockTable bt = (BlockTable) db.BlockTableId.GetObject(OpenMode.ForWrite))

                   using (BlockTableRecord space =
                       (BlockTableRecord) db.CurrentSpaceId.GetObject(OpenMode.ForWrite))
                   {
                       Teigha.DatabaseServices.ObjectId blkRecId = Teigha.DatabaseServices.ObjectId.Null;
                       Teigha.DatabaseServices.ObjectId extDBObjId;
                       Teigha.DatabaseServices.Database sourceDb = space.Database;
                       if (blkRecId == Teigha.DatabaseServices.ObjectId.Null)
                       {
                           Teigha.DatabaseServices.Database extDB = new Teigha.DatabaseServices.Database(false, false);
                           // The source file is read with FileShare.ReadWrite, so other processes
                           // may keep it open for writing during the import.
                           extDB.ReadDwgFile(filePath, System.IO.FileShare.ReadWrite, false, null);

                           using (Teigha.DatabaseServices.BlockTable extBT =
                               (Teigha.DatabaseServices.BlockTable) extDB.BlockTableId.GetObject(
                                   Teigha.DatabaseServices.OpenMode.ForWrite))
                           {
                               extDBObjId = extBT[blockName2];
                           }

                           using (Teigha.DatabaseServices.ObjectIdCollection idCol =
                               new Teigha.DatabaseServices.ObjectIdCollection())
                           {
                               Teigha.DatabaseServices.IdMapping iMap = new Teigha.DatabaseServices.IdMapping();
                               idCol.Add(extDBObjId);

                               // Replace overwrites a same-named record in the target. The
                               // IdMapping then yields the id of the cloned record.
                               extDB.WblockCloneObjects(idCol, sourceDb.BlockTableId, iMap,
                                   Teigha.DatabaseServices.DuplicateRecordCloning.Replace, false);

                               blkRecId = iMap.Lookup(extDBObjId).Value;
                           }
                       }

                       using (Teigha.DatabaseServices.BlockReference br =
                           new Teigha.DatabaseServices.BlockReference(Teigha.Geometry.Point3d.Origin, blkRecId))
                       {
                           Teigha.DatabaseServices.Database spaceDatabase = space.Database;
                           // Defaults from the target database are applied before appending, so
                           // layer and colour come from the current settings.
                           br.SetDatabaseDefaults(spaceDatabase);
                           space.AppendEntity(br);

                           // Position is set after appending, which moves the reference from the
                           // origin to einfügePunkt.
                           br.Position = einfügePunkt.GibPoint3d();
                       }
                   }
                   tr.Commit();
                   // Stelle ab wenn getan!
                   goto stelleab;

               } // if there's an exception
               catch (Teigha.Runtime.Exception mex)
               {
                   if (mex.ErrorStatus == Teigha.Runtime.ErrorStatus.DuplicateRecordName)
                   {
                       Logbuch.Fehler.Info("Fehler beim einfügen des Blockes:" + blockName);
                   }
                   tr.Abort();
                   // Stelle ab wenn getan!
                   goto stelleab;
               }
               catch (Exception e)
               {
                   Logbuch.Fehler.Info(e, true);
                   tr.Abort();
                   // Stelle ab wenn getan!
                   goto stelleab;
               }
               // Stelle ab er startet hier!
               stelleab:
               ;
           }
           return result;
       }


        /// <summary>
        /// The instance overload fixes the scale at 1,1,1 and stores the resulting id, which may be
        /// null, as this instance's ObjektID.
        /// </summary>
        public void FügeEin(string blockName, Punkt einfügePunkt, string dateiNameUndPfad, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
        {
            Punkt skalierung = new Punkt(1, 1, 1);
            ObjektID = FügeEin(blockName, einfügePunkt, skalierung, dateiNameUndPfad, layerId, farbe);
        }

        /// <summary>
        /// Ensures the record exists, then inserts a reference to it. A missing record is imported
        /// from the file: a same-named record in the file is cloned with Replace, otherwise the
        /// whole file is inserted as a block called blockName. Returns null when the record still
        /// does not exist afterwards.
        /// </summary>
        public static ObjektID FügeEin(string blockName, Punkt einfügePunkt, Punkt skalierung, string dateiNameUndPfad, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
        {
            ObjektID result = null;

            // Without a path and without an existing record, a path is built from blockName
            // followed by configured naming values.
            if (!IstBlockEintragVorhanden(blockName) && String.IsNullOrEmpty(dateiNameUndPfad))
            {
                dateiNameUndPfad = blockName + Gemeinsam.Allgemein.DatenBasis.Benennung.DateinamenUndPfadPackagesRenderGrafik + Gemeinsam.Allgemein.DatenBasis.Benennung.Endung; // ".dwg";
            }
            // IstBlockEintragVorhanden is called again here and once more at the end. Each call
            // opens its own transaction.
            if (!IstBlockEintragVorhanden(blockName) && !String.IsNullOrEmpty(dateiNameUndPfad))
            {
                using (var fromDb = new Teigha.DatabaseServices.Database(false, false))
                {

                    fromDb.ReadDwgFile(dateiNameUndPfad, System.IO.FileShare.Read, true, "");

                    ObjectId importedObjectId;
                    using (BlockTable sourceBt = (BlockTable)fromDb.BlockTableId.GetObject(OpenMode.ForRead))
                    {
                        // Has guards the indexer. A missing name yields ObjectId.Null, and that id
                        // fails IsValid below.
                        importedObjectId = sourceBt.Has(blockName) ? sourceBt[blockName] : ObjectId.Null;
                    }
                    // Example: the file holds a record "Tür", so only that record is cloned.
                    // Without it, the whole file becomes the definition of "Tür".
                    if (importedObjectId.IsValid)
                    {
                        Database db = HostApplicationServices.WorkingDatabase;
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            try
                            {
                                using (ObjectIdCollection wblockIds = new ObjectIdCollection())
                                using (IdMapping mapping = new IdMapping())
                                {
                                    wblockIds.Add(importedObjectId);


                                    fromDb.WblockCloneObjects(wblockIds, db.BlockTableId, mapping,
                                             DuplicateRecordCloning.Replace, false);
                                }

                                tr.Commit();
                                // Stelle ab wann getan!
                                goto stelleab;

                            } // if there's an exception
                            catch (Teigha.Runtime.Exception mex)
                            {
                                Logbuch.Fehler.Info(mex, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                            catch (Exception e)
                            {
                                Logbuch.Fehler.Info(e, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                        }
                    }
                    else
                    {



                        Database db = HostApplicationServices.WorkingDatabase;
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            try
                            {
                                // Insert with preserveSourceDatabase true adds the file's model
                                // space as a block named blockName and leaves fromDb usable until
                                // it is disposed.
                                db.Insert(blockName, fromDb, true);

                                tr.Commit();
                                // Stelle ab wann getan!
                                goto stelleab;

                            } // if there's an exception
                            catch (Teigha.Runtime.Exception mex)
                            {
                                Logbuch.Fehler.Info(mex, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                            catch (Exception e)
                            {
                                Logbuch.Fehler.Info(e, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                        }
                    }
                }
            }
            // Stelle ab zum resumieren
           stelleab:
            if (IstBlockEintragVorhanden(blockName))
            {
                // Runs whenever the record exists by now, whether it was there before or the
                // import created it. Import errors therefore do not block insertion of a record
                // that is already present.
                result = FügeEin(blockName, einfügePunkt, skalierung, layerId, farbe);
            }

             // Called after every path, including the one where no reference was created.
             Zeichnung.AktualisiereMinimal();
            return result;
        }
        /// <summary>
        /// 2017 renderimport funktioniert nicht mehr, deaktiviert.
        /// Diese Methode fügt den Block an die angegebene Stelle in der aktuellen Zeichnung ein.
        /// Es ist optional einen Dateipfad anzugeben, der den Block mit einfügt, auch wenn dieser noch nicht in der Zeichnung vorhanden sein sollte.
        /// Es ist nachladbar über WBlockExportieren
        /// Es wird die gesamte zugehörige Zeichnungsdatei geladen (auch wenn nicht benötigt) und an der angegebenen Stelle eingefügt.
        /// </summary>
        internal static ObjektID FügeEin_ALT(string blockName, Punkt einfügePunkt, Punkt skalierung, string dateiNameUndPfad, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
        {
            // Always imports the whole file through Database.Insert, never just a single record.
            ObjektID result = null;
            if (!IstBlockEintragVorhanden(blockName) && String.IsNullOrEmpty(dateiNameUndPfad))
            {
                dateiNameUndPfad = blockName + Gemeinsam.Allgemein.DatenBasis.Benennung.DateinamenUndPfadPackagesRenderGrafik + Gemeinsam.Allgemein.DatenBasis.Benennung.Endung; // ".dwg";            
           }
            if (!IstBlockEintragVorhanden(blockName) && !String.IsNullOrEmpty(dateiNameUndPfad))
            {
                        Database db = HostApplicationServices.WorkingDatabase;
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            try
                            {
                                // The file is read inside the try, so a missing or unreadable file
                                // is logged and aborted rather than thrown.
                                Database toInsert = new Database(false, false);
                                toInsert.ReadDwgFile(dateiNameUndPfad, System.IO.FileShare.Read, false, "");
                                db.Insert(blockName, toInsert, true);
                                tr.Commit();
                                // Stelle ab wann getan!
                                goto stelleab;

                            } // if there's an exception
                            catch (Teigha.Runtime.Exception mex)
                            {
                                Logbuch.Fehler.Info(mex, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                            catch (Exception e)
                            {
                                Logbuch.Fehler.Info(e, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                        }
            }
            // Stelle ab zum resumieren
            stelleab:
            if (IstBlockEintragVorhanden(blockName))
            {
                // As in FügeEin with a path, the reference is created whenever the record exists
                // after the import attempt.
                result = FügeEin(blockName, einfügePunkt, skalierung, layerId, farbe);
            }

            Zeichnung.AktualisiereMinimal();
            return result;
        }

        /// <summary>
        /// Diese Methode prüft ob der angegebene Blockeintrag vorhanden ist.
        /// </summary>
        public static bool IstBlockEintragVorhanden(string blockName)
        {
            // A name lookup in the block table only. Any exception is logged and reported as
            // false.
            var result = false;
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                try
                {
                    var blkTbl = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                    if (blkTbl != null && blkTbl.IsReadEnabled)
                    {
                        // Has is an exact name lookup in the table. Anonymous names are looked up
                        // like any other name.
                        result = blkTbl.Has(blockName);
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Teigha.Runtime.Exception mex)
                {
                    Logbuch.Fehler.Info(mex, true);
                    tr.Abort();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception e)
                {
                    Logbuch.Fehler.Info(e, true);
                    tr.Abort();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                // Stelle ab er startet hier!
                stelleab:
                return result;
            }
        }
        /// <summary>
        /// Diese Methode gibt zurrück ob noch Attribute nicht exportiert wurden.
        /// Dies kann bei versaubeiten von Dateien passieren!
        /// </summary>
        /// <param name="objektId"></param>
        /// <param name="einAttributNichtExportiert">Gibt an das ein Attribut nicht exportiert wurde</param>
        /// <param name="einAttributNichtExportAktuell">Gibt an das ein Attribut nicht aktuell war bzw nichtexportiert war und evtl auch nicht aktuelle Werte hatte</param>

        internal static void IstEinAttributNichtExportiert(ObjektID objektId, ref bool einAttributNichtExportiert, ref bool einAttributNichtExportAktuell)
        {
            // Both flags are reset first. An attribute whose Xrecord export value is 0 sets
            // einAttributNichtExportiert, and one whose current-export value is 0 sets
            // einAttributNichtExportAktuell. Once a flag is true it stays true.
            Sollavex.CAD.EngineDWG.Xrecordly.XrecordWert xrec = new Sollavex.CAD.EngineDWG.Xrecordly.XrecordWert();
            einAttributNichtExportiert = false;
            einAttributNichtExportAktuell = false;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // The id is mapped through GibBlockReferenzId before the attributes are read, so a
                // non-reference entity is resolved the same way as in GibAttribute.
                AttributeCollection ac = GibAttributCollection(GibBlockReferenzId(objektId, tr), tr);
                if (ac != null && ac.Count > 0)
                {
                    foreach (ObjectId v in ac)
                    {
                        // The check sits at the top of the loop. The attribute that set
                        // einAttributNichtExportiert has already updated the other flag. Example:
                        // A (exported 1, current 0), B (exported 0, current 1), C gives both flags
                        // true, and C is never examined.
                        if (einAttributNichtExportiert)
                            goto stelleab;
                        int exportAktuell = xrec.GibExportAktuell(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(v));
                        int exportiert = xrec.GibExportiert(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(v));
                        einAttributNichtExportAktuell = (exportAktuell == 0)?true:einAttributNichtExportAktuell;
                        einAttributNichtExportiert = (exportiert == 0)?true:einAttributNichtExportiert;
                    }
                    // Jumps over the log line below. That line is reached only when the collection
                    // is null or empty.
                    goto stelleab;
                }
                Logbuch.Fehler.Info("Es sind keine Attribute in der Blockreferenz vorhanden!");
            // Stelle ab startet hier!
            stelleab:
                tr.Commit();
            }
        }
        /// <summary>
        /// Diese Methode setzt die Einfügepunkt.
        /// </summary>
        public static void SetzeEinfügePunkt(ObjektID objektId, Punkt einfügePunkt)
        {
            // Sets Position directly to the new point. Verschiebe reaches a target point through
            // TransformBy with a displacement instead.
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // Opened for write. A non-reference gives null from the as-cast, and the
                    // transaction commits without changes.
                    BlockReference blockReference = tr.GetObject(objektId.GibObjectID(), OpenMode.ForWrite) as BlockReference;
                    if (blockReference != null && blockReference.IsWriteEnabled)
                    {
                        blockReference.Position = einfügePunkt.GibPoint3d();
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
        stelleab:
            ;
        }
        /// <summary>
        /// Deese Methode schreibt in jedes Attribut das Xrecord der Exportstatus zurück.
        /// </summary>
        internal static void SetzeXrecordExportiertAttribute(ObjektID objektId, byte exportiert)
        {
            // For every attribute of the reference, the same byte is written into the exported
            // flag and the current-export flag, and the attribute's current text is stored as the
            // value at last sync.
            Sollavex.CAD.EngineDWG.Xrecordly.XrecordWert xrec = new Sollavex.CAD.EngineDWG.Xrecordly.XrecordWert();
            ObjektID blockReferenzId = objektId;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // Resolves the id through GibBlockReferenzId and reads the attribute collection
                // within this transaction.
                AttributeCollection ac = GibAttributCollection(GibBlockReferenzId(blockReferenzId, tr), tr);
                if (ac != null && ac.Count > 0)
                {
                    foreach (ObjectId objectId in ac)
                    {
                        // Setze xRecord = Ist bzw auch die Zeit dazu also setze Exportiert
                        xrec.SetzeExportiert(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(objectId), exportiert);
                        // Both flags get the same value. A later IstEinAttributNichtExportiert
                        // sees 0 for both only if exportiert was 0.
                        xrec.SetzeExportAktuell(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(objectId), exportiert);
                        // Hole aktuellen Wert aus dem Attribut und schreibe es in den Xrecord, damit er später geholt werden kann
                        try
                        {
                            // Reading the text is guarded separately. A failure here is logged,
                            // while the flags written above stay set.
                            AttributeReference attributeReference = tr.GetObject(objectId, OpenMode.ForRead) as AttributeReference;
                            if (attributeReference != null && attributeReference.IsReadEnabled)
                            {
                                string wert = attributeReference.TextString;
                                xrec.SetzeWertBeiLetztemAbgleich(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(objectId), wert);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logbuch.Fehler.Info("Fehler beim wert holen", ex, true);
                        }

                    }
                }
                tr.Commit();
            }
        }
        /// <summary>
        /// Wenn beim übernehmen des Blockes bzw der Attribute Fehler kommt.
        /// Seiteneffekt Setze XrecordWerte Attributedefinitionen 
        /// </summary>
        internal void SetzeXrecordExportiertAttributeDefinitionen(ObjektID objektId, byte exportiert)
        {
            // Same bookkeeping as SetzeXrecordExportiertAttribute, but for the attribute
            // definitions. It stores the definition's TextString, its default text, as the last
            // synced value.
            Sollavex.CAD.EngineDWG.Xrecordly.XrecordWert xrec = new Sollavex.CAD.EngineDWG.Xrecordly.XrecordWert();
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // objektId is passed as the record id. GibAttributDefinitionen falls back to
                // GibBlockEintrag only when objektId reports IstNull.
                var bd = GibAttributDefinitionen(objektId, Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(ObjectId.Null));
                if (bd.Count > 0)
                {
                    foreach (var ad in bd)
                    {
                        // Setze xRecord = Ist bzw auch die Zeit dazu!
                        xrec.SetzeExportiert(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(ad.Id), exportiert);
                        xrec.SetzeExportAktuell(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(ad.Id), exportiert);
                        // Hole aktuellen Wert aus dem Attribut und schreibe es in den Xrecord, damit er später geholt werden kann
                        string wert = ad.TextString;
                        xrec.SetzeWertBeiLetztemAbgleich(Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(ad.Id), wert);
                    }
                }
                else
                {
                    Logbuch.Fehler.Info("Es sind keine Attribute in der Blockreferenz vorhanden!");
                }
                tr.Commit();
            }
        }
        /// <summary>
        /// Diese Methode rotiert den Block (den Winkel muss im Bogenmas angegeben werden!)
        /// </summary>
        /// <param name="blockReferenzId"></param>
        /// <param name="winkel"></param>
        public static void Rotiere(ObjektID blockReferenzId, double winkel)
        {
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForWrite) as BlockReference;
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
        stelleab:
            return ;
        }
        /// <summary>
        /// Diese Methode skaliert den Block
        /// </summary>
        public static void Skaliere(ObjektID blockReferenzId, Punkt skalierung)
        {
            // The factor is skalierung.X divided by the current X factor, applied uniformly around
            // the insertion point. Example: current factors (2,2,2), target X 3 gives 1.5 on every
            // axis, so (3,3,3). Only X of skalierung drives the factor.
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForWrite) as BlockReference;
                    if (blockReference != null && blockReference.IsWriteEnabled)
                    {
                        // TransformBy with Matrix3d.Scaling moves the attached attribute
                        // references along with the reference. A current X factor of 0 would make
                        // the division infinite.
                        blockReference.TransformBy(Matrix3d.Scaling(skalierung.X / blockReference.ScaleFactors.X, blockReference.Position));
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
        stelleab:
            return;
        }
        /// <summary>
        /// Diese Methode Sprengt einen Block
        /// </summary>
        public static void Sprenge(ObjektID blockReferenzId)
        {
            // Replaces the reference with its parts: ExplodeToOwnerSpace adds the exploded
            // entities to the space that owns the reference, then the reference is erased.
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForWrite) as BlockReference;
                    if (blockReference != null && blockReference.IsWriteEnabled)
                    {
                        // The explode must happen before the erase, while the reference is still a
                        // valid, open object in this transaction.
                        blockReference.ExplodeToOwnerSpace();  // Ergebnis wird noch nicht ausgelesen!
                        blockReference.Erase(true);
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
            stelleab:
            return;
        }

        /// <summary>
        /// Diese Methode verschiebt die BlockReferenz an die ANgegebene Stelle
        /// </summary>
        public static void Verschiebe(ObjektID blockReferenzId, Punkt einfügePunkt)
        {
            // Moves by the vector from the current position to the target. Example: Position
            // (2,3,0) and target (5,3,0) give a displacement of (3,0,0).
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockReference blockReference = tr.GetObject(blockReferenzId.GibObjectID(), OpenMode.ForWrite) as BlockReference;
                    if (blockReference != null && blockReference.IsWriteEnabled)
                    {
                        Punkt einfuegePunktZiel = einfügePunkt;
                        Vector3d vectorZiel = blockReference.Position.GetVectorTo(einfuegePunktZiel.GibPoint3d());
                        // A displacement through TransformBy moves the attached attribute
                        // references together with the reference.
                        blockReference.TransformBy(Matrix3d.Displacement(vectorZiel));
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
            }
            // Stelle ab er startet hier!
        stelleab:
            return;
        }

        /// <summary>
        /// Diese Metode gibt ein Bitmap zurück von einer Blockreferenz
        /// </summary>
        private static System.Drawing.Bitmap GibVorschauBild(ObjektID blockReferenzId, string blockName)
        {
            System.Drawing.Bitmap result = new System.Drawing.Bitmap("Z://bild_gelb.bmp"); //ERZEUGEN GELB

            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                try
                {  
                    ObjektID blockEintragId = new ObjektID();
                    // With a reference id, only the record id is resolved. PreviewIcon is read
                    // only in the name branch below, when blockReferenzId reports IstNull.
                    if (!blockReferenzId.IstNull)
                    {
                        blockEintragId = GibBlockEintrag(blockReferenzId, tr);
                    }
                    else if (blockName.Length > 0)
                    {
                        try
                        {
                            BlockTable blockt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                            if (blockt != null && blockt.IsReadEnabled)
                            {
                                // The indexer throws for an unknown name. The inner catch logs it,
                                // and the bitmap created at the start is returned.
                                var blktv = blockt[blockName].GetObject(OpenMode.ForRead) as BlockTableRecord;
                                if (blktv != null)
                                {
                                    Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(blktv.Id);
                                    result = blktv.PreviewIcon;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logbuch.Fehler.Info("Fehler", ex, true);
                        }
                    }
                    tr.Commit();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
                catch (Exception ex)
                {
                    Logbuch.Fehler.Info("Fehler", ex, true);
                    tr.Abort();
                    // Stelle ab wann getan!
                    goto stelleab;
                }
            }
            // Stelle ab wann getan!
        stelleab:
            return result;
        }
        /// <summary>
        /// Diese Methode erstellt einen BlockEintrag anhand des Pfades in der aktuellen Zeichnung und fügt in der aktuellen Zeichnung die referenz ein.
        /// </summary>
        public static ObjektID ErstelleBlockAusPfad(string blockName, Punkt einfügePunkt, Punkt skalierung, string dateiNameUndPfad, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
        {
            // Delegates directly to FügeEin with a file path, so it follows the same
            // import-then-insert rules.
            return Block.FügeEin(blockName, einfügePunkt, skalierung,
                dateiNameUndPfad, layerId, farbe);
        }

        /// <summary>
        /// Diese Methode erstellt einen BlockEintrag wenn es im "OrdnerPfad" vorhanden ist und fügt ihn in der aktuellen Zeichnung ein.
        /// </summary>
        internal static ObjektID FügeVorhandenenBlockEin(string blockName, Punkt einfügePunkt, Punkt skalierung, string dateiNameUndPfad, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
        {
            // Mirrors FügeEin with a file path: build a path if none was given, import the record
            // or the whole file, then insert a reference if the record exists afterwards.
            ObjektID blockReferenzId = null;
            if (!IstBlockEintragVorhanden(blockName) && String.IsNullOrEmpty(dateiNameUndPfad))
            {
                dateiNameUndPfad = blockName + Gemeinsam.Allgemein.DatenBasis.Benennung.DateinamenUndPfadPackagesRenderGrafik + Gemeinsam.Allgemein.DatenBasis.Benennung.Endung; // ".dwg";
            }
            if (!IstBlockEintragVorhanden(blockName) && !String.IsNullOrEmpty(dateiNameUndPfad))
            {
                using (var fromDb = new Teigha.DatabaseServices.Database(false, false))
                {

                    fromDb.ReadDwgFile(dateiNameUndPfad, System.IO.FileShare.Read, true, "");

                    ObjectId importedObjectId;
                    using (BlockTable sourceBt = (BlockTable)fromDb.BlockTableId.GetObject(OpenMode.ForRead))
                    {
                        // Unlike FügeEin, the source record is read through the indexer without a
                        // Has check first.
                        importedObjectId = sourceBt[blockName];
                    }
                    if (importedObjectId.IsValid)
                    {
                        Database db = HostApplicationServices.WorkingDatabase;
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            try
                            {
                                using (ObjectIdCollection wblockIds = new ObjectIdCollection())
                                using (IdMapping mapping = new IdMapping())
                                {
                                    wblockIds.Add(importedObjectId);


                                    // Replace overwrites a same-named record in the working
                                    // drawing with the file's version.
                                    fromDb.WblockCloneObjects(wblockIds, db.BlockTableId, mapping,
                                             DuplicateRecordCloning.Replace, false);
                                }
                                tr.Commit();
                                // Stelle ab wann getan!
                                goto stelleab;

                            } // if there's an exception
                            catch (Teigha.Runtime.Exception mex)
                            {
                                Logbuch.Fehler.Info(mex, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                            catch (Exception e)
                            {
                                Logbuch.Fehler.Info(e, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                        }
                    }
                    else
                    {



                        Database db = HostApplicationServices.WorkingDatabase;
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            try
                            {
                                // The else branch inserts the whole source database as a block
                                // named blockName.
                                db.Insert(blockName, fromDb, true);
                                tr.Commit();
                                // Stelle ab wann getan!
                                goto stelleab;

                            } // if there's an exception
                            catch (Teigha.Runtime.Exception mex)
                            {
                                Logbuch.Fehler.Info(mex, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                            catch (Exception e)
                            {
                                Logbuch.Fehler.Info(e, true);
                                tr.Abort();
                                // Stelle ab wann getan!
                                goto stelleab;
                            }
                        }
                    }
                }
            }
            // Stelle ab zum resumieren
        stelleab:
            if (IstBlockEintragVorhanden(blockName))
            {
                // Insertion depends only on the record existing now, so a failed import still
                // yields a reference when the record was already there.
                blockReferenzId = Block.FügeEin(blockName, einfügePunkt, skalierung, layerId, farbe);
            }

            // Called on every path before returning, including when no reference was created.
            Zeichnung.AktualisiereMinimal();
            return blockReferenzId;
        }
    }
}

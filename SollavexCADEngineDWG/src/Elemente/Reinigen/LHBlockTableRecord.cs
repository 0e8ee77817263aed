/*
 * Looks up, opens and creates block definitions in the working database's block table and lists
 * their attribute tags. Load by name resolves the id through GetId and then opens it. When nothing
 * is found, it returns a fresh, unsaved BlockTableRecord instead of null, and AttributeListe
 * detects that with IsNewObject. Create adds a new definition with the given entities only if the
 * name is free; otherwise it returns the existing definition's id and discards the entities. Each
 * method uses its own transaction and logs with Fehler.Info and aborts on failure, except GetId,
 * which lets exceptions through.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;

#endregion

namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen;

/// <summary>
///     Block TableRecord
/// </summary>
internal class LHBlockTableRecord
{
    /// <summary>
    ///     Lädt ein Block TableRecord aus der Datenbank
    /// </summary>
    /// <param name="name">Name</param>
    /// <returns>Block TableRecord</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static BlockTableRecord Load(string name)
    {
        var id = GetId(name);

        // Never returns null: an unresolved name gives a new, unsaved record, so callers test
        // IsNewObject instead of null.
        return id.IstNull ? new BlockTableRecord() : Load(id);
    }

    /// <summary>
    ///     Lädt ein Block TableRecord aus der Datenbank
    /// </summary>
    /// <param name="objectId">Objekt Id</param>
    /// <returns>Block TableRecord</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static BlockTableRecord Load(ObjektID objectId)
    {
        using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
            // A placeholder that is returned when opening fails, so the caller still gets a
            // non-null record with IsNewObject set; on success it is disposed and replaced.
            var blockTableRecord = new BlockTableRecord();
            try
            {
                // The explicit cast throws for an id that is not a block definition, so the catch
                // logs it and the placeholder comes back.
                var geladen = (BlockTableRecord)tr.GetObject(objectId.GibObjectID(), OpenMode.ForWrite);
                blockTableRecord.Dispose();
                blockTableRecord = geladen;

                tr.Commit();
            }
            catch (Exception e)
            {
                Fehler.Info(e.Message + ", [LHBlockTableRecord] 'btr'");
                tr.Abort();
            }

            return blockTableRecord;
        }
    }

    /// <summary>
    ///     Gibt die Id eines Blöckes zurück
    /// </summary>
    /// <param name="name">Name</param>
    /// <returns>Objekt Id</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ObjektID GetId(string name)
    {
        var database = HostApplicationServices.WorkingDatabase;
        using (var tr = database.TransactionManager.StartTransaction())
        {
            // There is no catch here, so a failed open or name lookup throws to the caller,
            // including through Load by name and AttributeListe.
            var blkTbl = (BlockTable)tr.GetObject(database.BlockTableId, OpenMode.ForRead);
            tr.Commit();
            return ObjektID.Gib(blkTbl[name]);
        }
    }

    /// <summary>
    ///     Erzeugt einen Block
    /// </summary>
    /// <param name="blockName">name</param>
    /// <param name="ents">Entitäten</param>
    /// <returns>Object Id</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ObjektID Create(string blockName, DBObjectCollection ents)
    {
        var database = HostApplicationServices.WorkingDatabase;
        using (var tr = database.TransactionManager.StartTransaction())
        {
            // Created before the try so that the cleanup after the transaction can dispose it if
            // it never received a database id.
            var btr = new BlockTableRecord
            {
                Name = blockName
            };

            try
            {
                var bt = (BlockTable)tr.GetObject(database.BlockTableId, OpenMode.ForWrite);
                bt.UpgradeOpen();

                // Entities are appended only to a newly added definition; when the name exists
                // they stay outside the database and are disposed in the cleanup below.
                if (bt[blockName] == ObjectId.Null)
                {
                    bt.Add(btr);
                    tr.AddNewlyCreatedDBObject(btr, true);

                    foreach (Entity e in ents)
                    {
                        btr.AppendEntity(e);
                        tr.AddNewlyCreatedDBObject(e, true);
                    }
                }
                else
                {
                    // The existing definition replaces btr, so the returned id points to the block
                    // already in the table.
                    var vorhanden = (BlockTableRecord)tr.GetObject(bt[blockName], OpenMode.ForWrite);
                    btr.Dispose();
                    btr = vorhanden;
                }

                tr.Commit();
            }
            catch (Exception e)
            {
                Fehler.Info(e.Message + ", [LHBlockTableRecord] '.Cre'");
                tr.Abort();
            }

            // Cleanup after commit or abort: a record or entity without a database id was never
            // added and is disposed here. Example: if the block table could not be opened, btr has
            // a null id and is disposed, every entity in ents is disposed, and a null id is
            // returned. Entities that were added keep their ids and belong to the database.
            var id = ObjektID.Gib(btr.Id);
            if (btr.Id.IsNull) btr.Dispose();
            if (ents != null)
                foreach (Entity ent in ents)
                    if (ent.Id.IsNull) ent.Dispose();
            return id;
        }
    }

    /// <summary>
    ///     Gibt eine Liste mit Attributen aus
    /// </summary>
    /// <param name="blockName">Block Name</param>
    /// <returns>Liste</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<string> AttributeListe(string blockName)
    {
        var btr = Load(blockName);

        // A not-found placeholder or a definition without attribute definitions returns an empty
        // list without opening a transaction.
        if (btr.IsNewObject || !btr.HasAttributeDefinitions) return new List<string>();

        using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
            var atl = new List<string>();

            try
            {
                // Walks every entity of the definition and keeps the tags of AttributeDefinition
                // entries in definition order, duplicates included.
                foreach (ObjectId item in btr)
                {
                    var temp = tr.GetObject(item, OpenMode.ForWrite);

                    if (temp is AttributeDefinition)
                    {
                        var attDef = (AttributeDefinition)temp;
                        atl.Add(attDef.Tag);
                    }
                }

                tr.Commit();
            }
            catch (Exception e)
            {
                Fehler.Info(e.Message + ", [LHBlockTableRecord] '.Att'");
                tr.Abort();
            }

            return atl;
        }
    }
}

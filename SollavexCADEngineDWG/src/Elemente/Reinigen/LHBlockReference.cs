/*
 * Works on block references in the working database, each call in its own transaction. Load opens
 * a reference for write, commits and returns it, or null. The string-position Edit turns the
 * reference's geometric extents into a point through Cad.Position. The Point3d Edit then uses
 * Load's attribute list to set the text, and the position unless it is the origin, on every
 * attribute with a matching tag. Create inserts a new reference into the current space on a named
 * layer, and ContainsAttributeDefinition tests for a tag. Errors are logged with Fehler.Info and
 * the transaction aborted, so callers get null, a default ObjektID or false.
 */
#region

using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Geometry;

#endregion

namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen;

/// <summary>
///     Stellt Ausführungen zum "Block Reference" zur Verfügung
/// </summary>
internal class LHBlockReference
{
    /// <summary>
    ///     Lädt eine Block Reference
    /// </summary>
    /// <param name="objectId">Objekt Id des Objektes</param>
    /// <returns>Block Reference</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static BlockReference Load(ObjektID objectId)
    {
        // A null id returns null without opening a transaction.
        if (objectId.IstNull) return null;

        using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
            BlockReference blockReference = null;
            try
            {
                // The as-cast yields null when the id names something other than a block
                // reference, so callers must check the result.
                blockReference = tr.GetObject(objectId.GibObjectID(), OpenMode.ForWrite) as BlockReference;

                tr.Commit();
            }
            catch (Exception e)
            {
                tr.Abort();
                Fehler.Info(e.Message + ", [LHBlockReference] 'br'");
            }

            return blockReference;
        }
    }

    /// <summary>
    ///     Lädt eine Block Reference
    /// </summary>
    /// <param name="objectId">Objekt Id</param>
    /// <returns>Block Reference</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static BlockReference Load(string objectId)
    {
        // The string is turned into an id by the ObjektID constructor; parsing rules live there.
        return Load(new ObjektID(objectId));
    }

    /// <summary>
    ///     Ersetzt das Attribut des Blocks
    /// </summary>
    /// <param name="objectId">Objekt Id</param>
    /// <param name="attribut">Attribut</param>
    /// <param name="value">Wert</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Edit(ObjektID objectId, string attribut, string value)
    {
        // The origin serves as a "do not move" marker: the Point3d overload skips the position
        // change for it, so these methods cannot place an attribute exactly at the origin.
        Edit(objectId, attribut, value, new Point3d(0, 0, 0));
    }

    /// <summary>
    ///     Ersetzt das Attribut des Blocks
    /// </summary>
    /// <param name="objectId">Objekt Id</param>
    /// <param name="attribut">Attribut</param>
    /// <param name="value">Wert</param>
    /// <param name="position">
    ///     Position im Objekt (Oben rechts, Oben mitte, Oben links, Mitte rechts, Mitte mitte, Mitte links,
    ///     Unten rechts, Unten mittig, Unten links)
    /// </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Edit(ObjektID objectId, string attribut, string value, string position)
    {
        try
        {
            // If Load returns null, the cast and the GeometricExtents access throw; the catch logs
            // '.Posi' and no attribute is edited.
            var br = Load(objectId);

            var geometricExtends = ((Entity)br).GeometricExtents;
            // Whatever point Cad.Position returns is handed on unchanged; if it happens to be the
            // origin, only the text is updated.
            var pos = Cad.Position(geometricExtends, position);

            Edit(objectId, attribut, value, pos);
        }
        catch (Exception e)
        {
            Fehler.Info(e.Message + ", [LHBlockReference] '.Posi'");
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Edit(ObjektID objectId, string attribut, string value, Point3d position)
    {
        using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
            try
            {
                // Load runs and commits its own transaction while this one is open, then the
                // attribute ids are opened in this outer transaction. A null result from Load
                // throws here and ends in the catch.
                foreach (ObjectId attributObject in Load(objectId).AttributeCollection)
                {
                    var tempObject = (Entity)tr.GetObject(attributObject, OpenMode.ForWrite);

                    if (tempObject is AttributeReference)
                    {
                        var attRef = (AttributeReference)tempObject;

                        // The tag comparison ignores case, and every matching attribute is
                        // changed, not only the first. A null attribut throws and is logged.
                        if (attRef.Tag.ToUpper() == attribut.ToUpper())
                        {
                            attRef.UpgradeOpen();

                            attRef.TextString = value; // Inhalt

                            if (position != new Point3d(0, 0, 0)) attRef.Position = position; // Position

                            attRef.DowngradeOpen();
                        }
                    }
                }

                // Committed once after the loop, so an exception on any attribute discards all
                // changes made in this call.
                tr.Commit();
            }
            catch (Exception e)
            {
                Fehler.Info(e.Message + ", [LHBlockReference] '.Edit_'");
                tr.Abort();
            }
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ObjektID Create(ObjektID blockTableId, string layer, Point3d point)
    {
        var database = HostApplicationServices.WorkingDatabase;
        using (var tr = database.TransactionManager.StartTransaction())
        {
            BlockReference blockReference = null;
            try
            {
                var modelSp = tr.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

                // The layer id comes from a name lookup in Layerly.Layer.GibID.
                blockReference = new BlockReference(point, blockTableId.GibObjectID())
                {
                    LayerId = Layerly.Layer.GibID(layer).GibObjectID()
                };

                modelSp?.AppendEntity(blockReference);
                tr.AddNewlyCreatedDBObject(blockReference, true);

                tr.Commit();
            }
            catch (Exception e)
            {
                Fehler.Info(e.Message + ", [LHBlockReference] '.Cre'");
                tr.Abort();
            }

            // If construction failed, blockReference is still null and a default ObjektID is
            // returned; otherwise the reference's Id is wrapped, whatever state the transaction
            // ended in.
            return blockReference != null ? ObjektID.Gib(blockReference.Id) : new ObjektID();
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool ContainsAttributeDefinition(ObjektID objectId, string attributDefinitionName)
    {
        var database = HostApplicationServices.WorkingDatabase;
        // The using declaration disposes the transaction at method exit, after either return.
        using var tr = database.TransactionManager.StartTransaction();
        try
        {
            var blockReference = tr.GetObject(objectId.GibObjectID(), OpenMode.ForWrite) as BlockReference;
            // Unlike Edit, this tag comparison is case-sensitive: a tag "NAME" does not match
            // "name". An attribute id that is not an AttributeReference makes the cast throw,
            // which returns false through the catch. Any stops at the first match.
            if (blockReference != null && blockReference.AttributeCollection.Cast<ObjectId>()
                .Select(attributObjectId =>
                    (AttributeReference)tr.GetObject(attributObjectId, OpenMode.ForWrite))
                .Any(ati => ati.Tag == attributDefinitionName))
            {
                // Committed before returning true, so the success path never reaches the shared
                // commit below.
                tr.Commit();
                return true;
            }

            tr.Commit();
        }
        catch (Exception e)
        {
            Fehler.Info(e.Message + ", [LHBlockReference] '.Con'");
            tr.Abort();
        }

        return false;
    }
}

/*
 * Reads dimension styles from the working database: a static property gets and sets the current
 * style, GibAlleNamen collects every style name and GibID looks up one style's id by name. Each
 * method opens its own transaction only to read and never commits it. On a failure it logs through
 * Fehler.Info, aborts and returns what it has so far, which is an empty or partial list or a
 * default ObjektID.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;

#endregion

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;

public class BemaßungsStil
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public BemaßungsStil()
    {
    }

    /// <summary>
    ///     Gibt den aktuellen Bemaßungsstil
    /// </summary>
    public static ObjektID AktuellId { [MethodImpl(MethodImplOptions.NoInlining)] get => new ObjektID(HostApplicationServices.WorkingDatabase.Dimstyle); [MethodImpl(MethodImplOptions.NoInlining)] set => HostApplicationServices.WorkingDatabase.Dimstyle = value.GibObjectID(); }

    /// <summary>
    ///     Gibt alle verfügbaren Namen der Bemaßungsstile aus
    /// </summary>
    /// <returns>Liste</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<string> GibAlleNamen()
    {
        // Created before the transaction so that after a caught exception the names gathered up to
        // the failing record are still returned.
        var gefundenerBemaßungsstil = new List<string>();

        var database = HostApplicationServices.WorkingDatabase;
        using (var tr = database.TransactionManager.StartTransaction())
        {
            try
            {
                // If the table cannot be opened as a DimStyleTable or is not readable, the method
                // logs and returns an empty list.
                if (tr.GetObject(database.DimStyleTableId, OpenMode.ForRead) is DimStyleTable ds
                    && ds.IsReadEnabled)
                    foreach (ObjectId dsId in ds)
                    {
                        // Records that are not readable are skipped without logging, so the list
                        // can be shorter than the table.
                        if (tr.GetObject(dsId, OpenMode.ForRead) is DimStyleTableRecord dsr && dsr.IsReadEnabled)
                        {
                            var name = dsr.Name;
                            gefundenerBemaßungsstil.Add(name);
                        }
                    }
                else Fehler.Info("Fehler beim [GibBemaßungsstilNamen]");
            }
            catch (Exception ex)
            {
                Fehler.Info("Fehler beim [GibBemaßungsstilNamen]", ex, true);
                // The catch is the only place with an explicit Abort; on success the uncommitted
                // transaction just ends when disposed, which is enough because nothing is written.
                tr.Abort();
            }
        }

        return gefundenerBemaßungsstil;
    }

    /// <summary>
    ///     Gibt den gewünschten Bemaßungsstil Id aus
    /// </summary>
    /// <param name="bemaßungsstilName">Name</param>
    /// <returns>Objekt Id</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ObjektID GibID(string bemaßungsstilName)
    {
        // Stays the default ObjektID when the table cannot be read or the lookup throws.
        var objektId = new ObjektID();

        var database = HostApplicationServices.WorkingDatabase;
        using (var tr = database.TransactionManager.StartTransaction())
        {
            try
            {
                // Any exception from the name lookup lands in the catch below, so the caller
                // receives the default ObjektID instead of an error.
                if (tr.GetObject(database.DimStyleTableId, OpenMode.ForRead) is DimStyleTable ds
                    && ds.IsReadEnabled)
                    objektId = ObjektID.Gib(ds[bemaßungsstilName]);
                else
                    Fehler.Info("Fehler beim [GibBemaßungsstilID]");
            }
            catch (Exception ex)
            {
                Fehler.Info("Fehler beim [GibBemaßungsstilID]", ex, true);
                tr.Abort();
            }
        }

        return objektId;
    }
}

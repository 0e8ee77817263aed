/*
 * Reads values stored in Xrecords inside an entity's extension dictionary. GetXData returns the
 * Data buffer of a named entry. Read first checks that the entry exists, then goes through
 * GetXData and ReadItem to get one value by position. ReadItem turns the value at a zero-based
 * index into a string. Most failures produce an empty ResultBuffer or an empty string instead of
 * an exception.
 */
using System;
using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen;

/// <summary>
///     Stellt Ausführungen zum "XRecord" zur Verfügung
/// </summary>
internal class LHXrecord
{
    /// <summary>
    ///     Gibt die XData aus
    /// </summary>
    /// <param name="objektId">Block Reference</param>
    /// <param name="eintrag">Eintrag</param>
    /// <returns>Result Buffer</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ResultBuffer GetXData(ObjektID objektId, string eintrag)
    {
        using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
            // This open is outside the try, so an invalid id throws to the caller; an object that
            // is not an Entity yields an empty buffer.
            var entity = tr.GetObject(objektId.GibObjectID(), OpenMode.ForRead, false) as Entity;
            if (entity != null)
                try
                {
                    var dictionary =
                        (DBDictionary)tr.GetObject(entity.ExtensionDictionary, OpenMode.ForRead);
                    // A missing dictionary or a missing entry makes an open or cast throw, which
                    // the catch turns into an empty buffer.
                    var xRecord = (Xrecord)tr.GetObject(dictionary.GetAt(eintrag), OpenMode.ForRead);

                    tr.Commit();

                    return xRecord.Data;
                }
                catch
                {
                    tr.Abort();
                    return new ResultBuffer();
                }

            tr.Commit();

            return new ResultBuffer();
        }
    }

    /// <summary>
    ///     Liest den Entitäten Eintrag
    /// </summary>
    /// <param name="entity">Entität</param>
    /// <param name="eintrag">Eintrag Name</param>
    /// <param name="key">Schlüssel</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string Read(Entity entity, string eintrag, int key)
    {
        using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
            try
            {
                if (!entity.ExtensionDictionary.IsNull)
                {
                    /* hole Xrecord aus der ExtensionDictionary */
                    var e = ((DBDictionary)tr.GetObject(entity.ExtensionDictionary, OpenMode.ForRead))
                        .GetAt(eintrag);
                    // Committed before GetXData runs, because GetXData opens and commits its own
                    // transaction to read the data.
                    tr.Commit();

                    // The buffer from GetXData is wrapped in a temporary Xrecord and read back
                    // before ReadItem picks the value at key; a missing entry falls through to the
                    // empty string.
                    if (!e.IsNull) return ReadItem(new Xrecord { Data = GetXData(ObjektID.Gib(entity.Id), eintrag) }.Data, key);
                }
            }
            catch
            {
                tr.Abort();
                return "";
            }
        }

        return "";
    }

    /// <summary>
    ///     Liest den Liste ein
    /// </summary>
    /// <param name="resultBuffer">Ergebnisspeicher</param>
    /// <param name="key">Schlüssel</param>
    /// <returns>Ergebnis [String]</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ReadItem(ResultBuffer resultBuffer, int key)
    {
        if (resultBuffer != null)
        {
            var sKey = 0;
            foreach (var value in resultBuffer)
            {
                // key is the zero-based position among all values in the buffer. Example: for a
                // buffer holding text "A" (code 1) and then 7 (code 90), key 0 gives "A", key 1
                // gives "7" and key 2 gives "".
                if (sKey == key)
                    switch (value.TypeCode)
                    {
                        case 1:
                            return value.Value.ToString();
                        case 280:
                        case 90:
                            // Both int16 and int32 values are read as Int32.
                            return Convert.ToInt32(value.Value).ToString();
                    }

                sKey++;
            }
        }

        // A null buffer, an out-of-range key or an unsupported type code all end here with an
        // empty string.
        return "";
    }
}

#region

using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Modus;
using Teigha.DatabaseServices;

#endregion

namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen;

internal class Schraffur2 : CADeditorBasis
{
    /// <summary>
    ///     Löscht eine Schraffur vom gewünschtem Layer
    ///     (Achtung Layer und der Inhalt wird auch gelöscht)
    /// </summary>
    /// <param name="layername">Layer Name</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SchraffurLoeschen(string layername)
    {
        if (!IstCADeditorInitialisiert()) return;

        // This also deletes the layer and its contents, not only the hatch.
        Schraffur.Lösche(layername);
        Zeichnung.Aktualisiere(true);
    }

    /// <summary>
    ///     Fügt dem gewünschten Objekt eine Schraffur hinzu
    /// </summary>
    /// <param name="objektId">Objekt Id</param>
    /// <param name="farbe">Farbe</param>
    /// <param name="layer">Layer</param>
    /// <param name="pattern">Schraffur Muster</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Schraffiere(ObjektID objektId, string farbe, string layer, string pattern)
    {
        if (!IstCADeditorInitialisiert()) return;

        var temp = layer;

        var startpunktOffset = new ObjektID();
        // An empty ObjektID is passed as the start point offset.
        Schraffur.Anzeigen(objektId, startpunktOffset, farbe, temp, pattern);

        Zeichnung.Aktualisiere(true);
    }
}

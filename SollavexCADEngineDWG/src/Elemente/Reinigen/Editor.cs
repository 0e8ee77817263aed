/*
 * Holds registered EditorReaktor objects in a list: addReactor appends, duplicates included, and
 * removeReactor drops the first equal entry.
 */
using System.Collections.Generic;

namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen;

/// <summary>
///     Editor
/// </summary>
internal class Editor
{
    private readonly List<EditorReaktor> reaktoren = new List<EditorReaktor>();

    public void addReactor(EditorReaktor reaktor) => reaktoren.Add(reaktor);

    public void removeReactor(EditorReaktor reaktor) => reaktoren.Remove(reaktor);
}

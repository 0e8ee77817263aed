namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen;

/// <summary>
///     Editor
/// </summary>
internal class Editor
{
}

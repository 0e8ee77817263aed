/*
 * A CADeditorBasis subclass exposing the static method SchliesseZeichnung.
 */
using Sollavex.CAD.EngineDWG.Modus;

namespace Sollavex.CAD.EngineDWG.Datei
{
  internal class Schliesse : CADeditorBasis
  {
    #region Schließe
    public static void SchliesseZeichnung()
    {
    }
    #endregion
  }
}
